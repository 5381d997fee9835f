/*
 * Tutorial model-speak event carrying the speaking soldier's ID and a Transform, logging the ID
 * when created.
 */
using UnityEngine;

public class TutorialSoldierTalkEvent:TotemEvent 
{
	public int nSoldierId;
	public Transform transform;
	
	public TutorialSoldierTalkEvent(int id,Transform trans):base(eTotemEventType.TutorialModelSpeak)
	{
		HLog.Log("  TutorialSoldierTalkEvent  nSoldierId : "+id);
		nSoldierId = id;
		transform = trans;
	}
}
