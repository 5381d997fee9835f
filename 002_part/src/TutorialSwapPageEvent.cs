/*
 * A Totem event that carries only the eTutorialSwapPage type and no data.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TutorialSwapPageEvent : TotemEvent 
{
    public TutorialSwapPageEvent()
        : base(eTotemEventType.eTutorialSwapPage)
    {
		
    }
}
