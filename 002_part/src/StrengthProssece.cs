/*
 * A stamina bar that stays registered with StrengthMgr only while enabled, so manager refreshes
 * reach visible bars only. It redraws as soon as it is enabled.
 */
using UnityEngine;
using PNet;


public class StrengthProssece : MonoBehaviour
{
    void OnEnable()
    {
        StrengthMgr.Instance.AddResourceBar(this);
        Refresh();
    }

    void OnDisable()
    {
        StrengthMgr.Instance.RemoveResourceBar(this);
    }

        public void Refresh()
    {
        int currentStrength = pNet.Instance.GetLocalPlayer().GetStrength();
        // For example, 30 stamina with a maximum of 120 gives a fill amount of 0.25.
        float percent = (float)currentStrength * 1.0f / (float)uiAttachment.Instance.MAX_STRENGTH;

        transform.FindChild("lab_cur").GetComponent<TotemUILabel>().SetText(new TotemString(currentStrength.ToString()+"/", Color.white));
        transform.FindChild("lab_tol").GetComponent<TotemUILabel>().SetText( new TotemString(uiAttachment.Instance.MAX_STRENGTH.ToString(),Color.blue));
        transform.FindChild("prossece").GetComponent<UISprite>().fillAmount = percent;
    }
}
