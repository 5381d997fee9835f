/*
 * Previews particle prefabs on demand: Awake hides every descendant of each template in
 * m_Controller, and the play or stop flag, cleared in Update as soon as it is seen, spawns fresh
 * active clones or destroys the current ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtistParticleViewer : MonoBehaviour {

    public GameObject[] m_Controller;
    public bool play;
    public bool stop;

    /// <summary>
    /// Clones from the last play; both play and stop destroy and empty them first.
    /// </summary>
    List<GameObject> m_CloneController = new List<GameObject>();

    bool delay;

    void Awake() {
        foreach (GameObject go in m_Controller) {
            ActiveAllChild(go, false);
        }

    }
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        if (play) {
            play = false;
            foreach (GameObject go in m_CloneController) {
                Destroy(go);
            }
            m_CloneController.Clear();
            foreach (GameObject go in m_Controller) {
                // The template is switched on only for Instantiate, so the clone starts active,
                // and is then switched back off.
                go.active = true;
                GameObject l_go = (GameObject)Instantiate(go);
                go.active = false;
                m_CloneController.Add(l_go);
                // Clones copy the template's hidden children, so those are reactivated recursively
                // here.
                ActiveAllChild(l_go, true);

            }

        }
        if (stop) {
            stop = false;
            foreach (GameObject go in m_CloneController) {
                Destroy(go);
            }
            m_CloneController.Clear();
        }

    }
    public void ActiveAllChild(GameObject obj, bool isActive) {
        int childCount = obj.transform.GetChildCount();

        for (int i = 0; i < childCount; i++) {
            GameObject childObject = obj.transform.GetChild(i).gameObject;
            if (childObject != null) {
                childObject.active = isActive;
                ActiveAllChild(childObject, isActive);
            }
        }
    }
}
