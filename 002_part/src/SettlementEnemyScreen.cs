/*
 * Fills the enemy side of the PVP settlement view once, from Start. It shows the opponent's name,
 * level, fight capacity, head icon, two selected skills and up to five soldiers. The opponent is
 * picked from GameController's player list by the local player's Party. Its data is written into
 * child objects found by fixed paths under Top. GameConf lookups supply icons and names; a missing
 * skill or stone template hides that sprite, and an empty soldier slot hides the whole item.
 */
using UnityEngine;
using PNet;
/// <summary>
/// pvp结算界面显示敌方玩家信息脚本
/// </summary>
/// 
class SettlementEnemyScreen : MonoBehaviour
{
    /// <summary>
    /// Each index is read from both the ItemN children and SoldierBaseInfo_Array_Conf, so this must
    /// not exceed either.
    /// </summary>
    private const int MAX_SOLDIER_NUM = 5;
    private HiccupPlayer opponentPlayer;
    void Start()
    {
        InitEnemyInfo();
    }

    //初始化对手信息
    void InitEnemyInfo()
    {
        HiccupPlayer mine = GameController.Instance.GetLocalPlayer();
        // Party 0 picks index 1 and any other Party picks index 0, so Players needs at least two
        // entries.
        if (mine.Party == 0)
            opponentPlayer = GameController.Instance.Players[1];
        else
            opponentPlayer = GameController.Instance.Players[0];

        PNet.IPNetPlayer opponent = opponentPlayer.PNetPlayer;
        Transform top = transform.FindChild("Top");
        top.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(opponentPlayer.PlayerName));//name
        top.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString("Lv:" + opponentPlayer.Level));//lv
        top.FindChild("Score").GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000020).GetSystemString() + opponent.GetFightCapacity()));//score
        top.FindChild("Icon").GetComponent<UISprite>().spriteName = GameController.Instance.GetPlayerHeadIconName(opponent.GetHeadPic()); ;

        // Only the first two SelectedJinengs entries are shown. An id GameConf does not know
        // disables the icon sprite instead of keeping the prefab's sprite.
        PlayerJinengTemplate pjt=GameConf.Instance.GetPlayerJinengByID(opponentPlayer.SelectedJinengs[0]);
        if (pjt != null)
        {
            top.FindChild("Magic0").FindChild("Icon").GetComponent<UISprite>().spriteName = pjt.strIcon;//buff_jn0

        }
        else
        {
            top.FindChild("Magic0").FindChild("Icon").GetComponent<UISprite>().enabled = false;

        }
        pjt = GameConf.Instance.GetPlayerJinengByID(opponentPlayer.SelectedJinengs[1]);
        if (pjt != null)
        {
            top.FindChild("Magic1").FindChild("Icon").GetComponent<UISprite>().spriteName = pjt.strIcon;//buff_jn1
        }
        else
        {
            top.FindChild("Magic1").FindChild("Icon").GetComponent<UISprite>().enabled = false;
        }
        InitSoldierList();
    }

    void InitSoldierList()
    {
        for (int i = 0; i < MAX_SOLDIER_NUM; i++)
        {
            Transform item = transform.FindChild("Top").FindChild("SoldierList").FindChild("Magic Grid").FindChild("Item"+i);
            SoldierBaseInfo sbInfo=opponentPlayer.SoldierBaseInfo_Array_Conf[i];
            // A soldier_id of 0 marks an empty slot, and the whole item is hidden.
            if (sbInfo.soldier_id == 0)
            {
                item.gameObject.SetActiveRecursively(false);
            }
            else
            {
                SoldierBaseAttributeTemplate baseTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sbInfo.soldier_id);
                SoldierLevelupAttributeTemplate slatt = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(sbInfo.soldier_id, sbInfo.SoldierLevel);
                // Sprite names are built from template ids, with S for the head icon and J for
                // skill icons; an id_head_icon of 12 gives S12.
                item.FindChild("Icon").GetComponent<UISprite>().spriteName = "S" + baseTemplate.id_head_icon;
                item.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(slatt.soldier_name));
                item.FindChild("LV").GetComponent<TotemUILabel>().SetText(new TotemString(slatt.SoldierLevel.ToString()));
                // The soldier's skill level is looked up against the base template's skill type,
                // and the label shows the returned template's skill_level.
                SoldierSkillTemplate sst = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(baseTemplate.skill_id_1, sbInfo.skill1_lv);
                item.FindChild("SkillLV0").GetComponent<TotemUILabel>().SetText(new TotemString(sst.skill_level.ToString()));
                item.FindChild("SkillIcon0").GetComponent<UISprite>().spriteName = "J"+sst.iIconID;
                sst = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(baseTemplate.skill_id_2, sbInfo.skill2_lv);
                item.FindChild("SkillLV1").GetComponent<TotemUILabel>().SetText(new TotemString(sst.skill_level.ToString()));
                item.FindChild("SkillIcon1").GetComponent<UISprite>().spriteName = "J" + sst.iIconID;

                //显示符石
                for (int j = 0; j < 4; j++)
                {
                    int iStone = 0;
                    switch (j)
                    {
                        case 0:
                            iStone = sbInfo.soldier_stone_1;
                            break;
                        case 1:
                            iStone = sbInfo.soldier_stone_2;
                            break;
                        case 2:
                            iStone = sbInfo.soldier_stone_3;
                            break;
                        case 3:
                            iStone = sbInfo.soldier_stone_4;
                            break;
                    }

                    StoneInfoTemplate sit = GameConf.Instance.GetStoneInfoTemplateByID(iStone);
                    if (sit == null)
                    {
                        item.FindChild("StoneIcon" + j).GetComponent<UISprite>().enabled = false;
                    }
                    else
                    {
                        item.FindChild("StoneIcon" + j).GetComponent<UISprite>().spriteName = sit.stone_icon;
                    }
                }

               
            }
        }
    }

    
}
