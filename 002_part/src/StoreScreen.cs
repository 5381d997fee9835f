/*
 * A Unity component whose OnEnable and OnClick handlers have empty bodies.
 */
using UnityEngine;

public class StoreScreen : MonoBehaviour {
	void OnEnable() {
    }

    void OnClick()
    {
    }
}
