/*
 * Unity component whose Start branches on the runtime platform, iPhone or Android, and on whether
 * the build is a debug build.
 */
using UnityEngine;

public class PPStartGameClass : MonoBehaviour {
    
	void Start () 
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }

        if (Debug.isDebugBuild)
        {
        }
	}

    public void startGame()
    {
    }
}
