/// <summary>
/// Holds one boss dialogue line with a boss ID and a time value.
/// </summary>
public class BossSpeak  
{		
	public int iBossID;
	public float fTime;	
	public string strBossSpeak = string.Empty;	
}
