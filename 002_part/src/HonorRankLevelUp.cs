/*
 * Displays an honor-rank level-up panel. The first instance to wake becomes the static Instance;
 * Awake sets a fixed label and makes a background click hide the panel. ShowHonorRankLevelUp
 * clears uiAttachment's level-up flag, activates the panel and fills the description text with the
 * new rank's title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class HonorRankLevelUp : EventMonoBehavior
{
    private static HonorRankLevelUp m_instance;
    public static HonorRankLevelUp Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        // Later instances leave the existing Instance in place.
        if (m_instance == null)
        {
            m_instance = this;
        }

        TotemUILabel txt_down_hide = transform.FindChild("honour_lvup01/down_txt02").GetComponent<TotemUILabel>();

        txt_down_hide.SetText(new TotemString(10000355, Color.yellow));

        UIEventListener.Get(transform.FindChild("honour_lvup01/back_black").gameObject).onClick = OnBackgroundClick;
    }

    public void ShowHonorRankLevelUp(int currentHonorRank)
    {
        PalyUISoundSubmitMission();

        uiAttachment.Instance.bIsHonorRankLevelUp = false;

        transform.FindChild("honour_lvup01").gameObject.SetActive(true);

        PvpRankTemplate temp = GameConf.Instance.GetPvpRankTemplateByHonorLV(currentHonorRank);

        var desc_content = GameConf.Instance.GetRandomTextByID(10000356);
        // With no template for the level, [P1] is replaced by an empty string, so the description
        // still shows, just without a title.
        var rank_name = temp != null ? GameConf.Instance.GetRandomTextByID(temp.title_id) : string.Empty;
        desc_content = desc_content.Replace("[P1]", rank_name);

        TotemUILabel txt_down = transform.FindChild("honour_lvup01/down_txt01").GetComponent<TotemUILabel>();

        txt_down.SetText(new TotemString(desc_content, Color.white));
    }

    IEnumerator DisableLevelUpScreen()
    {
        yield return new WaitForSeconds(3.0f);
        transform.FindChild("honour_lvup01").gameObject.SetActive(false);
    }

    void OnBackgroundClick(GameObject background)
    {
        transform.FindChild("honour_lvup01").gameObject.SetActive(false);
    }

    public void PalyUISoundSubmitMission()
    {
    }
}
