/*
 * Shows a detail panel for one soldier from its base template, filling in name, level, stars,
 * attack, defense, HP, power, head icon, quality tint, skills and description from the game
 * configuration. Init stores the soldier and then fills the panel, so it must be called before
 * anything reads the stored template. Awake only sets the fixed section titles and wires up the
 * close button. Closing deactivates the panel, which makes OnDisable destroy it, and re-enables
 * input on the illustration screen underneath. The head icon is finished by the atlas-load
 * listener.
 */
using System;
using UnityEngine;

class SoldierIllustrationDetail : EventMonoBehavior
{
    /// <summary>
    /// Soldier shown; null until Init, and FillCardInfo reads it without a check.
    /// </summary>
    SoldierBaseAttributeTemplate _currSoldier;

    void Awake()
    {
        transform.Find("SoldierDetail/SoldierIntroduction/title/Label").GetComponent<TotemUILabel>()
                 .SetText(new TotemString(10001211));

        transform.Find("SoldierDetail/SoldierSkill/title/Label").GetComponent<TotemUILabel>()
                 .SetText(new TotemString(10001212));

        Transform closeg = transform.Find("CloseButton");
        if (closeg != null)
        {
            // Only wired when a CloseButton child exists; without it this panel sets no close
            // handler.
            UIEventListener.Get(closeg.gameObject).onClick = OnClose;
        }

    }

    void OnDisable()
    {
        // Any deactivation destroys the panel, including the one done by OnClose, so each panel is
        // used once and a new one is needed for the next soldier.
        Destroy(gameObject);
    }

