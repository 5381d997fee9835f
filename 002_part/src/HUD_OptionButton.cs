/*
 * Handles one button in the battle option bar; its action is chosen by its GameObject name. Start
 * destroys buttons that do not belong to the local player's side: under "TopRight" only party 1
 * keeps them, elsewhere only party 0. Acceleration buttons always stay. Outside single-player, the
 * remaining non-Acceleration buttons switch to the "btn_setting" sprite. OnClick does nothing in
 * story mode, releases any skill the cursor holds, then opens the option panel, switches game
 * speed, or turns off grid drawing features.
 */
using UnityEngine;
using System;

public class HUD_OptionButton : MonoBehaviour
{
    /// <summary>
    /// Opened by the button named "btn_setting", so it must be assigned on that button.
    /// </summary>
    public GameObject OptionPanel = null;

    void Start()
    {
        if ("TopRight" == transform.parent.name)
        {
            if (GameController.Instance.LocalPlayer.m_iParty != 1)
            {
                if (gameObject.name.Contains("Acceleration") == false)
                {
                    Destroy(this.gameObject);
                    return;
                }

            }
        }
        else
        {
            if (GameController.Instance.LocalPlayer.m_iParty != 0)
            {
                if (gameObject.name.Contains("Acceleration") == false)
                {
                    Destroy(this.gameObject);
                    return;
                }
            }
        }


        if (false == GameController.Instance.IsSinglePlayer && gameObject.name.Contains("Acceleration") == false)
        {
            GetComponent<UISprite>().spriteName = "btn_setting";
            GetComponent<UISprite>().MakePixelPerfect();
        }

    }

    void OnClick()
    {
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            return;
        }

        // Releasing the held skill first keeps a pending target pick from surviving into the
        // option panel or the speed change.
        if (false == CursorInfo.Instance.CanPickUpSkill() && CursorInfo.Instance.PickedSkill != null)
        {
            CursorInfo.Instance.releasePickedSkill();
        }

        if ("btn_setting" == name)
        {
            OptionPanel.SetActiveRecursively(true);
        }
        else if ("Acceleration_x1" == name)
        {
            if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
            {
                Time.timeScale = 1;
                // Sets speed 1 and swaps in the x2 sibling, so the visible button names the speed
                // it will set; both siblings must sit under the same parent.
                transform.parent.FindChild("Acceleration_x2").gameObject.SetActiveRecursively(true);
                gameObject.SetActiveRecursively(false);
            }
        }
        else if ("Acceleration_x2" == name)
        {
            if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
            {
                // Speed only changes in single-player mode; in other modes these clicks do
                // nothing.
                Time.timeScale = 2;
                transform.parent.FindChild("Acceleration_x1").gameObject.SetActiveRecursively(true);
                gameObject.SetActiveRecursively(false);
            }
        }
        else if ("LowDraw" == name)
        {
            GirdManager.Mgr.DisableSomeDraw();
        }
        else if ("Particles" == name)
        {
            GirdManager.Mgr.DisableEffect();
        }
        else if ("Terrian" == name)
        {
            GirdManager.Mgr.DisableTerrain();
        }
    }
}
