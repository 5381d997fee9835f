/*
 * Sets the text of the "Tips" and "Label" child labels. Awake finds both labels and gives them
 * initial texts. OnEnable and Start then choose the tip: the id held in GameController's
 * nPVEEndShowLoading if it is positive, otherwise GameConf's RandomHints, and yes_JuQing mode
 * overrides both. Before it chooses, OnEnable copies the current map and level's Tips value into
 * nPVEEndShowLoading when that level exists.
 */
using UnityEngine;

public class RandomTips : MonoBehaviour
{

    public TotemUILabel m_label;
    public TotemUILabel m_Tips_label;
    void Awake() 
    {
        // Both children must exist and carry a TotemUILabel, because these calls are chained with
        // no null checks.
        m_Tips_label = transform.Find("Tips").GetComponent<TotemUILabel>();
        m_label = transform.Find("Label").GetComponent<TotemUILabel>();

        m_Tips_label.SetText(new TotemString(10000085));
        transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000044));
    }
	// Use this for initialization
	void Start ()
    {
        // On first activation Unity runs Awake, then OnEnable, then Start, so this repeats the
        // choice with the value OnEnable just stored.
        if (m_Tips_label != null)
        {
            if (GameController.Instance.nPVEEndShowLoading <= 0)
            {
                m_Tips_label.SetText(new TotemString(GameConf.Instance.RandomHints, Color.white));
            }
            else
            {
                m_Tips_label.SetText(new TotemString(GameController.Instance.nPVEEndShowLoading, Color.white));
            }
            if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
            {
                m_Tips_label.SetText(new TotemString(10000675, Color.white));
            }
        }
    }

    private void OnEnable()
    {
        if (m_Tips_label != null)
        {
            // When no level matches, nPVEEndShowLoading keeps the value it already had.
            NewAILevelTemplate ailevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
            if (ailevel != null)
            {
                HLog.Log("-----------------------ailevel.Tips " + ailevel.Tips);
                GameController.Instance.nPVEEndShowLoading = ailevel.Tips;
            }
            
            HLog.Log("-----------------------pveendshow " + GameController.Instance.nPVEEndShowLoading);
            if (GameController.Instance.nPVEEndShowLoading <= 0)
            {
                m_Tips_label.SetText(new TotemString(GameConf.Instance.RandomHints, Color.white));
            }
            else
            {
                m_Tips_label.SetText(new TotemString(GameController.Instance.nPVEEndShowLoading, Color.white));
            }
            // This runs last so that it replaces either text set above.
            if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
            {
                m_Tips_label.SetText(new TotemString(10000675, Color.white));
            }
        }
    }
}
