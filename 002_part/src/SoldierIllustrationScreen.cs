/*
 * Shows a paged grid of soldier templates flagged for illustration, filtered by a quality popup
 * and an attack-type popup whose choices are kept in GameUISettings. OnEnable resets the page and
 * both filters, then Init rebuilds m_SavedList through SoldierDataPick, computes the page count
 * and starts ShowPage, which fills up to 15 card slots and the page indicator. Paging works
 * through the two buttons or a horizontal swipe: OnMouseMove fixes the direction and
 * OnPressFinished acts on release. A popup change maps the chosen text back to an eDatePickType
 * through m_PickNames and reruns Init. Clicking a card opens a detail popup and disables the
 * screen's own colliders. Disabling the object destroys it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PNet;

public class SoldierIllustrationScreen : EventMonoBehavior
{
    /// <summary>
    /// Page size and also the number of card slots SoldierPanel/Soldier1 to Soldier15 the hierarchy
    /// must contain.
    /// </summary>
    public const int soldierIllustrationCardPerPage = 15;
    /// <summary>
    /// Local Z given to both popup lists in InitPopLists.
    /// </summary>
    const int popListZ = -5;
    /// <summary>
    /// Maps localized popup text to a filter value, so the selected text of a popup can be turned
    /// back into an enum. The "all" texts are not keys.
    /// </summary>
    private Dictionary<string, eDatePickType> m_PickNames = new Dictionary<string, eDatePickType>();
	public bool isFromMallScreen = false;
    
    void Awake()
    {
        // Dictionary.Add throws if two of these IDs resolve to the same text, so the five texts
        // must differ.
        m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000745), eDatePickType.DPT_BlueAndHigher);
        m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000744), eDatePickType.DPT_LowerThanBlue);
        m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000732), eDatePickType.DPT_SoldierTypeRange);
        m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000731), eDatePickType.DPT_SoldierTypeMelee);
        m_PickNames.Add(GameConf.Instance.GetRandomTextByID(10000733), eDatePickType.DPT_SoldierTypeMagic);

        // No null check, so a missing TopBanner/Name throws here.
        transform.Find("TopBanner/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001213));

        Transform tClose = transform.Find("CloseButton");
        if (tClose != null)
        {
            // Each button is optional; its handler is attached only if the child exists.
            UIEventListener.Get(tClose.gameObject).onClick = this.OnClose;
        }

        Transform tLstBtn = transform.Find("LastPageButton");
        if (tLstBtn != null)
        {
            UIEventListener.Get(tLstBtn.gameObject).onClick = this.OnLastPage;
        }

        Transform tNxtBtn = transform.Find("NextPageButton");
        if (tNxtBtn != null)
        {
            UIEventListener.Get(tNxtBtn.gameObject).onClick = this.OnNextPage;
        }
        
        // Awake runs before OnEnable, so this pass sees whatever filters GameUISettings still
        // holds. OnEnable then resets them and calls InitPopLists again.
        InitPopLists();
    }
    
    void OnMouseMove(GameObject obj, Vector2 delta)
    {
        // Direction is fixed by the first drag delta beyond 20 units in x. Once isTouching is set,
        // further drags are ignored until release. A positive delta.x sets isDraggingLeft, which
        // later goes to the previous page.
        if(!isTouching)
        {
            if (delta.x > 20f)
            {
                isDraggingLeft = true;
                isDraggingRight = false;
                isTouching = true;
            }
            else if (delta.x < -20f)
            {
                isDraggingLeft = false;
                isDraggingRight = true;
                isTouching = true;
            }
            else
            {
                isDraggingLeft = false;
                isDraggingRight = false;
                // Small deltas leave the touch unlocked so a later drag event can still pick a
                // direction.
                isTouching = false;
            }
        }
    }
    
    void OnPressFinished(GameObject obj, bool isPressed)
    {
        // Only the release matters; a press-down does nothing.
        if (isPressed == false)
        {
            if (isDraggingRight)
            {
                // On the last page a swipe only clears the flags. For example, with totalPage 2
                // and pageIndex 1 it returns without paging.
                if (pageIndex >= totalPage - 1)
                {
                    isTouching = false;
                    isDraggingLeft = false;
                    isDraggingRight = false;
                    return;
                }

                pageIndex ++;
                // ShowPage is restarted so the cards are redrawn for the new pageIndex.
                this.StopCoroutine("ShowPage");
                this.StartCoroutine("ShowPage");
                isTouching = false;
                isDraggingLeft = false;
                isDraggingRight = false;
            }
            else if (isDraggingLeft)
            {
                // On the first page a swipe toward the previous page only clears the flags.
                if (pageIndex <= 0)
                {
                    isTouching = false;
                    isDraggingLeft = false;
                    isDraggingRight = false;
                    return;
                }

                pageIndex--;
                this.StopCoroutine("ShowPage");
                this.StartCoroutine("ShowPage");
                isTouching = false;
                isDraggingLeft = false;
                isDraggingRight = false;
            }
            else
            {
                isTouching = false;
                isDraggingLeft = false;
                isDraggingRight = false;
            }
        }
    }
    
    void OnClose(GameObject _go)
    {
        // Pending page redraws are stopped before hiding. SetActive(false) triggers OnDisable,
        // which destroys this object.
        this.StopAllCoroutines();
        gameObject.SetActive(false);
        if (RootScript.Instance != null)
        {
			// The flag is cleared before returning to the mall, so a later close goes to the main
			// screen unless a caller sets it again.
			if (isFromMallScreen)
			{
				isFromMallScreen = false;
				RootScript.Instance.OnOpenMallScreen(0);
			}
			else
			{
				RootScript.Instance.MainScreenShow();
			}
        }
    }

    void OnNextPage(GameObject go)
    {
        // Clamps at the last page; with totalPage 3 and pageIndex 2 nothing happens.
        if (pageIndex >= totalPage - 1)
        {
            return;
        }

        pageIndex++;
        this.StopCoroutine("ShowPage");
        this.StartCoroutine("ShowPage");
    }

    void OnLastPage(GameObject go)
    {
        if (pageIndex <= 0)
        {
            return;
        }

        pageIndex--;
        this.StopCoroutine("ShowPage");
        this.StartCoroutine("ShowPage");
    }

    void Start()
    {
        // The background and every card share the same drag and press handlers, so a swipe
        // starting anywhere pages.
        UIEventListener.Get(gameObject).onDrag = this.OnMouseMove;
        UIEventListener.Get(gameObject).onPress = this.OnPressFinished;

        for (int i = 0; i < SoldierIllustrationScreen.soldierIllustrationCardPerPage; ++i)
        {
            // Slots are named from 1, and Find is not null-checked, so all 15 must exist.
            Transform trans = transform.Find(string.Format("SoldierPanel/Soldier{0}", i + 1));
            // ContentContainer carries the template id and its index in m_SavedList for
            // OnCardClick.
            trans.gameObject.AddComponent<ContentContainer>();
            UIEventListener.Get(trans.gameObject).onClick = OnCardClick;
            UIEventListener.Get(trans.gameObject).onDrag = this.OnMouseMove;
            UIEventListener.Get(trans.gameObject).onPress = this.OnPressFinished;
        }

        // Start runs after OnEnable has already started ShowPage. Those redraws wait a frame, so
        // they see these reset values.
        pageIndex = 0;
        isTouching = false;
        isDraggingRight = false;
        isDraggingLeft = false;
    }

    void OnEnable()
    {
        pageIndex = 0;
        isTouching = false;
        isDraggingRight = false;
        isDraggingLeft = false;
        // Marks the illustration screen as current in RootScript.
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.ILLUSTRATION_SCREEN;
        
        //初始化界面数据
        GameUISettings.Instance.eByQuality = eDatePickType.DPT_ALL;
        // Both filters go back to DPT_ALL before InitPopLists, so both popups show their "all"
        // entry.
        GameUISettings.Instance.eBySoldierType = eDatePickType.DPT_ALL;
        InitPopLists();
        Init();
    }

    public void OnDisable()
    {
        // The screen is destroyed whenever it is disabled, so each opening starts from a fresh
        // instance.
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Linear reverse lookup in m_PickNames. It returns an empty string for a value with no key,
    /// such as DPT_ALL.
    /// </summary>
    private string GetPairName(eDatePickType dpt)
    {
        foreach (var pair in m_PickNames)
        {
            if (pair.Value == dpt)
            {
                return pair.Key;
            }
        }

        return string.Empty;
    }

    #region silence PopList
    /// <summary>
    /// The quality popup gets three texts and the attack popup four. In each list the first text is
    /// the "all" entry, which has no key in m_PickNames.
    /// </summary>
    void InitPopLists()
    {
        Transform tQuality = transform.Find("Bottom/DataPick_Quality");
        if (tQuality != null)
        {
            tQuality.localPosition = new Vector3(tQuality.localPosition.x, tQuality.localPosition.y, popListZ);
            UIPopupList cUiPopList = tQuality.GetComponent<UIPopupList>();
            List<string> list = new List<string>();
            list.Add(GameConf.Instance.GetRandomTextByID(10000743));
            list.Add(GameConf.Instance.GetRandomTextByID(10000745));
            list.Add(GameConf.Instance.GetRandomTextByID(10000744));
            cUiPopList.items = list;

            // DPT_ALL has no entry in m_PickNames, so the "all" text is selected directly instead
            // of through GetPairName.
            if (GameUISettings.Instance.eByQuality == eDatePickType.DPT_ALL)
            {
                cUiPopList.selection = GameConf.Instance.GetRandomTextByID(10000743);
            }
            else
            {
                cUiPopList.selection = this.GetPairName(GameUISettings.Instance.eByQuality);
            }

            cUiPopList.position = UIPopupList.Position.Above;
            cUiPopList.highlightSprite = "line_1";
            cUiPopList.padding = new Vector2(4, 18f);
            EventDelegate.Add(cUiPopList.onChange, this.OnQualityPick);
        }

        Transform tAttackType = transform.Find("Bottom/DataPick_AttackType");
        if (tAttackType != null)
        {
            tAttackType.localPosition = new Vector3(tAttackType.localPosition.x, tAttackType.localPosition.y, popListZ);
            UIPopupList cUiPopList = tAttackType.GetComponent<UIPopupList>();
            List<string> list = new List<string>();
            list.Add(GameConf.Instance.GetRandomTextByID(10000746));
            list.Add(GameConf.Instance.GetRandomTextByID(10000732));
            list.Add(GameConf.Instance.GetRandomTextByID(10000731));
            list.Add(GameConf.Instance.GetRandomTextByID(10000733));
            cUiPopList.items = list;

            if (GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_ALL)
            {
                cUiPopList.selection = GameConf.Instance.GetRandomTextByID(10000746);
            }
            else
            {
                cUiPopList.selection = this.GetPairName(GameUISettings.Instance.eBySoldierType);
            }

            cUiPopList.position = UIPopupList.Position.Above;
            cUiPopList.highlightSprite = "line_1";
            cUiPopList.padding = new Vector2(4, 18f);
            EventDelegate.Add(cUiPopList.onChange, this.OnAttackTypePick);
        }
    }
    #endregion
    
    void FillBottomInfo()
    {
        //Page show
        transform.Find("Bottom/Soldier_page").GetComponent<TotemUILabel>().SetText(string.Format("({0}/{1})", pageIndex + 1, totalPage));

        // An arrow that cannot move further gets "rol_" and one that can gets "rol". For example,
        // with totalPage 3 and pageIndex 0, Last gets rol_ and Next gets rol.
        if (totalPage <= 1)
        {
            transform.Find("LastPageButton/Background").GetComponent<UISprite>().spriteName = "rol_";
            transform.Find("NextPageButton/Background").GetComponent<UISprite>().spriteName = "rol_";
        }
        else if (pageIndex <= 0)
        {
            transform.Find("LastPageButton/Background").GetComponent<UISprite>().spriteName = "rol_";
            transform.Find("NextPageButton/Background").GetComponent<UISprite>().spriteName = "rol";
        }
        else if (pageIndex >= totalPage - 1)
        {
            transform.Find("LastPageButton/Background").GetComponent<UISprite>().spriteName = "rol";
            transform.Find("NextPageButton/Background").GetComponent<UISprite>().spriteName = "rol_";
        }
        else
        {
            transform.Find("LastPageButton/Background").GetComponent<UISprite>().spriteName = "rol";
            transform.Find("NextPageButton/Background").GetComponent<UISprite>().spriteName = "rol";
        }
    }

    List<SoldierBaseAttributeTemplate> SoldierDataPick()
    {
        List<SoldierBaseAttributeTemplate> _alllist = new List<SoldierBaseAttributeTemplate>();

        // Only templates with IsIllustrationShow equal to 1 take part.
        foreach (SoldierBaseAttributeTemplate s in GameConf.Instance.m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
        {
            if (1 == s.IsIllustrationShow)
            {
                _alllist.Add(s);   
            }
        }

        //by blue/higher
        if (GameUISettings.Instance.eByQuality == eDatePickType.DPT_BlueAndHigher)
        {
            // Quality is split at blue by comparing the int values of star_rank and Quality_blue.
            // Blue itself falls in this group.
            _alllist = _alllist.FindAll(x =>
            {
                if ((int)x.star_rank >= (int)ItemQuality.Quality_blue)
                {
                    return true;
                }
                return false;
            });
        }

        //by lower than blue
        if (GameUISettings.Instance.eByQuality == eDatePickType.DPT_LowerThanBlue)
        {
            _alllist = _alllist.FindAll(x =>
            {
                if ((int)x.star_rank < (int)ItemQuality.Quality_blue)
                {
                    return true;
                }
                return false;
            });
        }

        //by attack type
        if (_alllist.Count > 0 && GameUISettings.Instance.eBySoldierType != eDatePickType.DPT_ALL)
        {
            AttackType _atttype = AttackType.unknown;
            if (GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_SoldierTypeMagic)
            {
                _atttype = AttackType.MagicAttack;
            }
            else if (GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_SoldierTypeRange)
            {
                _atttype = AttackType.FarAttack;
            }
            else
            {
                _atttype = AttackType.NearAttack;
            }

            _alllist = _alllist.FindAll(x => 
            {
                if (x.attack_type == _atttype)
                {
                    return true;
                }
                return false;
            });
        }

        //Sorted soldier list
        List<SoldierBaseAttributeTemplate> _whitelist = new List<SoldierBaseAttributeTemplate>();
        List<SoldierBaseAttributeTemplate> _greenlist = new List<SoldierBaseAttributeTemplate>();
        List<SoldierBaseAttributeTemplate> _bluelist = new List<SoldierBaseAttributeTemplate>();
        List<SoldierBaseAttributeTemplate> _purplelist = new List<SoldierBaseAttributeTemplate>();
        List<SoldierBaseAttributeTemplate> _orangelist = new List<SoldierBaseAttributeTemplate>();

        // Buckets by star_rank. A rank outside these five cases is dropped from the result.
        for (int i = 0; i < _alllist.Count; ++i)
        {
            switch (_alllist[i].star_rank)
            {
                case ItemQuality.Quality_white:
                    {
                        _whitelist.Add(_alllist[i]);
                    }
                    break;
                case ItemQuality.Quality_green:
                    {
                        _greenlist.Add(_alllist[i]);
                    }
                    break;
                case ItemQuality.Quality_blue:
                    {
                        _bluelist.Add(_alllist[i]);
                    }
                    break;
                case ItemQuality.Quality_purple:
                    {
                        _purplelist.Add(_alllist[i]);
                    }
                    break;
                case ItemQuality.Quality_orange:
                    {
                        _orangelist.Add(_alllist[i]);
                    }
                    break;
            }
        }

        // This comparator and the four below sort by ElemetType in descending int order. List.Sort
        // is not stable, so equal elements may change order.
        _whitelist.Sort((left, right) =>
        {
            if ((int)left.ElemetType < (int)right.ElemetType)
            {
                return 1;
            }
            else if (left.ElemetType == right.ElemetType)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        _greenlist.Sort((left, right) =>
        {
            if ((int)left.ElemetType < (int)right.ElemetType)
            {
                return 1;
            }
            else if (left.ElemetType == right.ElemetType)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        _bluelist.Sort((left, right) =>
        {
            if ((int)left.ElemetType < (int)right.ElemetType)
            {
                return 1;
            }
            else if (left.ElemetType == right.ElemetType)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        _purplelist.Sort((left, right) =>
        {
            if ((int)left.ElemetType < (int)right.ElemetType)
            {
                return 1;
            }
            else if (left.ElemetType == right.ElemetType)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        _orangelist.Sort((left, right) =>
        {
            if ((int)left.ElemetType < (int)right.ElemetType)
            {
                return 1;
            }
            else if (left.ElemetType == right.ElemetType)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        // Rebuilt from orange down to white, so higher quality comes first on the pages.
        _alllist.Clear();
        _alllist.AddRange(_orangelist);
        _alllist.AddRange(_purplelist);
        _alllist.AddRange(_bluelist);
        _alllist.AddRange(_greenlist);
        _alllist.AddRange(_whitelist);

        return _alllist;
    }

    /// <summary>
    /// Filtered, sorted snapshot that ShowPage and OnCardClick index into.
    /// </summary>
    private List<SoldierBaseAttributeTemplate> m_SavedList = new List<SoldierBaseAttributeTemplate>();

    int soldierTotalNum
    {
        get
        {
            return m_SavedList.Count;
        }
    }

    int unlockedSoldierNum
    {
        get
        {
            return soldierTotalNum;
        }
    }

    private int totalPage { get; set; }

    /// <summary>
    /// The current page index
    /// </summary>
    private int pageIndex { get; set; }

    public void Init()
    {
        // Stops any running ShowPage before the list and page count change under it.
        StopAllCoroutines();
        //SoldierDataPick
        m_SavedList = this.SoldierDataPick();
        // Ceiling division with a minimum of 1, since C# integer division truncates toward zero.
        // For 0 items, (-1)/15+1 gives 1. For 15 items, 14/15+1 gives 1. For 16 items, 15/15+1
        // gives 2.
        totalPage = (m_SavedList.Count - 1) / SoldierIllustrationScreen.soldierIllustrationCardPerPage + 1;
        StartCoroutine(ShowPage());
    }
    
    private bool isTouching { get; set; }

    private bool isDraggingRight { get; set; }

    private bool isDraggingLeft { get; set; }

    IEnumerator ShowPage()
    {
        // Waits one frame, so on first open Start has added the ContentContainer components read
        // below.
        yield return null;
        // Cards left on this page, capped at the page size. For example, 32 items on pageIndex 2
        // gives min(32-30, 15), which is 2.
        int size = Math.Min(m_SavedList.Count - SoldierIllustrationScreen.soldierIllustrationCardPerPage * pageIndex, SoldierIllustrationScreen.soldierIllustrationCardPerPage);

        #region put valid cards into the container
        int beginIndex = SoldierIllustrationScreen.soldierIllustrationCardPerPage * pageIndex;
        
        for (int ii = 0; ii < size; ++ii)
        {
            GameObject cell = transform.Find(string.Format("SoldierPanel/Soldier{0}", ii + 1)).gameObject;
            cell.SetActive(true);
            SoldierBaseAttributeTemplate soldier = m_SavedList[ii + beginIndex];
            if (cell != null)
            {
                ContentContainer cc = cell.GetComponent<ContentContainer>();
                cc.id = soldier.ID;
                cc.bMagic = false;
                // extraValue holds the absolute index into m_SavedList, not the slot number, so
                // OnCardClick can find the template.
                cc.extraValue = ii + beginIndex;
            }
            FillCardInfo(cell, soldier);
            // Every filled card is given the same 0.8 scale.
            cell.transform.localScale = new UnityEngine.Vector3(0.8f, 0.8f, 1);
        }
        #endregion
        
        #region if there are blanks left for this page, set the blank Cards to be non-active
        // Hides the slots beyond size; an empty list hides all 15.
        if (size < soldierIllustrationCardPerPage)
        {
            for (int ii = size; ii < soldierIllustrationCardPerPage; ++ii)
            {
                GameObject cell = transform.Find(string.Format("SoldierPanel/Soldier{0}", ii + 1)).gameObject;
                cell.SetActive(false);
            }
        }
        #endregion
        FillBottomInfo();
        yield return null;
    }

    void FillCardInfo(GameObject item, SoldierBaseAttributeTemplate soldier)
    {
        //Fill Name & color
        Transform tName = item.transform.Find("name");
        if (tName != null)
        {
            string _name = GameConf.Instance.GetRandomTextByID(soldier.soldier_name_ID);
            // The name color is taken from the soldier's star_rank.
            string _color = GameConf.GlobalInstance.GetColorString(soldier.star_rank);
            tName.GetComponent<TotemUILabel>().SetText(new TotemString(_name, _color));
        }
        else
        {
            HLog.Log("name empty: " + soldier.soldier_name_ID + " " + GameConf.Instance.GetRandomTextByID(soldier.soldier_name_ID));
        }

        Transform tElemet = item.transform.Find("ElementIcon");
        if (tElemet != null)
        {
			// The element icon is chosen from the soldier ID through uiAttachment.
			uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldier.ID, tElemet.GetComponent<UISprite>());
        }
        
        //Fill Head
        Transform tHead = item.transform.Find("Head");
        if (tHead != null)
        {
            Transform tIcon = tHead.Find("Icon");
            UISprite mSprite = tIcon.GetComponent<UISprite>();
            // The head icon is set through TotemSpriteHelper with OnAtlasLoaded as listener;
            // OnAtlasLoaded does the rest of the sprite setup.
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(mSprite, soldier.SoldierHeadIcon, OnAtlasLoaded);
            tIcon.GetComponent<UISprite>().enabled = true;
            
            Transform tBkg = tHead.Find("Bkg");
            // The background sprite name is Head_ plus the numeric star_rank, for example Head_3.
            tBkg.GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)soldier.star_rank);
        }
    }
    
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            // The loaded object is the UISprite that was passed to the helper.
            UISprite mSprite = (UISprite)((object)_sprite);
            if(item != null)
            {
                // item.m_id is used both as the cached asset key and as the sprite name within the
                // atlas.
                GameObject _atlas = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (_atlas != null)
                {
                    UIAtlas atlas = _atlas.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    // Changes the shader of the atlas's sprite material, not just this sprite's.
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    mSprite.atlas = atlas;
                    if (atlas.spriteList.Count > 0)
                    {
                        // Shows the atlas's first sprite rather than one looked up by name.
                        mSprite.spriteName = atlas.spriteList[0].name;
                    }
                }
            }

            mSprite.enabled = true;
            mSprite.MakePixelPerfect();
        }
    }
    
    void OnCardClick(GameObject go)
    {
        if (go != null && go.GetComponent<ContentContainer>() != null)
        {
            ContentContainer cc = go.GetComponent<ContentContainer>();
            // Goes on only if an object named "View Popup" already exists in the scene.
            GameObject viewPopup = GameObject.Find("View Popup");
            if (viewPopup != null)
            {
                // Disables the close button, both popups, the page buttons and every card
                // collider, so the screen behind the detail popup stops reacting to input.
                Transform tClose = this.transform.Find("CloseButton");
                if (tClose != null)
                {
                    tClose.gameObject.SetActive(false);
                }
                
                BoxCollider tQualityCollider = this.gameObject.transform.Find("Bottom/DataPick_Quality").GetComponent<BoxCollider>();
                if (tQualityCollider != null)
                {
                    tQualityCollider.enabled = false;
                }
                
                BoxCollider tAttackCollider = this.gameObject.transform.Find("Bottom/DataPick_AttackType").GetComponent<BoxCollider>();
                if (tAttackCollider != null)
                {
                    tAttackCollider.enabled = false;
                }
                
                BoxCollider tPreBtn = this.gameObject.transform.Find("LastPageButton").GetComponent<BoxCollider>();
                if (tPreBtn != null)
                {
                    tPreBtn.enabled = false;
                }
                
                BoxCollider tNextBtn = this.gameObject.transform.Find("NextPageButton").GetComponent<BoxCollider>();
                if (tNextBtn != null)
                {
                    tNextBtn.enabled = false;
                }

                for (int ii = 0; ii < SoldierIllustrationScreen.soldierIllustrationCardPerPage; ++ii)
                {
                    BoxCollider tCardCollider = this.gameObject.transform.Find(string.Format("SoldierPanel/Soldier{0}", ii + 1)).GetComponent<BoxCollider>();
                    if (tCardCollider != null)
                    {
                        tCardCollider.enabled = false;
                    }
                }
                
                // Loads the detail prefab under the name "View Popup" and activates it if it
                // loaded.
                GameObject _pop = ResManager.Instance.LoadPrefab("SoldierIllustrationDetail", "View Popup");
                if (_pop != null)
                {
                    _pop.SetActive(true);
                }

                // Looks up the clicked card's template through the absolute index saved in
                // ShowPage.
                SoldierBaseAttributeTemplate soldier = m_SavedList[cc.extraValue];
                SoldierIllustrationDetail ss = _pop.GetComponent<SoldierIllustrationDetail>();
                ss.Init(soldier);
                _pop = null;
            }
        }
    }

    private void OnQualityPick()
    {
        string name = string.Empty;
        Transform tQuality = this.transform.Find("Bottom/DataPick_Quality");
        if (tQuality != null)
        {
            UIPopupList cUiPopList = tQuality.GetComponent<UIPopupList>();
            if (cUiPopList != null)
            {
                name = cUiPopList.value;
            }
        }

        // The page is reset to 0 even when the filter stays the same or the pick is rejected.
        pageIndex = 0;
        eDatePickType _mType = eDatePickType.DPT_ALL;
        // On a miss, TryGetValue writes default(eDatePickType) into _mType, replacing the DPT_ALL
        // it was set to above.
        m_PickNames.TryGetValue(name, out _mType);
        // Both popups share m_PickNames, so any value that is not a quality filter is ignored
        // here.
        if (_mType != eDatePickType.DPT_ALL
            && _mType != eDatePickType.DPT_BlueAndHigher
            && _mType != eDatePickType.DPT_LowerThanBlue)
        {
            return;
        }

        // Init runs only when the filter actually changes, and then redraws from page 0.
        if (_mType != GameUISettings.Instance.eByQuality)
        {
            GameUISettings.Instance.eByQuality = _mType;
            this.Init();
        }
    }

    private void OnAttackTypePick()
    {
        string name = string.Empty;
        Transform tAttackType = this.transform.Find("Bottom/DataPick_AttackType");
        if (tAttackType != null)
        {
            UIPopupList cUiPopList = tAttackType.GetComponent<UIPopupList>();
            if (cUiPopList != null)
            {
                name = cUiPopList.value;
            }
        }

        pageIndex = 0;
        eDatePickType _mType = eDatePickType.DPT_ALL;
        m_PickNames.TryGetValue(name, out _mType);
        // Any value that is not an attack-type filter is ignored, such as a quality entry from the
        // shared map.
        if (_mType != eDatePickType.DPT_ALL
            && _mType != eDatePickType.DPT_SoldierTypeMagic
            && _mType != eDatePickType.DPT_SoldierTypeMelee
            && _mType != eDatePickType.DPT_SoldierTypeRange)
        {
            return;
        }

        // The list is rebuilt only when the attack filter changes.
        if (_mType != GameUISettings.Instance.eBySoldierType)
        {
            GameUISettings.Instance.eBySoldierType = _mType;
            this.Init();
        }
    }
}
