/*
 * Shows a closable panel with a title and explanation text; closing it deactivates the panel, and
 * OnDisable then destroys it, so a closed panel is gone rather than hidden.
 */
using UnityEngine;

class RewardExplainScreen : EventMonoBehavior 
{
    private Transform m_top;
    private Transform m_middle;

    private void OnCloseClick(GameObject go)
    {
        // Stops this behaviour's coroutines before hiding it.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
    private void Awake()
    {
        m_top = transform.Find("Top");
        m_middle = transform.Find("Middle");
        UIEventListener.Get(transform.Find("CloseButton").gameObject).onClick = OnCloseClick;

        m_top.Find("label").GetComponent<TotemUILabel>().SetText(new TotemString(10001278));
        m_middle.Find("ExplainText").GetComponent<TotemUILabel>().SetText(new TotemString(10001289));
    }

    private void OnEnable()
    {
    }
}