    void OnClose(GameObject _go)
    {
        // Stops coroutines before deactivation, which in turn triggers OnDisable and destroys this
        // object.
        StopAllCoroutines();
        gameObject.SetActive(false);

        // Re-enables the controls of the illustration screen behind this panel: its close button,
        // both filter pickers, both page buttons and the fifteen soldier slots.
        GameObject rootObject = GameObject.Find("UI Root (2D)");
        if (null != rootObject)
        {
            Transform SoldierIllustrationScreen = rootObject.transform.Find("SoldierIllustrationScreen");
            if (SoldierIllustrationScreen != null)
            {
                Transform CloseButton = SoldierIllustrationScreen.Find("CloseButton");
                if (CloseButton != null)
                {
                    CloseButton.gameObject.SetActive(true);
                }
                BoxCollider dataPick_QualityBoxCol = SoldierIllustrationScreen.Find("Bottom/DataPick_Quality").GetComponent<BoxCollider>();
                if (dataPick_QualityBoxCol != null)
                {
                    dataPick_QualityBoxCol.enabled = true;
                }
                BoxCollider dataPick_AttackTypeBoxCol = SoldierIllustrationScreen.Find("Bottom/DataPick_AttackType").GetComponent<BoxCollider>();
                if (dataPick_AttackTypeBoxCol != null)
                {
                    dataPick_AttackTypeBoxCol.enabled = true;
                }
                BoxCollider lastPageBoxCol = SoldierIllustrationScreen.Find("LastPageButton").GetComponent<BoxCollider>();
                if (lastPageBoxCol != null)
                {
                    lastPageBoxCol.enabled = true;
                }
                BoxCollider nextPageBoxCol = SoldierIllustrationScreen.Find("NextPageButton").GetComponent<BoxCollider>();
                if (nextPageBoxCol != null)
                {
                    nextPageBoxCol.enabled = true;
                }
                // i runs 0 to 14, giving child names Soldier1 through Soldier15.
                for (int i = 0; i < 15; ++i)
                {
                    BoxCollider sorldierBoxCol = SoldierIllustrationScreen.Find(string.Format("SoldierPanel/Soldier{0}", i + 1)).GetComponent<BoxCollider>();
                    if (sorldierBoxCol != null)
                    {
                        sorldierBoxCol.enabled = true;
                    }
                }
            }
        }
    }
    private void FillCardInfo()
    {
        // InitSoldier 
        SoldierLevelupAttributeTemplate[] templates = GameConf.Instance.GetSoldierLevelupAttributeTemplateArrayByID(_currSoldier.ID);
        // Picks the entry with the highest SoldierLevel; ties keep the first one. With levels 1,
        // 5, 3 the result is index 1 and currlv 5; if no level is above 0, index 0 is used and
        // currlv stays 0.
        int currlv = 0;
        int templateIndex = 0;
        for (int i = 0; i < templates.Length; ++i)
        {
            if (templates[i].SoldierLevel > currlv)
            {
                currlv = templates[i].SoldierLevel;
                templateIndex = i;
            }
        }

        SoldierLevelupAttributeTemplate template = templates[templateIndex];
        Transform nameTrans = transform.Find("SoldierInfo/Soldier_name");
        if (nameTrans != null)
        {
            string name = GameConf.Instance.GetRandomTextByID(_currSoldier.soldier_name_ID);
            // A name ID of 0 is logged as an error, but the looked-up text is still shown.
            if (_currSoldier.soldier_name_ID == 0)
            {
                HLog.LogError("名字为0！！！！ ID: " + _currSoldier.ID);
            }
            string colorString = GameConf.GlobalInstance.GetColorString(_currSoldier.star_rank);
            nameTrans.GetComponent<TotemUILabel>().SetText(new TotemString(name, colorString));
        }

        transform.Find("SoldierInfo/Level").GetComponent<TotemUILabel>().SetText(currlv.ToString());
        // Five star slots: slots below star_count are lit, the rest below star_max are dark, the
        // others hidden; with star_count 2 and star_max 4, slots 0 and 1 are lit, 2 and 3 dark and
        // 4 hidden.
        for (int i = 0; i < 5; ++i)
        {
            string traName = string.Format("SoldierInfo/StarLevel/Star_{0}", i);

            Transform starTrans = transform.Find(traName);
            if (starTrans != null)
            {
                if (_currSoldier.star_count > i)
                {
                    starTrans.gameObject.SetActive(true);
                    starTrans.GetComponent<UISprite>().spriteName = GlobalDef.StarString;
                }
                else if (_currSoldier.star_max > i)
                {
                    starTrans.gameObject.SetActive(true);
                    starTrans.GetComponent<UISprite>().spriteName = GlobalDef.StarDarkString;
                }
                else
                {
                    starTrans.gameObject.SetActive(false);
                }
            }
        }

        Transform attackName = transform.Find("SoldierInfo/Attack");
        if (attackName != null)
        {
            // The enum value indexes the name and icon tables directly, so those tables need an
            // entry for every attack type.
            attackName.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempAttackTypeIconNames[(int)_currSoldier.attack_type];
            attackName.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)_currSoldier.attack_type]));
            // Attack, defense and HP all come from the highest-level template chosen above.
            attackName.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(template.Attack.ToString()));
        }

        Transform defenseName = transform.Find("SoldierInfo/Defense");
        if (defenseName != null)
        {
            defenseName.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempDefenceTypeIconNames[(int)_currSoldier.defense_type];
            defenseName.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)_currSoldier.defense_type]));
            defenseName.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(template.Defense.ToString()));
        }

        Transform blood = transform.Find("SoldierInfo/Blood");
        if (blood != null)
        {
            blood.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));
            blood.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(template.HP.ToString()));
        }

        Transform EvolutionIcon = transform.Find("SoldierInfo/EvolutionIcon");
        if (EvolutionIcon != null)
        {
            uiAttachment.Instance.ShowFireWindWaterEarthLogo(_currSoldier.ID, EvolutionIcon.GetComponent<UISprite>());
        }

        transform.Find("SoldierInfo/Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738, Color.black));
        // Power is computed from the chosen template ID with currlv passed for three level
        // arguments and zero for the rest, then truncated to int.
        transform.Find("SoldierInfo/Power_value").GetComponent<TotemUILabel>()
                 .SetText(new TotemString(((int)SoldierAttribute.GetPower(template.ID, currlv, currlv, currlv, 0, 0, 0, 0, 0, 0)).ToString()
                                         , Color.yellow));

        Transform playerHeadGO = transform.Find("SoldierInfo/PlayerHead");
        if (playerHeadGO != null)
        {
            Transform iconTrans = playerHeadGO.Find("Icon");
            UISprite spriteConValueUI = iconTrans.GetComponent<UISprite>();
            // OnAtlasLoaded is registered as the listener for this sprite's atlas load.
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(spriteConValueUI, this._currSoldier.SoldierHeadIcon, OnAtlasLoaded);
            iconTrans.GetComponent<UISprite>().enabled = true;
            // Frame sprite name is Head_ followed by the numeric star_rank, e.g. Head_3 for rank
            // 3.
            playerHeadGO.Find("Quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)_currSoldier.star_rank);
        }

        UISprite qualitySprite = transform.Find("SoldierInfo/Panel_quality").GetComponent<UISprite>();
        string qualityColorStr = GameConf.GlobalInstance.GetColorString(_currSoldier.star_rank);
        // The quality color string is parsed as hex RGB and split into bytes: FF8800 gives R =
        // 255, G = 136, B = 0, each then divided by 255 for the sprite color.
        int intQualityColorValue = int.Parse(qualityColorStr, System.Globalization.NumberStyles.AllowHexSpecifier);
        int qualityColor_R = intQualityColorValue >> 16;
        int qualityColor_G = (intQualityColorValue >> 8) & 0x00FF;
        int qualityColor_B = (intQualityColorValue) & 0x0000FF;
        qualitySprite.color = new Color((float)qualityColor_R / 255, (float)qualityColor_G / 255, (float)qualityColor_B / 255);

        SoldierSkillTemplate skillTemplate0 = null, skillTemplate1 = null;
        // Starts one above currlv because the loop decrements before its first lookup, so the
        // first level tried is currlv.
        int level = currlv + 1;
        int templateSkillLv = 1;
        // Walks down from currlv until a found skill template reports a skill_level other than 1;
        // when both skills exist, skill 2's level decides. With currlv 3, templates of skill_level
        // 1 at level 3 send it on to level 2, where skill_level 2 ends it. If both lookups fail at
        // some level the loop breaks with both templates null, even if a higher level had found
        // them.
        do
        {
            level--;
            skillTemplate0 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(_currSoldier.skill_id_1, level);
            skillTemplate1 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(_currSoldier.skill_id_2, level);

            if (skillTemplate0 == null && skillTemplate1 == null)
            {
                break;
            }

            if (skillTemplate0 != null)
            {
                templateSkillLv = skillTemplate0.skill_level;
            }
            if (skillTemplate1 != null)
            {
                templateSkillLv = skillTemplate1.skill_level;
            }
        }
        while (templateSkillLv == 1);

        // No skill found: both skill slots are hidden.
        if (skillTemplate0 == null && skillTemplate1 == null)
        {
            Transform skillGO0 = transform.Find("SoldierDetail/SoldierSkill/skill0");
            if (skillGO0 != null)
            {
                skillGO0.gameObject.SetActive(false);
            }

            Transform skillGO1 = transform.Find("SoldierDetail/SoldierSkill/skill1");
            if (skillGO1 != null)
            {
                skillGO1.gameObject.SetActive(false);
            }
        }
        else if (skillTemplate0 != null && skillTemplate1 != null)
        {
            // Both skills found: each fills its own slot.
            Transform skillGO0 = transform.Find("SoldierDetail/SoldierSkill/skill0");
            if (skillGO0 != null)
            {
                skillGO0.gameObject.SetActive(true);
                skillGO0.Find("name").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate0.skill_name_ID, Color.yellow));
                skillGO0.Find("icon").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skillTemplate0.iIconID);
                skillGO0.Find("description").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate0.skill_description_ID));
                skillGO0.Find("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", skillTemplate0.skill_level)));
            }

            Transform skillGO1 = transform.Find("SoldierDetail/SoldierSkill/skill1");
            if (skillGO1 != null)
            {
                skillGO1.gameObject.SetActive(true);
                skillGO1.Find("name").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate1.skill_name_ID, Color.yellow));
                skillGO1.Find("icon").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skillTemplate1.iIconID);
                skillGO1.Find("description").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate1.skill_description_ID));
                skillGO1.Find("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", skillTemplate1.skill_level)));
            }
        }
        else
        {
            // Exactly one skill found: it is drawn in the first slot, whichever skill it is, and
            // the second slot is hidden.
            Transform skillGO0 = transform.Find("SoldierDetail/SoldierSkill/skill0");
            if (skillGO0 != null)
            {
                if (skillTemplate1 == null)
                {
                    skillGO0.gameObject.SetActive(true);
                    skillGO0.Find("name").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate0.skill_name_ID, Color.yellow));
                    skillGO0.Find("icon").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skillTemplate0.iIconID);
                    skillGO0.Find("description").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate0.skill_description_ID));
                    skillGO0.Find("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", skillTemplate0.skill_level)));
                }
                else
                {
                    skillGO0.gameObject.SetActive(true);
                    skillGO0.Find("name").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate1.skill_name_ID, Color.yellow));
                    skillGO0.Find("icon").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skillTemplate1.iIconID);
                    skillGO0.Find("description").GetComponent<TotemUILabel>().SetText(new TotemString(skillTemplate1.skill_description_ID));
                    skillGO0.Find("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("Lv{0}", skillTemplate1.skill_level)));
                }
            }

            Transform skillGO1 = transform.Find("SoldierDetail/SoldierSkill/skill1");
            if (skillGO1 != null)
            {
                skillGO1.gameObject.SetActive(false);
            }
        }

        Transform descriptionGO = transform.Find("SoldierDetail/SoldierIntroduction/introduction/description");
        // Description is set even when its ID is 0; that case is only logged.
        descriptionGO.GetComponent<TotemUILabel>().SetText(new TotemString(_currSoldier.soldierDetailID));
        if (_currSoldier.soldierDetailID == 0)
        {
            HLog.LogError("简介为0！！！！ ID: " + _currSoldier.ID);
        }
    }

    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            // The second argument is cast to UISprite, so the caller must pass the sprite
            // component here or the cast throws.
            UISprite spriteConValueUI = (UISprite)(object)_sprite;
            if (item != null)
            {
                // When a load item is given, the cached atlas object for its ID is fetched; the
                // sprite named by that ID gets zero top and right padding, the atlas material
                // switches to the Unlit/Transparent Colored shader and the UISprite takes the
                // atlas.
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);

                if (go != null)
                {
                    UIAtlas MainUIAtlas = go.GetComponent<UIAtlas>();
                    MainUIAtlas.GetSprite(item.m_id).paddingTop = 0;
                    MainUIAtlas.GetSprite(item.m_id).paddingRight = 0;
                    MainUIAtlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    spriteConValueUI.atlas = MainUIAtlas;

                    // The shown sprite is the atlas's first entry, not the one named by the ID; an
                    // empty list leaves the name unchanged.
                    if (MainUIAtlas.spriteList.Count > 0)
                        spriteConValueUI.spriteName = MainUIAtlas.spriteList[0].name;
                }
            }
            // Runs even without a load item, so a non-null sprite is always enabled and resized to
            // its pixel size.
            spriteConValueUI.enabled = true;
            spriteConValueUI.MakePixelPerfect();
        }
    }

    public void Init(SoldierBaseAttributeTemplate soldier)
    {
        // Sets the soldier before filling; calling Init again on the same live panel refills it
        // for another soldier.
        _currSoldier = soldier;
        FillCardInfo();
    }
}
