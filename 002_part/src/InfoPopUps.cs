/*
 * Fills and positions a tooltip-style info popup for a product, then fades it in or out. SetPopups
 * maps the product type to an ItemEnum slot and calls the matching fill method through the SetFuns
 * table. Each fill method sets the shared icon, star, name and label widgets for its kind.
 * BeginShow then places the panel near the touch point on the pop-up camera's screen and fades its
 * alpha in. Hiding runs BeginDisappear, and the deactivation turns the pop-up camera off in
 * OnDisable; OnEnable and Update keep that camera active while the popup shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfoPopUps : MonoBehaviour
{
	/// <summary>
	/// Pixel margins added to the background size in BeginShow, so the placed panel keeps a gap
	/// from the screen edges.
	/// </summary>
	public const float xMargin = 10f;
	public const float yMargin = 10f;

    public UIAtlas MaterialAtlas = null;
    public UIAtlas SkillAtlas = null;

    private UISprite SkillIcon;
    private UISprite   ItemIcon;
    private UISprite SoldierIcon;
    private UISprite QualityBack;
    private TotemUILabel NameLabel;
    private TotemUILabel PriceOrCountLabel;
    private TotemUILabel DetailDescLabel;
    private TotemUILabel HintLabel;
    private TotemUILabel OtherInfoLabel;
    private UISprite[] Stars;


    /// <summary>
    /// Overwritten in Awake with the InfoBkg widget's size; BeginShow is the only reader.
    /// </summary>
    public float Height = 220;
    public float Width = 400;

    private UICamera PopUICamera = null;
    private Camera PopCamera = null;

    private delegate void SetFun(int id, int uid, string decs);
    /// <summary>
    /// Indexed by (int)ItemEnum, so the order set in Awake must match the enum values 0 to 4.
    /// </summary>
    private SetFun[] SetFuns = null;

	/// <summary>
	/// Every named child must exist: a missing one makes Find return null, and the GetComponent
	/// call then throws.
	/// </summary>
	void Awake() 
    {
        SkillIcon = transform.Find("SkillIcon").GetComponent<UISprite>();
        ItemIcon = transform.Find("ItemIcon").GetComponent<UISprite>();
        SoldierIcon = transform.Find("SoldierIcon").GetComponent<UISprite>();
        SoldierIcon.gameObject.SetActive( false );
        QualityBack = transform.Find("QualityBack").GetComponent<UISprite>();
        NameLabel = transform.Find("Name").GetComponent<TotemUILabel>();
        PriceOrCountLabel = transform.Find("PriceOrCount").GetComponent<TotemUILabel>();
        DetailDescLabel = transform.Find("DetailDesc").GetComponent<TotemUILabel>();
        HintLabel = transform.Find("Hint").GetComponent<TotemUILabel>();
        OtherInfoLabel = transform.Find("OtherInfo").GetComponent<TotemUILabel>();
        UIWidget widget = transform.Find("InfoBkg").GetComponent<UIWidget>();
        Height = widget.height;
        Width = widget.width;

        // Star0 to Star4 must exist; every star loop in this class assumes exactly five.
        Stars = new UISprite[5];
        for( int i = 0; i < 5; ++i )
            Stars[i] = transform.Find("Star" + i).GetComponent<UISprite>();

        // Record the pop up camera
        GameObject p = GameObject.Find("PopScreen");
        // The PopScreen lookup may find nothing here; OnEnable repeats it, because the popup
        // cannot be placed without PopCamera.
        if (p != null)
        {
            Transform t = p.transform.Find("PopScreenCamera");
            if (t != null)
            {
                PopCamera = t.GetComponent<Camera>();
                PopUICamera = t.GetComponent<UICamera>();
            }
        }

        // Equipment reaches SetEquip through SetItem, which hands an equip-type template on;
        // SetPopups itself never selects the IE_Equip slot.
        SetFuns = new SetFun[]{
            SetItem,
            SetEquip,
            SetSoldier,
            SetSoldierSkill,
            SetLibao
        };
	}
	
	/// <summary>
	/// The labels and stars start hidden; each fill method turns on only those it needs.
	/// </summary>
	void Start() 
    {
        // Hide all the lables before real use
        PriceOrCountLabel.gameObject.SetActive(false);
        OtherInfoLabel.gameObject.SetActive(false);
        HintLabel.gameObject.SetActive(false);
        for (int i = 0; i < 5; ++i)
            Stars[i].gameObject.SetActive(false);
    }
	
	void Update() 
    {
        // Runs only while the popup is active, so this keeps the shared pop-up camera on if
        // something else switched it off.
        if ( PopUICamera != null && !PopUICamera.gameObject.activeSelf )
            PopUICamera.gameObject.SetActive( true );
    }

    void OnEnable()
    {
        // If the lookup still fails, the error is logged and the camera stays off; BeginShow would
        // then fail when it uses PopCamera.
        if (PopUICamera == null || PopCamera == null)
        {
            // Record the pop up camera
            GameObject p = GameObject.Find("PopScreen");
            if (p != null)
            {
                Transform t = p.transform.Find("PopScreenCamera");
                if (t != null)
                {
                    PopCamera = t.GetComponent<Camera>();
                    PopUICamera = t.GetComponent<UICamera>();
                }
            }
        }

        if (PopUICamera == null || PopCamera == null)
        {
            HLog.LogError("Camera for InfoPops is not found");
            return;
        }
        PopUICamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pairs with OnEnable, so the pop-up camera is on only while this popup is active.
    /// </summary>
    void OnDisable()
    {
        if( PopUICamera != null )
            PopUICamera.gameObject.SetActive( false );
    }

    /// <summary>
    /// The values are positions in SetFuns, not PRODUCT_TYPE values.
    /// </summary>
    private enum ItemEnum
    {
        IE_Item = 0,
        IE_Equip = 1,
        IE_Solider = 2,
        IE_SoliderSkill = 3,
        IE_Libao=4,
    }

    /// <summary>
    /// Set the PopUps - Attention!!! item id
    /// </summary>
    /// <param name="ItemId"></param>
    public void SetPopups(PRODUCT_TYPE pt, int ItemId, int ItemUid, string desc, bool state)
    {
        // state true fills and shows the popup; state false fades it out if it is showing.
        HLog.Log(string.Format("pop up:{0}", state));
        if (state)
        {
            // Product types outside 0 to 14 are ignored, and so is a soldier with id 0.
            if ((int)pt < 0 || (int)pt > 14)
            {
                return;
            }

            ItemEnum ie = ItemEnum.IE_Item;
            if (pt == PRODUCT_TYPE.PT_SOLDIER)
            {
                ie = ItemEnum.IE_Solider;
                if (ItemId == 0)
                {
                    return;
                }
            }
            else if (pt == PRODUCT_TYPE.PT_LIBAO)
            {
                ie = ItemEnum.IE_Libao;
            }
            //attention!! this is the soldier skill
            else if (pt == PRODUCT_TYPE.PT_SOLDIER_SKILL)
            {
                ie = ItemEnum.IE_SoliderSkill;
            }

            // A non-equipment product given with id 0 uses its own type number as the item id. For
            // example, pt 3 with ItemId 0 looks up item 3, and SetItem then reads the player's
            // money for (PRODUCT_TYPE)3.
            if (pt != PRODUCT_TYPE.PT_EQUIP && ie == ItemEnum.IE_Item && ItemId == 0)
            {
                ItemId = (int)pt;
            }
            
            // Returns before activating, so an item with no template never opens an empty popup.
            if (ie == ItemEnum.IE_Item)
            {
                ItemInfoTemplate itt = GameConf.Instance.GetItemInfoTemplateByID(ItemId);
                if (itt == null)
                {
                    return;
                }
            }

            
            // Activating first and then stopping coroutines cancels any running BeginDisappear,
            // which would otherwise deactivate the popup just filled.
            gameObject.SetActive(true);
            StopAllCoroutines();

            SetFuns[(int)ie](ItemId, ItemUid, desc);
           
			BeginShow();
        }
        else
        {
            // Coroutines cannot start on an inactive object, so the fade-out runs only when the
            // popup is showing.
            if (gameObject.activeSelf == true)
            {
                StartCoroutine(BeginDisappear());
            }
        }

    }

    /// <summary>
    /// Set the item info
    /// </summary>
    /// <param name="ItemId"></param>
    private void SetItem( int ItemId, int ItemUid, string decs )
    {
        // All five fill methods share these widgets, so each one resets the stars and icons left
        // by the previous popup.
        for (int i = 0; i < 5; ++i)
            Stars[i].gameObject.SetActive(false);
        SoldierIcon.gameObject.SetActive(false);
        ItemIcon.gameObject.SetActive(true);
        SkillIcon.gameObject.SetActive( false );

        ItemInfoTemplate info = GameConf.Instance.GetItemInfoTemplateByID(ItemId);
        if (info != null)
        {
            // set the base information
            if (info.m_ItemType != ITEM_TYPE.ITEM_TYPE_EQUIP)
            {
				if( MaterialAtlas != null )
                	ItemIcon.atlas = MaterialAtlas;

                ItemIcon.spriteName = info.m_strIcon;
                QualityBack.spriteName = GameConf.Instance.GetItemQualitySpriteNameByQuality((int)info.m_ItemLevel);

                string colorString = GameConf.GlobalInstance.GetColorString(info.m_ItemLevel);
                NameLabel.SetText(new TotemString(info.m_ItemName_ID, colorString));

                // A nonzero m_functionType is passed to TotemString as the description; zero gives
                // an empty description.
                if (info.m_functionType != 0)
                {
                    DetailDescLabel.SetText(new TotemString(info.m_functionType));
                }
                else
                {
                    DetailDescLabel.SetText(new TotemString(string.Empty));
                }

                // count
                PriceOrCountLabel.gameObject.SetActive(true);
                // Hide the others
                HintLabel.gameObject.SetActive(false);
                OtherInfoLabel.gameObject.SetActive(false);

                int pnum = 0;
                // Ids above 1000 are counted from the player's inventory; lower ids are read as a
                // PRODUCT_TYPE and taken from GetMoney. For example, 1500 reads the item count,
                // while 3 reads GetMoney((PRODUCT_TYPE)3).
                if (ItemId > 1000)
                {
                    PNet.ItemData item = GameController.Instance.GetLocalPlayer().PNetPlayer.GetUserItemById(ItemId);
                    // If the player owns no such item, GetUserItemById returns an empty ItemData
                    // (a struct), whose count is 0.
                    pnum = item.itemCount;

                }
                else
                {
                    pnum = PNet.pNet.Instance.GetLocalPlayer().GetMoney((PRODUCT_TYPE)ItemId);
                }


                // The text comes first and the count second, giving "<text>:<count>".
                string prefix = string.Format("{1}:{0}", pnum, GameConf.Instance.GetRandomTextByID(10000365));
                PriceOrCountLabel.SetText(new TotemString(prefix));
            }
            else
            {
                // Equip-type templates are filled by SetEquip, which keeps the caller's uid so
                // that the player's enhancement can be found.
                SetEquip(ItemId, ItemUid, string.Empty);
            }
        }
    }

    /// <summary>
    /// set equip info
    /// </summary>
    /// <param name="eId"></param>
    private void SetEquip(int eId, int eUid, string decs)
    {
        for (int i = 0; i < 5; ++i)
            Stars[i].gameObject.SetActive(false);
        SoldierIcon.gameObject.SetActive(false);
        ItemIcon.gameObject.SetActive(true);
        SkillIcon.gameObject.SetActive(false);

		ItemInfoTemplate itt = GameConf.Instance.GetItemInfoTemplateByID(eId);
        if (itt != null)
        {
			if( MaterialAtlas != null )
            	ItemIcon.atlas = MaterialAtlas;
            ItemIcon.spriteName = itt.m_strIcon;
            QualityBack.spriteName = GameConf.Instance.GetItemQualitySpriteNameByQuality((int)itt.m_ItemLevel);

            string colorString = GameConf.GlobalInstance.GetColorString(itt.m_ItemLevel);
            NameLabel.SetText(new TotemString(itt.m_ItemName_ID, colorString));

            //添加装备提升属性
            string strEquipProperty = string.Empty;
            System.Text.StringBuilder propertyBuilder = new System.Text.StringBuilder();
            EquipTemplate equipt = GameConf.Instance.GetEquipTemplateByEquipClassID(eId);
            if (equipt != null)
            {
                // The enhancement row id is the class id times 100 plus 1; for example, class 25
                // gives row 2501.
                int nEquipEnhanceId = equipt.equipClassID * 100 + 1;

                EquipEnhanceTemplate existProperty = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(nEquipEnhanceId);

                if (existProperty != null && existProperty.listProperty != null)
                {
                    foreach (EquipEnhanceTemplate.EquipProperty child in existProperty.listProperty)
                    {
                        // Each property with a type other than none becomes one green line wrapped
                        // in [00ff00]...[-]. A percent-type value of 12 adds "+12%".
                        if (child.equip_pro != EQUIP_PROPERTY.none)
                        {
                            int nTextId = GameConf.GlobalInstance.GetEquipPropTextId(child.equip_pro);

                            string strContent = GameConf.Instance.GetRandomTextByID(nTextId);

                            propertyBuilder.Append("[00ff00]");
                            propertyBuilder.Append(strContent);
                            propertyBuilder.Append("+");
                            propertyBuilder.Append(child.PropertyValue);
                            if (child.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                            {
                                propertyBuilder.Append("%");
                            }
                            propertyBuilder.Append("[-] \n");
                        }
                    }
                }
            }
            strEquipProperty = propertyBuilder.ToString();
            DetailDescLabel.SetText(new TotemString(strEquipProperty));

            // count
            PriceOrCountLabel.gameObject.SetActive(true);
            // Hide the others
            HintLabel.gameObject.SetActive(false);
            OtherInfoLabel.gameObject.SetActive(false);

            EquipEnhanceTemplate eet = null;
            // A nonzero uid selects the player's own enhancement for that equip. If none is found,
            // the base row eId*100+1 supplies the sale gold, and if that is missing too the gold
            // shows as 0.
            if (eUid != 0)
            {
                EquipMapEnhanceTemplate emet = GameController.Instance.GetLocalPlayer().GetEquipMapByPos( eUid );

                if (emet != null)
                {
                    eet = emet.equip_enhance;
                }
            }

            if (eet == null)
            {
                eet = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(eId * 100 + 1);
            }

            int saleEquipGetGold = 0;
            if (eet != null)
            {
                saleEquipGetGold = eet.saleEquipGetGold;
            }

            string str = string.Format("{1}{0}", saleEquipGetGold, GameConf.Instance.GetRandomTextByID(10000318));

            PriceOrCountLabel.SetText(new TotemString(str));
        }
    }

    /// <summary>
    /// set soldier info
    /// </summary>
    /// <param name="sId"></param>
    private void SetSoldier(int sId, int sUid, string decs)
    {
        // For soldiers the uid argument carries the power to display; a value of 0 or less is
        // computed further down.
        int power = sUid;

        SkillIcon.gameObject.SetActive(false);
        SoldierIcon.gameObject.SetActive(true);
        ItemIcon.gameObject.SetActive(false);

        SoldierBaseAttributeTemplate sBaseTemple = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(sId);
        if (sBaseTemple == null)
        {
            return;
        }

        int starCount = sBaseTemple.star_count;
        int starMax = sBaseTemple.star_max;
        // The first star_count stars are lit, the rest up to star_max are grey, and the rest are
        // hidden. For example, count 2 and max 4 give 2 lit, 2 grey and 1 hidden.
        for (int i = 0; i < 5; ++i)
        {
            if (i < starCount)
            {
                Stars[i].gameObject.SetActive(true);
                Stars[i].spriteName = "Icon_StartLevel";
            }
            else if (i < starMax)
            {
                Stars[i].gameObject.SetActive(true);
                Stars[i].spriteName = "Icon_GreyStar";
            }
            else
            {
                Stars[i].gameObject.SetActive(false);
            }
        }

        // The head icon loads asynchronously; OnAtlasLoaded assigns the atlas and sprite once it
        // arrives.
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener( 
							SoldierIcon, 
							sBaseTemple.SoldierHeadIcon, 
							new OnAssetBundleLoadDelegate( OnAtlasLoaded ) );
        QualityBack.spriteName = GameConf.Instance.GetSoldierQualitySpriteNameByQuality((int)sBaseTemple.star_rank);

        string colorString = GameConf.GlobalInstance.GetColorString(sBaseTemple.star_rank);
        NameLabel.SetText(new TotemString(sBaseTemple.soldier_name_ID, colorString));

        // The fetched text is a format string with two placeholders; each element fills them with
        // a different pair of the text ids 10001404 to 10001406. Other element types get no
        // element text.
        string elemetDesc = GameConf.Instance.GetRandomTextByID(10001403);
        switch (sBaseTemple.ElemetType)
        {
            case TotemType.Totem_earth:
                elemetDesc = string.Format(
                                            elemetDesc,
                                            GameConf.Instance.GetRandomTextByID(10001404),
                                            GameConf.Instance.GetRandomTextByID(10001405)
                                           );
                break;
            case TotemType.Totem_water:
                elemetDesc = string.Format(
                                            elemetDesc,
                                            GameConf.Instance.GetRandomTextByID(10001405),
                                            GameConf.Instance.GetRandomTextByID(10001406)
                                           );
                break;
            case TotemType.Totem_fire:
                elemetDesc = string.Format(
                                            elemetDesc,
                                            GameConf.Instance.GetRandomTextByID(10001406),
                                            GameConf.Instance.GetRandomTextByID(10001404)
                                           );
                break;
            default:
                elemetDesc = string.Empty;
                break;
        }
        // Collapses doubled line breaks before the soldier's detail text is appended.
        elemetDesc = elemetDesc.Replace("\n\n", "\n");
        DetailDescLabel.SetText(elemetDesc + new TotemString(sBaseTemple.soldierDetailID).GetSystemString());


        // count
        OtherInfoLabel.gameObject.SetActive(true);
        // Hide the others
        PriceOrCountLabel.gameObject.SetActive(false);
        HintLabel.gameObject.SetActive(false);
        if (power <= 0)
        {
            // With no power supplied, it is computed from the soldier id and the fixed arguments
            // shown.
            power = (int)SoldierAttribute.GetPower(
                           sId,
                           1,
                           1,
                           1,
                           0,
                           0,
                           0,
                           0,
                           0,
                           0
                           );
        }

        string str = string.Format("{0}:{1}", GameConf.Instance.GetRandomTextByID(10000738), power);
        OtherInfoLabel.SetText(new TotemString(str, Color.yellow));
    }

    /// <summary>
    /// set soldierSkill info
    /// </summary>
    /// <param name="sId"></param>
    private void SetSoldierSkill(int skillId, int lv, string decs)
    {
        // The skill is always looked up at level 1, and the label shows Lv1 whatever value arrives
        // in lv; the quality frame is always green.
        for (int i = 0; i < 5; ++i)
            Stars[i].gameObject.SetActive(false);
        SoldierIcon.gameObject.SetActive(false);
        ItemIcon.gameObject.SetActive(false);
        SkillIcon.gameObject.SetActive( true );

        SoldierSkillTemplate sst = GameConf.Instance.GetSoldierSkillTemplateByIDAndLevel(skillId, 1);
        if (sst != null)
        {
			if( SkillAtlas != null )
            	ItemIcon.atlas = SkillAtlas;
			SkillIcon.spriteName = GameConf.GetSkillIcon(sst.iIconID);
            NameLabel.SetText(GameConf.Instance.GetRandomTextByID( sst.skill_name_ID ) );
            // set quality 
            QualityBack.spriteName = GameConf.Instance.GetItemQualitySpriteNameByQuality((int)ItemQuality.Quality_green);
            DetailDescLabel.SetText(GameConf.Instance.GetRandomTextByID( sst.skill_description_ID ) );

            OtherInfoLabel.gameObject.SetActive(true);
            OtherInfoLabel.SetText(new TotemString("Lv1", Color.white));

            // Hide the others
            HintLabel.gameObject.SetActive(false);

        }

        // Hide the others
        PriceOrCountLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// set Libao info
    /// </summary>
    /// <param name="LibaoId"></param>
    private void SetLibao( int LibaoId, int ItemUid, string decs )
    {
        // The description comes from the caller's decs string, not from the gift template; name
        // and frame use purple quality.
        for (int i = 0; i < 5; ++i)
            Stars[i].gameObject.SetActive(false);
        SoldierIcon.gameObject.SetActive(false);
        ItemIcon.gameObject.SetActive(true);
        SkillIcon.gameObject.SetActive(false);

        ItemInfoTemplate gtt = GameConf.Instance.GetItemInfoTemplateByID( LibaoId );
		GiftTemplate gift = GameConf.Instance.GetGiftTemplateByID( LibaoId );
        if (gift != null)
        {
			if( MaterialAtlas != null )
            	ItemIcon.atlas = MaterialAtlas;
			ItemIcon.spriteName = gift.m_strIcon;
			QualityBack.spriteName = GameConf.Instance.GetItemQualitySpriteNameByQuality((int)ItemQuality.Quality_purple);
			string colorString = GameConf.GlobalInstance.GetColorString(ItemQuality.Quality_purple);
            NameLabel.SetText(new TotemString(gift.m_NameID, colorString));
			
			if( string.Empty != decs )
			{
            	DetailDescLabel.SetText(new TotemString(decs));
			}
			else
			{
				DetailDescLabel.SetText(new TotemString(string.Empty));
			}

            // count
            PriceOrCountLabel.gameObject.SetActive(false);
            // Hide the others
            HintLabel.gameObject.SetActive(false);
            OtherInfoLabel.gameObject.SetActive(false);
        }
        else
        {
            HLog.LogError("     giftID is not found,giftID value is " + LibaoId);
        }
    }
	

    /// <summary>
    /// Set the atlas
    /// </summary>
    /// <param name="item"></param>
    /// <param name="_sprite"></param>
    public void OnAtlasLoaded(LoadingItem item, Object _sprite)
    {
        // Load callback for SetSoldier's icon. It takes the cached asset for item.m_id, clears the
        // padding of the sprite with that name, sets the shader and shows the atlas's first sprite
        // on the target sprite.
        if (_sprite != null)
        {
            UISprite _sp = (UISprite)_sprite;
            if (item != null)
            {
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);

                if (go != null)
                {
                    UIAtlas atlas = go.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    _sp.atlas = atlas;
                    if (atlas.spriteList.Count > 0)
                    {
                        _sp.spriteName = atlas.spriteList[0].name;
                    }
                    _sp.enabled = true;
                }
            }
        }
    }

	/// <summary>
	/// rough estimation
	/// </summary>
	/// <param name="camera"></param>
	/// <param name="distance"></param>
	/// <param name="direction"></param>
	/// <returns></returns>
	public static float GetWorldDistanceFromScreenDistance( Camera camera, float distance, bool direction )
	{
		// Measures in viewport units, not world units: for a full-screen camera 800 pixels wide, a
		// distance of 200 along x returns 0.25.
		Vector3 sorg = new Vector3( 0f, 0f, 0f);
		Vector3 send = new Vector3( 0f, 0f, 0f);
		
		if( direction )
		{
			send.x += distance;
		}
		else
		{
			send.y += distance;
		}
		
		Vector3 sorgv = camera.ScreenToViewportPoint( sorg );
		
		Vector3 sendv = camera.ScreenToViewportPoint( send );
		
		
		
		
		if( direction )
		{
			return Mathf.Abs( sorgv.x - sendv.x );
		}
		return Mathf.Abs( sorgv.y - sendv.y );
	}



	/// <summary>
	/// Projects the world origin and a point offset along x (direction true) or y, and returns
	/// their pixel gap; the result depends on where the camera views the origin.
	/// </summary>
	public static float GetScreenDistanceFromWorldDistance( Camera camera, float distance, bool direction )
	{
		Vector3 sorg = new Vector3( 0f, 0f, 0f);
		Vector3 send = new Vector3( 0f, 0f, 0f);
		
		if( direction )
		{
			send.x += distance;
		}
		else
		{
			send.y += distance;
		}
		
		Vector3 sorgv = camera.WorldToScreenPoint( sorg );
		
		Vector3 sendv = camera.WorldToScreenPoint( send );
		
		
		
		
		if( direction )
		{
			return Mathf.Abs( sorgv.x - sendv.x );
		}
		return Mathf.Abs( sorgv.y - sendv.y );
	}

	/// <summary>
	/// Places the panel so its bottom edge sits at the touch point, in screen pixels with the
	/// origin at the bottom left, and then fades it in.
	/// </summary>
	private void BeginShow()
	{
		// under some cases Camera.main.ScreenToWorldPoint() will get an error position 
		// First, we record the touch point. Then use the wheel to calculate the proper 
		// position of the info panel.
		Vector3 mp = Input.mousePosition;
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("[CTX]--------- resolution.height: " + Screen.currentResolution.height + "  resolution.width: " + Screen.currentResolution.width);
        }
        HLog.LogError("[CTX]--------- resolution.height: " + Screen.currentResolution.height + "  resolution.width: " + Screen.currentResolution.width);
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("[CTX]--------- BeginShow  mp.x: " + mp.x + "  mp.y: " + mp.y + "  Screen.width: " + Screen.width + "  Screen.width/2: " + Screen.width / 2 + "  Screen.height: " + Screen.height + "  Screen.height/2: " + Screen.height / 2);
        }
        HLog.LogError("[CTX]--------- BeginShow  mp.x: " + mp.x + "  mp.y: " + mp.y + "  Screen.width: " + Screen.width + "  Screen.width/2: " + Screen.width / 2 + "  Screen.height: " + Screen.height + "  Screen.height/2: " + Screen.height / 2);
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("[CTX]--------- Height: " + Height + "  Width: " + Width );
        }
        HLog.LogError("[CTX]--------- Height: " + Height + "  Width: " + Width );
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("[CTX]--------- DPI: " + Screen.dpi);
        }
        HLog.LogError("[CTX]--------- DPI: " + Screen.dpi);
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("[CTX]--------- Adjustment: " + UIRoot.GetPixelSizeAdjustment(gameObject));
        }
        HLog.LogError("[CTX]--------- Adjustment: " + UIRoot.GetPixelSizeAdjustment(gameObject));

        // The background size plus margin is scaled by the window-to-display ratio and by NGUI's
        // pixel adjustment. For example, Width 400 gives 410 pixels in a 1280-wide window on a
        // 1280-wide display with adjustment 1.
        float width = (float)Screen.width / (float)Screen.currentResolution.width * (Width + xMargin) / UIRoot.GetPixelSizeAdjustment(gameObject);
        float height = (float)Screen.height / (float)Screen.currentResolution.height * (Height + yMargin) / UIRoot.GetPixelSizeAdjustment(gameObject);
        Vector3 pos = new Vector3(0, 0, transform.localPosition.z );
        
        bool isTooHigh = false;
        pos.y = mp.y + height / 2;
        // A panel whose top would pass the screen is clamped down. For example, with height 230,
        // mp.y 600 and a screen 720 high, 715 + 115 > 720, so pos.y becomes 605.
        if (pos.y + height / 2 > Screen.height)
        {
            isTooHigh = true;
            pos.y = Screen.height - height / 2;
        }

        // Normally the panel is centred on the touch and kept inside both side edges. When it was
        // clamped down, it moves left of the touch so it does not cover it, or right of the touch
        // if that would cross the left edge.
        if (!isTooHigh)
        {
            pos.x = mp.x;
            if (pos.x - width / 2 < 0)
            {
                pos.x = width / 2;
            }
            else if (pos.x + width / 2 > Screen.width)
            {
                pos.x = Screen.width - width / 2;
            }
        }
        else
        {
            pos.x = mp.x - width / 2;
            if (pos.x - width / 2 < 0)
            {
                pos.x = mp.x + width / 2;
            }
        }
        
        // ScreenToWorldPoint reads pos.z as the distance from the camera, so the panel keeps its
        // own local z.
        transform.position = PopCamera.ScreenToWorldPoint(pos);
		
        // Alpha is reset to 0 so every show fades from transparent, even when the popup was
        // already visible.
        UIPanel tempPanel = gameObject.GetComponent<UIPanel>();
        if (tempPanel != null)
            tempPanel.alpha = 0f;
           TweenAlpha.Begin(gameObject, 0.3f, 1f);
    }
	
    /// <summary>
    /// Clamps a centre-origin position to a 400-wide panel within the screen's half-width, and
    /// moves it 400 down if its top passes the top half.
    /// </summary>
    private Vector3 CheckPos( Vector3 pos )
    {
        if( pos.x + 200 > Screen.width/2 )
        {
            pos.x = Screen.width/2 - 200;
        }
        else if( pos.x - 200 < - Screen.width/2 )
        {
            pos.x = 200 - Screen.width/2;
        }
        HLog.LogError("  pos.y + 110 / 2 : " + (pos.y + 55) +  "Screen.height : " + Screen.height);
        if( pos.y + 55 > Screen.height/2 )
        {
            pos.y = pos.y - 400;
        }

        return pos;
    }

	/// <summary>
	/// The 0.4 s wait matches the tween; the deactivation then runs OnDisable, which turns the
	/// pop-up camera off.
	/// </summary>
	private IEnumerator BeginDisappear()
	{ 
        TweenAlpha.Begin(gameObject, 0.4f, 0f);
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
	}
	
}//end class InfoPopUps
