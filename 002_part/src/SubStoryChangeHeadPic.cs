/*
 * A head picture picker step. On start it shows the player's name and clones DemoObject once per
 * configured head picture, skipping icon id 9999, under the table. It then selects item 0.
 * Clicking an item highlights it and shows its icon, gender and description, with the index read
 * from the item name "Item<n>". The select button sends a change request. The story network
 * callback then calls NotifyChangeHeadPic. Both that call and the close button end the step and
 * delete the items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

class SubStoryChangeHeadPic : SubStory
{
	public GameObject DemoObject;//修改玩家头像的Demo，Inspector关联绑定！

	/// <summary>
	/// Positions match the n in the item names, because both only count entries that were kept.
	/// </summary>
	List<PlayerHeroTemplate> HeadPicList = new List<PlayerHeroTemplate>();
	/// <summary>
	/// Index of the selected item. Its old highlight is looked up by this value before the index
	/// changes.
	/// </summary>
	int m_clickIndex = 0;
	const string ITEM_NAME = "Item";

	public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
	{
		//设置玩家姓名
		base.StartSubStory(sub_story_template, story_screen);
		transform.FindChild("Content/Label_Name").GetComponent<TotemUILabel>().SetText(new TotemString(pNet.Instance.GetLocalPlayer().GetPlayerName()));

		if(DemoObject == null)
		{
			HLog.LogError("4444:DemoObject is Null,Please Value it at Inspector.");
			// Returning here builds no items and does not end the step.
			return;
		}

		// Only the kept entries go into this list, so item indices line up with it directly.
		List<PlayerHeroTemplate> conf_list = GameConf.Instance.GetPlayerHeadPicList()	;
		HeadPicList = new List<PlayerHeroTemplate>();
		Transform item_table = transform.FindChild("ItemToChoose/DragPanel/Table");
		int index = 0;
		foreach(PlayerHeroTemplate i in conf_list)
		{
			if(i.m_head_icon_id==9999)//9999去掉
				continue;
		   HeadPicList.Add(i);
		   GameObject item = Instantiate(DemoObject) as GameObject; 
		   // Names count only kept entries. For example, if the second config entry has icon 9999,
		   // the third entry becomes Item1.
		   item.name = ITEM_NAME + index;
		   index++;

		   item.transform.parent = item_table;
		   item.transform.localPosition = Vector3.zero;
		   item.transform.localScale = Vector3.one;
		   item.transform.localRotation = Quaternion.identity;
		   //默认情况下，第0个Item为激活状态
		   item.transform.FindChild("Bkg_Item_Highlight").GetComponent<UISlicedSprite>().enabled = false;
		   item.transform.FindChild("Label_Magician").GetComponent<TotemUILabel>().SetText(new TotemString(i.m_Description,Color.blue));

		   UISprite sp = item.transform.FindChild("Icon").GetComponent<UISprite>();
		   TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sp,GameController.Instance.GetPlayerHeadIconName(i.m_head_icon_id));
		   sp.MakePixelPerfect();

		   UIEventListener.Get(item).onClick += OnItemClick;//注册Item的点击事件
		}

		UITable demo_item_table = item_table.GetComponent<UITable>();
		demo_item_table.repositionNow = true;

		// m_clickIndex is still 0 here, so the old highlight and the new one are both Item0.
		OnItemClick(item_table.FindChild(ITEM_NAME + 0).gameObject);//重新排序之后，在手动注册一次第0个
		base.gameObject.SetActiveRecursively(true);
	}

	public override void EndSubStory()
	{          
		base.gameObject.SetActiveRecursively(false);
		UnityEngine.Object.Destroy(this);

		// Resetting the index makes the next run's first old-highlight lookup use Item0.
		m_clickIndex = 0;
		base.EndSubStory();
	}

	//初始化Title
	void Awake()
	{
		transform.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000101,Color.blue));//10000101---赞助商的称号
	}

	void Start()
	{
		UIEventListener.Get(transform.FindChild("Btn_Select").gameObject).onClick = OnChangePicDoneClick;
		UIEventListener.Get(transform.FindChild("Btn_Close").gameObject).onClick = OnBtnCloseClick;
	}

	void SetSex(Gender_Type type)
	{
		UISprite sex_icon = transform.FindChild("Content/Gender_Type").GetComponent<UISprite>();
		if(type == Gender_Type.Gender_Male)
		{
			sex_icon.spriteName = "Icon_Male";
		}else
		{
			sex_icon.spriteName = "Icon_Female";
		}
	}


	void OnItemClick(GameObject Item)
	{
		// This is looked up before parsing, so it uses the previous index.
		UISlicedSprite oldHighlight = transform.FindChild("ItemToChoose/DragPanel/Table/" + ITEM_NAME + m_clickIndex + "/Bkg_Item_Highlight").GetComponent<UISlicedSprite>();
		
		string name = Item.name;
		name = name.Substring(ITEM_NAME.Length);
		// If TryParse fails, it leaves m_clickIndex at 0 and returns before the highlight changes.
		if(!Int32.TryParse(name, out m_clickIndex))
		{
			HLog.LogError("4444: Int32 TryParse Error !");
			return;
		}

		oldHighlight.enabled = false;
		Item.transform.FindChild("Bkg_Item_Highlight").GetComponent<UISlicedSprite>().enabled = true;


		UISprite spIcon = transform.FindChild("Content/Icon").GetComponent<UISprite>();
		// The index from the item name picks the entry in HeadPicList.
		TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(spIcon,GameController.Instance.GetPlayerHeadIconName(HeadPicList[m_clickIndex].m_head_icon_id));
		spIcon.MakePixelPerfect();

		SetSex(HeadPicList[m_clickIndex].m_gender);
		transform.FindChild("Content/Label_Magician").GetComponent<TotemUILabel>().SetText(new TotemString(HeadPicList[m_clickIndex].m_Description,Color.white));
	}

	void DeleteItemUnderTabel()
	{
		Transform table = transform.FindChild("ItemToChoose/DragPanel/Table");
		// Destroy is deferred, so the child count does not shrink during this loop.
		for(int i = 0;i < table.GetChildCount();i++)
		{
			Destroy(table.GetChild(i).gameObject);
		}
	}
	//YesButton
	void OnChangePicDoneClick(GameObject BtnSelected)
	{
		// The id is sent as a short. The story callback treats replies of 9000 or more as success.
		pNet.Instance.ChangeHeadPicRequest((short)HeadPicList[m_clickIndex].m_head_icon_id);
		LoadingNotify.Instance.Show(true);
	}

	void OnBtnCloseClick(GameObject BtnClose)
	{
		base.gameObject.SetActiveRecursively(false);
		EndSubStory();
		DeleteItemUnderTabel();
	}

	public void NotifyChangeHeadPic()
	{
		//通知刷新UI界面
		if(ResourceScript.Instance!=null)
		{
			ResourceScript.Instance.Refresh();
		}
		
		LoadingNotify.Instance.Show(false);
		// This runs from NetCallback_Story once the server accepts the change.
		EndSubStory();
		DeleteItemUnderTabel();
	}
}
