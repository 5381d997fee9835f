/// <summary>
/// Carries one integer message ID, given directly or converted from a CeLueMessageType or
/// EMessageID value.
/// </summary>
public class CeLueMessage	
{

	public int m_iCeLueMessageID;

	public CeLueMessage( int iCeLueMessageID )
	{
		m_iCeLueMessageID = iCeLueMessageID;
	}

	public enum EMessageID
	{
		OnPerishing = 20,
	}

	public CeLueMessage( CeLueMessageType type ) : this( (int)type )
	{
	}

	public CeLueMessage( EMessageID id ) : this( (int)id )
	{
	}

}
