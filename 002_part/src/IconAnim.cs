/*
 * Cycles a label through one, two and three dots and then empty, advancing each time more than 1.5
 * seconds accumulate.
 */
using UnityEngine;

class IconAnim : MonoBehaviour {
    private float m_time = 0f;

    private string point = string.Empty;
	
	// Update is called once per frame
	void Update () {
        m_time += Time.deltaTime;
        if (m_time > 1.5f)
        {
            point += ".";
            if (point.Length > 3)
            {
                point = string.Empty;
            }
            GetComponent<TotemUILabel>().SetText(new TotemString(point));
            m_time = 0;
        }
	}
}
