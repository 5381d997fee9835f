/*
 * Holds one match's matchmaking state; the defaults are not matching, 30 left, two players and map
 * 2.
 */
#region U3D_USING
using UnityEngine;
#endregion

public class MatchGameInfo{
	public bool m_bMatchingGame = false;
	public int m_MatchTime = 0;
	public float m_MatchBeginTime = 0;
	public float m_MatchDeltaTime = 0;	
	public int m_MatchLeftTime = 30;
	public int m_MatchMaxPlayers = 2;
	public int m_MatchMapId = 2; //for testing
}
