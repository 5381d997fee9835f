/*
 * Keeps a client-side cache of the local player's compounding state: unlocked recipes, held items
 * that relate to recipes, and the one item whose compound cooldown is running.
 * RefreshCompoundItemInfo rebuilds the cache from the recipe and item lists that pNet holds for
 * the local player, and it must run first, because OnGotItem returns early until it has.
 * OnGotItem, OnGetNewRecipe and the server-response handlers then patch counts in place, while
 * StartCompoundItem and RefreshCompoundCD send requests and raise a pending flag that makes
 * RefreshCompoundCD refuse until it is cleared through IsServerPending. Four dictionaries share
 * keys: recipes by recipe ID, recipes by target item ID, item data by item ID, and CompoundItem
 * entries grouped by target type and then subtype.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

/// <summary>
/// Lazily created singleton; every caller shares the one instance until OnDestroy drops it.
/// </summary>
public class CompoundMgr  {
	private static CompoundMgr m_Instance = null;
	
	//key=特殊道具类型, value=key=物品类型,Value=层级对应的物品列表
	public Dictionary<ITEM_TYPE, Dictionary<ItemInfoType2, List<CompoundItem>>>  m_CompoundItemDic = new Dictionary<ITEM_TYPE, Dictionary<ItemInfoType2, List<CompoundItem>>>();
	/// <summary>
	/// Maps a recipe's target item ID to the recipe. Handlers use it to find the type/subtype list
	/// that holds a held item's entry. Every path in this class that adds here also builds that
	/// list entry, so the nested indexers below can rely on it.
	/// </summary>
	public Dictionary<int, RecipeInfoTemplate> m_ItemID2RecipeDic = new Dictionary<int, RecipeInfoTemplate>();
	/// <summary>
	/// Item data for items that relate to compounding, keyed by item ID. Entries are replaced with
	/// newer server data and removed when a server count reaches zero.
	/// </summary>
	public Dictionary<int, ItemData>  m_ItemDic = new Dictionary<int, ItemData>();
	/// <summary>
	/// Unlocked recipes keyed by recipe ID. OnGotItem treats any configured recipe missing from
	/// here as still locked.
	/// </summary>
	public Dictionary<int, RecipeInfoTemplate> m_RecieDic = new Dictionary<int, RecipeInfoTemplate>();
	
	public CompoundItem m_CompoundingItem = null;	//当前合成过程中的卷轴
	/// <summary>
	/// Raw server data for the cooling item. OnRefreshCompoundCD reads its itemExpireTime to set
	/// the cached result.
	/// </summary>
	public ItemData m_CompoundingItemData = new ItemData();
	/// <summary>
	/// Set by OnRefreshCompoundCD when the cooling item finishes: true when that item's
	/// itemExpireTime is nonzero.
	/// </summary>
	public bool m_CachedCompoundingResult = false;
	
	private bool m_isGotServerInfo = false;
	private bool m_isServerPending = false;
	
	/// <summary>
	/// Credit cost worked out by the last StartCompoundItem call. It is reset to 0 at the start of
	/// each call, so a failed call leaves 0.
	/// </summary>
	private int m_compoundUseCredit = 0;
	
	public int CompoundUseCredit
	{
		get	
		{
			return m_compoundUseCredit;
		}
	}
	
	public static CompoundMgr Instance
	{
		get {
			if (m_Instance == null) {
				m_Instance = new CompoundMgr();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Clears every cache and flag and the cached new-recipe ID list. Unlike
	/// RefreshCompoundItemInfo, it leaves m_CompoundingItemData and m_compoundUseCredit as they
	/// were.
	/// </summary>
	public void Init()
	{
		m_CompoundItemDic.Clear();
		m_ItemID2RecipeDic.Clear();
		m_ItemDic.Clear();
		m_RecieDic.Clear();
		m_CompoundingItem = null;
		m_CachedCompoundingResult = false;
		m_isGotServerInfo = false;
		m_isServerPending = false;
		m_CachedNewRecipeIDList.Clear();
	}

	/// <summary>
	/// The setter is the only way to clear the flag once a request has set it; RefreshCompoundCD
	/// sends nothing while it is true.
	/// </summary>
	public bool IsServerPending
	{
		get	
		{
			return m_isServerPending;
		}
		set
		{
			m_isServerPending = value;
		}
	}
	
	public bool HasGotServerInfo
	{
		get	
		{
			return m_isGotServerInfo;
		}
	}
	
	/// <summary>
	/// Returns 0 for any item that is not cached, including items that were removed after their
	/// count reached zero.
	/// </summary>
	public int GetItemCountByID(int ItemID)
	{
		if (m_ItemDic.ContainsKey(ItemID))
		{
			return m_ItemDic[ItemID].itemCount;
		}
		return 0;
	}

	/// <summary>
	/// Only drops the static reference; the next Instance access builds a fresh, empty manager.
	/// </summary>
	public void OnDestroy( )
	{
		m_Instance = null;
	}
	
	/// <summary>
	/// Rebuilds the caches in two passes. Recipes come first, so the item pass can look up each
	/// item by its target ID. An item with a positive cd_time becomes the compounding item. Every
	/// other item either fills m_ItemDic and its entry's count, or, when no recipe targets it, is
	/// collected and handed to OnGotItem at the end so its recipe can be unlocked.
	/// </summary>
	public void RefreshCompoundItemInfo() //只在拿到Recipe或Recipe相关的物品时调用
	{
		
		HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] RefreshCompoundItemInfo()");
		m_CompoundItemDic.Clear ();
		m_ItemID2RecipeDic.Clear();
		m_ItemDic.Clear();
		m_RecieDic.Clear();
		m_CompoundingItem = null;
		m_CompoundingItemData = new ItemData();

		List<RecipeData> lstRecipe = pNet.Instance.GetLocalPlayer().GetUserRecipeData();
		List<ItemData> lstItem = pNet.Instance.GetLocalPlayer().GetUserItems();

		List<int> lstItemWithoutRecipe = new List<int>();

		for (int i = 0; i < lstRecipe.Count; ++i)
		{
			RecipeData recipeData = lstRecipe[i];
			HLog.Log("<><><><><><><>[Morgan][Coumpound] Recipe got:"+recipeData.recipe_id+" CoumpoundTimes:"+ recipeData.compound_times);
			RecipeInfoTemplate recipe_info = GameConf.Instance.GetRecipeInfoTemplateByID(recipeData.recipe_id);
			HLog.Log("CompoundScreen RefreshCompoundItemInfo, Recipe_id : "+ recipeData.recipe_id +" recipe_info is null ? " + (recipe_info == null));
			// A recipe with a zero target type or subtype gets no entry and is logged, so its
			// target items later land in the no-recipe list.
			if (recipe_info != null && recipe_info.m_TargetType != 0 && (int)recipe_info.m_TargetType2 != 0)
			{
		        //将配方所能产出的物品ID放在键中
				HLog.Log("<><><><><><><>[Morgan][Coumpound] m_ItemID2RecipeDic add recipe_info.m_targetItemID:"+recipe_info.m_targetItemID+" recipe_info:"+recipe_info.m_ID);
				// Add throws on a repeated target item ID or recipe ID.
				m_ItemID2RecipeDic.Add(recipe_info.m_targetItemID, recipe_info);
                m_RecieDic.Add(recipe_info.m_ID, recipe_info);
				// The new entry's item count is filled in by the item pass below, once the
				// player's items are read.
				CompoundItem compound_item = new CompoundItem();
				compound_item.m_compoundTimes = recipeData.compound_times;
				compound_item.m_RecipeInfo = recipe_info;
				compound_item.m_ItemInfo = GameConf.Instance.GetItemInfoTemplateByID(recipe_info.m_targetItemID);
				Dictionary<ItemInfoType2, List<CompoundItem>> dic_ItemInfoType2;
				// Finds or creates the type → subtype list before appending. OnGotItem and
				// OnGetNewRecipe repeat the same three-way pattern.
				if (m_CompoundItemDic.TryGetValue(recipe_info.m_TargetType, out dic_ItemInfoType2))
				{
					List<CompoundItem> lstType2;
					if (dic_ItemInfoType2.TryGetValue(recipe_info.m_TargetType2, out lstType2))
					{
						lstType2.Add(compound_item);
					}
					else
					{
						lstType2 = new List<CompoundItem>();
						lstType2.Add(compound_item);
						dic_ItemInfoType2.Add(recipe_info.m_TargetType2, lstType2);
					}
				}
				else
				{
					dic_ItemInfoType2 = new Dictionary<ItemInfoType2, List<CompoundItem>>();
					List<CompoundItem> lstList = new List<CompoundItem>();
					lstList.Add(compound_item);
					dic_ItemInfoType2.Add(recipe_info.m_TargetType2, lstList);
					m_CompoundItemDic.Add(recipe_info.m_TargetType, dic_ItemInfoType2);
				}
			}
			else
			{
				HLog.LogWarning("CompoundScreen RefreshCompoundItemInfo, can not find recipe id: "+ recipeData.recipe_id);
			}
		}

		for(int i = 0; i < lstItem.Count; ++i)
		{
			ItemData callback_item_data = lstItem[i];
			HLog.Log("<><><><><><><>[Morgan][Coumpound] Item got ID:"+callback_item_data.itemId+" count:"+callback_item_data.itemCount+" pos:"+callback_item_data.itemPos + " CD:"+callback_item_data.cd_time + " ExpireTime:"+callback_item_data.itemExpireTime);
			//取得合成中CD中的道具
			if (callback_item_data.cd_time > 0)
			{
				HLog.Log("<><><><><><><>[Morgan][Coumpound] CD Item got ID:"+callback_item_data.itemId+" CD:"+callback_item_data.cd_time);
				// When more than one item has cd_time > 0, each replaces the previous one here, so
				// the last such item in the list is kept.
				m_CompoundingItem = new CompoundItem();
				ItemInfoTemplate iit = GameConf.Instance.GetItemInfoTemplateByID(callback_item_data.itemId);
				m_CompoundingItem.m_ItemInfo = iit;
				m_CompoundingItem.m_cdTime = callback_item_data.cd_time;
				m_CompoundingItemData = callback_item_data;
				RecipeInfoTemplate recipe;
				if (m_ItemID2RecipeDic.TryGetValue(callback_item_data.itemId, out recipe))
				{
					HLog.Log("<><><><><><><>[Morgan][Coumpound] CompoundingItem got ID:"+callback_item_data.itemId+" CD:"+callback_item_data.cd_time);
					m_CompoundingItem.m_RecipeInfo = recipe;
					// This is a separate object from the grouped entry for the same recipe, so its
					// zero compound count does not touch the list shown per type.
					m_CompoundingItem.m_compoundTimes = 0;
				}
				else
				{
					HLog.LogWarning("Cannot find recipe for Compounding Item item-id:"+ callback_item_data.itemId);
				}
			}
			else
			{//更新物品可使用数量
				RecipeInfoTemplate recipe_template;
				if (!m_ItemID2RecipeDic.TryGetValue(callback_item_data.itemId, out recipe_template))
				{
					HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] Got Itme ID:" + callback_item_data.itemId + " without Recipe!! Active later...");
					lstItemWithoutRecipe.Add(callback_item_data.itemId);
				}
				else
				{
					HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] m_ItemDic.Add:"+callback_item_data.itemId+" count:"+callback_item_data.itemCount);
					// Dictionary.Add throws if the player list holds the same item ID twice
					// outside cooldown.
					m_ItemDic.Add(callback_item_data.itemId, callback_item_data);
					ItemInfoTemplate itemInfo = GameConf.Instance.GetItemInfoTemplateByID(callback_item_data.itemId);
					Dictionary<ItemInfoType2, List<CompoundItem>> typeInfo;
					if (m_CompoundItemDic.TryGetValue(recipe_template.m_TargetType, out typeInfo))
					{
						List<CompoundItem> compoundItems;
						if (typeInfo.TryGetValue(recipe_template.m_TargetType2, out compoundItems))
						{
							bool CompoundItemRefreshed = false;
							for (int j = 0; j < compoundItems.Count; j++)
							{
								// The loop has no break, so every entry whose recipe targets this
								// item gets the count.
								if (compoundItems[j].m_RecipeInfo.m_targetItemID == itemInfo.m_ID)
								{
									CompoundItemRefreshed = true;
									HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] m_CompoundItemDic update item:"+callback_item_data.itemId+" count:"+callback_item_data.itemCount);
									compoundItems[j].m_iItemCount = callback_item_data.itemCount;
								}
							}
							if (!CompoundItemRefreshed)
							{
								HLog.LogWarning("Cannot find CompoundItem 3 for Item item-id:"+ callback_item_data.itemId);
							}
						}
						else
						{
							HLog.LogWarning("Cannot find CompoundItem 2 for recipe.m_TargetType2:"+ recipe_template.m_TargetType2);
						}
					}
					else
					{
						HLog.LogWarning("Cannot find CompoundItem 1 for Item item-id:"+ callback_item_data.itemId);
					}
				}
			}
		}
		// Set before the OnGotItem call below, because OnGotItem does nothing until this flag is
		// true.
		m_isGotServerInfo = true;
		HLog.Log("<><><><><><><>[Morgan][Coumpound] lstItemWhitoutRecipe.Count:" + lstItemWithoutRecipe.Count);
		//自动激活配方！
		if (lstItemWithoutRecipe.Count > 0)
		{
			// Passing false makes OnGotItem look these IDs up in the player's item list and store
			// their counts before it tries to unlock recipes.
			OnGotItem(lstItemWithoutRecipe.ToArray(),false);
		}
	}
	
	/// <summary>
	/// Handles newly received item IDs. When isFromCompound is false, it copies each ID's count
	/// from the player's item list into m_ItemDic and the matching entry; an ID that is absent or
	/// only present while cooling has its data removed and its count zeroed. It then scans every
	/// configured recipe that is not yet unlocked for one whose target item or first material is
	/// among the IDs, and submits the matches in a single request.
	/// </summary>
	public void OnGotItem(int[] arrItemIDs, bool isFromCompound)
	{
		if (!m_isGotServerInfo)
		{
			HLog.LogWarning("Cannot submit recipe because NOT cache ServerInfo!");
			return;
		}

		// Copied into a list so the recipe scan can use IndexOf and Contains.
		List<int> lstNewGetItem = new List<int>(arrItemIDs);

		List<ItemData> lstItem = pNet.Instance.GetLocalPlayer().GetUserItems();
		if (!isFromCompound)
		{
			//记录新拿到的材料或者卷轴
			foreach (int itemID in lstNewGetItem)
			{
				bool bFoundItem = false;
				for (int i = 0; i < lstItem.Count; ++i)
				{
					if (lstItem[i].itemId == itemID)
					{
						//合成冷却中的不算进去，否则会减少可合成数量
						if (lstItem[i].cd_time == 0)
						{
							HLog.Log("<><><><><><><>[Morgan][Coumpound] OnGotItem Find Item ID:"+ itemID);
							RecipeInfoTemplate recipe_info = null;
							// Both branches store the newest item data and look up the recipe;
							// they differ only in whether the key already existed.
							if (!m_ItemDic.ContainsKey(itemID))
							{
								m_ItemDic.Add(itemID, lstItem[i]);
								if (!m_ItemID2RecipeDic.TryGetValue(itemID, out recipe_info))
								{
									HLog.Log("CompoundScreen OnGotItem, no match recipe for "+ itemID);
								}
							}
							else
							{
								m_ItemDic[itemID] = lstItem[i];
								if (!m_ItemID2RecipeDic.TryGetValue(itemID, out recipe_info))
								{
									HLog.Log("CompoundScreen OnGotItem, no match recipe for "+ itemID);
								}
							}
							
							if (recipe_info != null)
							{
								// Entries are then matched by their item template ID, which is the
								// recipe's target item ID.
								List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
								for (int index = 0; index < lstCompoundItem.Count; index++)
								{
									if (lstCompoundItem[index].m_ItemInfo.m_ID == itemID)
									{
										HLog.Log("<><><><><><><>[Morgan][Coumpound] OnGotItem Find m_CompoundItemDic ID:"+ itemID +", count "+ lstItem[i].itemCount);
										lstCompoundItem[index].m_iItemCount = lstItem[i].itemCount;								
									}
								}
							}
							// The break keeps only the first non-cooling copy of this ID from the
							// player list.
							bFoundItem = true;
							break;
						}	
					}
				}
				if (!bFoundItem)
				{//如果没找到相关物品的话，更新这个物品和所有可以合成的物品（在列表中的物品移除）
					RecipeInfoTemplate recipe_info;
					// Remove does nothing when the key is absent, so an ID that was never cached
					// still reaches the zeroing step.
					m_ItemDic.Remove(itemID);
					if (m_ItemID2RecipeDic.TryGetValue(itemID, out recipe_info))
					{
						List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
						for (int index = 0; index < lstCompoundItem.Count; index++)
						{
							if (lstCompoundItem[index].m_ItemInfo.m_ID == itemID)
							{
								lstCompoundItem[index].m_iItemCount = 0;								
							}
						}
					}
				}
			}
		}
		else
		{
			//由于合成引起的物品变化会在OnCompoundStarted中处理，这里排除由于合成引起的变化
		}
		
		//需要新提交的RecipeID
		Dictionary<int, int> dicRecipeSubmitIDs = new Dictionary<int, int>(); //KEY:RecipeID, VALUE:AssistItemID
		RecipeInfoTemplate[] arrRecipe = GameConf.Instance.m_ConfRecipeInfoTemplate.m_RecipeInfoTemplates;
		for (int i = 0; i < arrRecipe.Length; ++i)
		{
			if (!m_RecieDic.ContainsKey(arrRecipe[i].m_ID))	//没激活的总共有多少个RECIPE，MATERIAL不算
			{
				// Example: new IDs [501, 77] and a locked recipe whose target is 77 give index 1,
				// so (recipe ID, 77) is queued and the recipe is marked unlocked here at once,
				// before the server answers.
				int index = lstNewGetItem.IndexOf(arrRecipe[i].m_targetItemID);
				//如果是配方物品的话
				if (index >= 0)
				{//和配方产出物一致
					dicRecipeSubmitIDs.Add(arrRecipe[i].m_ID, lstNewGetItem[index]);
					HLog.Log("<><><><><><><>[Morgan][Coumpound] Try active Recipe ID:"+ arrRecipe[i].m_ID + " Item:" + lstNewGetItem[index]);
					m_RecieDic.Add(arrRecipe[i].m_ID, arrRecipe[i]);
					m_ItemID2RecipeDic.Add(lstNewGetItem[index], arrRecipe[i]);
					
					CompoundItem compound_item = new CompoundItem();
					ItemInfoTemplate iit = GameConf.Instance.GetItemInfoTemplateByID(arrRecipe[i].m_targetItemID);
					compound_item.m_ItemInfo = iit;
					compound_item.m_cdTime = 0;
					compound_item.m_RecipeInfo = arrRecipe[i];
					compound_item.m_compoundTimes = 0;
					// Precondition: the target item must already be in m_ItemDic, which the sync
					// above ensures only when isFromCompound is false and the item was found
					// outside cooldown; otherwise the indexer throws.
					compound_item.m_iItemCount = m_ItemDic[arrRecipe[i].m_targetItemID].itemCount;//刚提交配方后可能刷新一次造型UI
					
					Dictionary<ItemInfoType2, List<CompoundItem>> dic_ItemInfoType2;
					if (m_CompoundItemDic.TryGetValue(arrRecipe[i].m_TargetType, out dic_ItemInfoType2))
					{
						List<CompoundItem> lstType2;
						if (dic_ItemInfoType2.TryGetValue(arrRecipe[i].m_TargetType2, out lstType2))
						{
							lstType2.Add(compound_item);
						}
						else
						{
							lstType2 = new List<CompoundItem>();
							lstType2.Add(compound_item);
							dic_ItemInfoType2.Add(arrRecipe[i].m_TargetType2, lstType2);
						}
					}
					else
					{
						dic_ItemInfoType2 = new Dictionary<ItemInfoType2, List<CompoundItem>>();
						List<CompoundItem> lstList = new List<CompoundItem>();
						lstList.Add(compound_item);
						dic_ItemInfoType2.Add(arrRecipe[i].m_TargetType2, lstList);
						m_CompoundItemDic.Add(arrRecipe[i].m_TargetType, dic_ItemInfoType2);
					}
				}
				else	//如果不是，则继续看每个材料，即识别为重置物在和没激活RECIPE的物品匹配
				{
					// The recipe is not added to m_RecieDic in this branch, so it stays locked
					// locally until OnGetNewRecipe confirms it.
					if (arrRecipe[i].m_materials.Count > 0)
					{	//暂认为，配方为1层而非几层，所以只判断相同配方的第一个材料内存在，来判断是该配方激活提交尝试
						RecipeMaterialInfo rmi = arrRecipe[i].m_materials[0];
						if (lstNewGetItem.Contains(rmi.m_materialID))
						{
							dicRecipeSubmitIDs.Add(arrRecipe[i].m_ID, rmi.m_materialID);
						}
					}
				}
			}
		}
		if (dicRecipeSubmitIDs.Count > 0)
		{
			// A Dictionary's Keys and Values enumerate in matching order, so the two lists pair
			// each recipe ID with its item ID by position.
			pNet.Instance.GetLocalPlayer().SubmitRecipe(new List<int>(dicRecipeSubmitIDs.Keys), new List<int>(dicRecipeSubmitIDs.Values));
		}
	}
	
	/// <summary>
	/// Cleared by Init.
	/// </summary>
	private List<int> m_CachedNewRecipeIDList = new List<int>();

	/// <summary>
	/// Registers recipe IDs the server has confirmed. IDs already unlocked are skipped, and IDs
	/// with no template are logged and skipped. Each new entry starts with an item count of 0 until
	/// an item handler fills it in.
	/// </summary>
	public void OnGetNewRecipe(List<int> lstRecipe)
	{
		for (int i = 0; i < lstRecipe.Count; i++)
		{
			if (!m_RecieDic.ContainsKey(lstRecipe[i]))
			{
				RecipeInfoTemplate recipe = GameConf.Instance.GetRecipeInfoTemplateByID(lstRecipe[i]);
				if(recipe == null)
				{
					HLog.LogWarning("Cannot find recipe template by id:" + lstRecipe[i]);
					continue;	
				}
				m_RecieDic.Add(lstRecipe[i], recipe);
				// Add throws if another unlocked recipe already targets the same item ID.
				m_ItemID2RecipeDic.Add(recipe.m_targetItemID, recipe);
				
				CompoundItem compound_item = new CompoundItem();
				ItemInfoTemplate iit = GameConf.Instance.GetItemInfoTemplateByID(recipe.m_targetItemID);
				compound_item.m_ItemInfo = iit;
				compound_item.m_cdTime = 0;
				compound_item.m_RecipeInfo = recipe;
				compound_item.m_compoundTimes = 0;
				compound_item.m_iItemCount = 0;//刚提交配方后可能刷新一次造型UI
				
				Dictionary<ItemInfoType2, List<CompoundItem>> dic_ItemInfoType2;
				if (m_CompoundItemDic.TryGetValue(recipe.m_TargetType, out dic_ItemInfoType2))
				{
					List<CompoundItem> lstType2;
					if (dic_ItemInfoType2.TryGetValue(recipe.m_TargetType2, out lstType2))
					{
						lstType2.Add(compound_item);
					}
					else
					{
						lstType2 = new List<CompoundItem>();
						lstType2.Add(compound_item);
						dic_ItemInfoType2.Add(recipe.m_TargetType2, lstType2);
					}
				}
				else
				{
					dic_ItemInfoType2 = new Dictionary<ItemInfoType2, List<CompoundItem>>();
					List<CompoundItem> lstList = new List<CompoundItem>();
					lstList.Add(compound_item);
					dic_ItemInfoType2.Add(recipe.m_TargetType2, lstList);
					m_CompoundItemDic.Add(recipe.m_TargetType, dic_ItemInfoType2);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a compound request from the recipe's material list, multiplying each count by
	/// targetItemCount. Example: gold 100 plus 3 of item X, with targetItemCount 2, gives gold 200
	/// and one material_info {X, 6}. When a recipe lists the same currency twice, the later entry
	/// overwrites the earlier one instead of adding to it.
	/// </summary>
	public bool StartCompoundItem(int targetItemID, int targetItemCount, List<material_info> lstDaoJuExist, List<material_info> lstDaoJuWantBuy)
	{
		RecipeInfoTemplate recipeInfo;
		m_ItemID2RecipeDic.TryGetValue(targetItemID, out recipeInfo);
		if (recipeInfo == null)
		{
			HLog.LogWarning("Cannot find RecipeInfoTemplate in m_ItemID2RecipeDic by item id:"+ targetItemID);
			return false;
		}
		
		HLog.Log("<><><><><><><>[Morgan][Coumpound] Try StartCompoundItem targetItemID:"+targetItemID);
		
		int gold = 0;
		int credit = 0;
		int stone = 0;
		// Reset before the material checks, so an early return leaves no stale cost from a
		// previous call.
		m_compoundUseCredit = 0;
		
		List<material_info> lstMaterials = new List<material_info>();
		for (int i = 0; i < recipeInfo.m_materials.Count; i++) //4种材料
		{
			HLog.Log("<><><><><><><>[Morgan][Coumpound] try collect material:"+ recipeInfo.m_materials[i].m_materialType
			         +" count:"+recipeInfo.m_materials[i].m_materialCount
			         +" ID:"+recipeInfo.m_materials[i].m_materialID);
			if (recipeInfo.m_materials[i].m_materialType == PRODUCT_TYPE.PRODUCT_GOLD)
			{
				gold = recipeInfo.m_materials[i].m_materialCount * targetItemCount;
			}
			else if (recipeInfo.m_materials[i].m_materialType == PRODUCT_TYPE.PRODUCT_CREDIT)
			{
				credit = recipeInfo.m_materials[i].m_materialCount * targetItemCount;
			}
			else if (recipeInfo.m_materials[i].m_materialType == PRODUCT_TYPE.PRODUCT_TYPE_RUNE_ID)
			{
				stone = recipeInfo.m_materials[i].m_materialCount * targetItemCount;
			}
			else if (recipeInfo.m_materials[i].m_materialType == PRODUCT_TYPE.PRODUCT_TYPE_ITEM_IDS)
			{
				material_info mi = new material_info();
				mi.item_id = recipeInfo.m_materials[i].m_materialID;
				mi.item_count = recipeInfo.m_materials[i].m_materialCount * targetItemCount;
				//合成时新补全的购买的部分不进入材料，直接计算价格扣除
				lstMaterials.Add(mi);
			}
			else
			{
				HLog.LogWarning("Cannot process New Compound Material TYPE:"+recipeInfo.m_materials[i].m_materialType);
				// An unknown material type aborts before anything is sent, and m_compoundUseCredit
				// stays 0.
				return false;
			}
		}
		
		m_compoundUseCredit = credit;
		
		// The two prop lists from the caller are passed through unchanged, beside the material
		// list and currency totals built above.
		bool isStarted = pNet.Instance.GetLocalPlayer().StartCompoundItem(targetItemID, targetItemCount, lstMaterials, lstDaoJuExist, lstDaoJuWantBuy, gold, credit, stone);
		if (isStarted)
		{
			// The flag is raised only when the request was actually sent.
			m_isServerPending = true;
		}
		return isStarted;
	}

	/// <summary>
	/// Asks the server to end the cooling item's cooldown and returns true only when a request was
	/// sent. m_cdTime is compared as an absolute server timestamp: with m_cdTime 1000, server time
	/// 999 returns false, while 1000 sends the request.
	/// </summary>
	public bool RefreshCompoundCD(int iTargetItemID)
	{
		// The refresh only goes ahead when the cooling item is the target of an unlocked recipe.
		if (iTargetItemID > 0 && m_CompoundingItem != null && m_CompoundingItem.m_ItemInfo.m_ID == iTargetItemID && m_ItemID2RecipeDic.ContainsKey(iTargetItemID))
		{
			if (m_isServerPending)
			{
				HLog.LogWarning("RefreshCompoundCD m_isServerPending:" + m_isServerPending);
				return false;
			}

			// The gateway server time is cast to long before the comparison with m_cdTime.
			if ((long)(GameController.Instance.GetCurrentGatewayServerTime() ) >= m_CompoundingItem.m_cdTime)
			{
				bool isStarted = pNet.Instance.GetLocalPlayer().RefreshCompoundCD(iTargetItemID);
				if (isStarted)
				{
					m_isServerPending = true;
				}
				HLog.Log("<><><><><><><>[Morgan][Coumpound] Try RefreshCompoundCD for item: " + iTargetItemID + " result:" + isStarted);
				return isStarted;
			}
			else
			{
				return false;
			}
		}
		// Reached when the target is not the cooling item or its recipe is not unlocked; the log
		// includes the cooling item's ID when one exists.
		HLog.LogWarning("<><><><><><><>[Morgan][Coumpound] Try RefreshCompoundCD for item: " + iTargetItemID + " m_CompoundingItem:" + m_CompoundingItem);
		if (m_CompoundingItem != null)
		{
			HLog.LogWarning("m_CompoundingItem.m_ItemInfo.m_ID: " + m_CompoundingItem.m_ItemInfo.m_ID);
		}
		return false;
	}
	
	/// <summary>
	/// Applies the response to a single compound. Result codes 0, 2 and 3 are processed and all
	/// others are ignored. It handles the produced item first, then the consumed materials, and
	/// then the prop list.
	/// </summary>
	public void OnCompoundStarted(pNetMsgStartCompoundRespone msg)
	{
		if (msg.result != 0 && msg.result != 2 && msg.result != 3)
		{
			return;
		}
		
		HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted Target item_data.itemId: " + 
		         msg.item_data.itemId + " msg.item_data.cd_time:"+ msg.item_data.cd_time + " msg.item_data.itemPos"+ msg.item_data.itemPos);
		HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted Final Result: " + (msg.item_data.itemExpireTime != 0));
		// A product with a cooldown, or of itemType 3, goes to the compounding slot; any other
		// product updates its entry and the item cache directly.
		if (msg.item_data.cd_time > 0 || msg.item_data.itemType == 3)
		{//有冷却时间的道具，或者装备
			//修改已有配方
			if (msg.item_data.itemExpireTime > 0)	//是否有保质期选择判定
			{
				// Indexer precondition: msg.recipe_id must be unlocked locally and its group list
				// built, or this throws.
				RecipeInfoTemplate recipe_info = m_RecieDic[msg.recipe_id];
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				for (int i = 0; i < lstCompoundItem.Count; i++)
				{
					if (lstCompoundItem[i].m_RecipeInfo.m_ID == msg.recipe_id)
					{
						lstCompoundItem[i].m_compoundTimes = msg.compound_count;
						break;
					}
				}				
			}
			
			// The slot is filled only when it is empty; a response that arrives while another item
			// is cooling leaves the existing one in place.
			if (m_CompoundingItem == null)
			{
				m_CompoundingItem = new CompoundItem();
				m_CompoundingItem.m_cdTime = msg.item_data.cd_time;
				int ItemID = msg.item_data.itemId;
				// For itemType 3, the template comes from the equip-enhance table's class ID
				// rather than from the item ID itself.
				if (msg.item_data.itemType == 3)
				{
					EquipEnhanceTemplate eet = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(msg.item_data.itemId);
					ItemID = eet.equipClassID;
				}
				m_CompoundingItem.m_ItemInfo = GameConf.Instance.GetItemInfoTemplateByID(ItemID);
				m_CompoundingItem.m_compoundTimes = 0;
				//NOTE:. 如果是物品，那么就会出现当前已经合成一个后可以再次合成0个的情况！
				m_CompoundingItem.m_iItemCount = 1;
				m_CompoundingItem.m_RecipeInfo = m_RecieDic[msg.recipe_id];
				m_CompoundingItemData = msg.item_data;
			}
			else
			{
				HLog.LogWarning("Got new Compounding CD Item when another one lasting!");
			}
		}
		else
		{
			HLog.LogWarning("Got new Compounding CD == 0!");
			// Same precondition as above: the recipe must be in m_RecieDic.
			RecipeInfoTemplate recipe_info = m_RecieDic[msg.recipe_id];
			//已有物品直接更新新额度
			{
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				//修改已有配方
				for (int i = 0; i < lstCompoundItem.Count; i++)
				{
					if (lstCompoundItem[i].m_RecipeInfo.m_ID == msg.recipe_id)
					{
						lstCompoundItem[i].m_compoundTimes = msg.compound_count;
						if (lstCompoundItem[i].m_ItemInfo == null)
						{
							lstCompoundItem[i].m_ItemInfo = GameConf.Instance.GetItemInfoTemplateByID(msg.item_data.itemId);
						}
						lstCompoundItem[i].m_iItemCount = msg.item_data.itemCount;
						break;
					}
				}

				// OnGotItem is rerun only when the item is new to m_ItemDic or had a count of 0,
				// which is when a recipe unlock may be due. Passing true makes it skip the
				// inventory sync and run only the recipe scan.
				bool CompoundItemDataUpdated = false;
				if (m_ItemDic.ContainsKey(msg.item_data.itemId))//只包括配方相关的ITEM
				{
					if (m_ItemDic[msg.item_data.itemId].itemCount == 0)
					{//是否是过期移除的情况
						CompoundItemDataUpdated = true;
					}
					m_ItemDic[msg.item_data.itemId] = msg.item_data;
				}
				else
				{//应该是很不会有这种情况
					CompoundItemDataUpdated = true;
					m_ItemDic.Add(msg.item_data.itemId, msg.item_data);
				}

				if (CompoundItemDataUpdated)
				{
					OnGotItem(new int[]{msg.item_data.itemId}, true);
				}
			}
		}

		HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted Process material count: " + msg.arr_material_info.Length);
		//更新服务器返回的以消耗材料数量
		for (int i = 0; i < msg.arr_material_info.Length; i++)
		{
			HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted Process material id: " + msg.arr_material_info[i].item_id + " count:"+ msg.arr_material_info[i].item_count + " pos:" + msg.arr_material_info[i].item_postion);
			if (m_ItemID2RecipeDic.ContainsKey(msg.arr_material_info[i].item_id))
			{
				RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[msg.arr_material_info[i].item_id];
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				for (int j = 0; j < lstCompoundItem.Count; j++)
				{
					if (lstCompoundItem[j].m_ItemInfo.m_ID == msg.arr_material_info[i].item_id)
					{
						HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted m_CompoundItemDic use item id: " + lstCompoundItem[j].m_ItemInfo.m_ID + " count from:"+lstCompoundItem[j].m_iItemCount + " to:" + msg.arr_material_info[i].item_count);
						lstCompoundItem[j].m_iItemCount = msg.arr_material_info[i].item_count;
						break;
					}
				}
			}
			else
			{
				HLog.LogWarning("Cannot find RecipeInfoTemplate in m_ItemID2RecipeDic by item id:"+ msg.arr_material_info[i].item_id);
			}
			
			if (m_ItemDic.ContainsKey(msg.arr_material_info[i].item_id))
			{
				if (msg.arr_material_info[i].item_count > 0)
				{
					//SetProperty
					ItemData itemData = m_ItemDic[msg.arr_material_info[i].item_id];
					itemData.itemCount = msg.arr_material_info[i].item_count;
					itemData.itemPos = msg.arr_material_info[i].item_postion;
					m_ItemDic[msg.arr_material_info[i].item_id] = itemData;
				}
				else
				{
					m_ItemDic.Remove(msg.arr_material_info[i].item_id);
				}
			}
			else
			{
				HLog.LogWarning("Cannot find material ItemData in m_ItemDic by item id:" + msg.arr_material_info[i].item_id);
			}
		}
		
		//刷新道具列表小红点
		for (int i = 0; i < msg.arr_daoju_info.Length; i++)
		{
			if (m_ItemID2RecipeDic.ContainsKey(msg.arr_daoju_info[i].item_id))
			{
				RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[msg.arr_daoju_info[i].item_id];
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				for (int j = 0; j < lstCompoundItem.Count; j++)
				{
					if (lstCompoundItem[j].m_ItemInfo.m_ID == msg.arr_daoju_info[i].item_id)
					{
						lstCompoundItem[j].m_iItemCount = msg.arr_daoju_info[i].item_count;
						break;
					}
				}
			}
			else
			{
				HLog.LogWarning("Cannot find Daoju RecipeInfoTemplate in m_ItemID2RecipeDic by item id:"+ msg.arr_daoju_info[i].item_id);
			}
			
			if (m_ItemDic.ContainsKey(msg.arr_daoju_info[i].item_id))
			{
				if (msg.arr_daoju_info[i].item_count > 0)
				{
					//SetProperty
					ItemData itemData = m_ItemDic[msg.arr_daoju_info[i].item_id];
					itemData.itemCount = msg.arr_daoju_info[i].item_count;
					itemData.itemPos = msg.arr_daoju_info[i].item_postion;
					m_ItemDic[msg.arr_daoju_info[i].item_id] = itemData;
				}
				else
				{
					m_ItemDic.Remove(msg.arr_daoju_info[i].item_id);
				}
			}
			else
			{
				HLog.LogWarning("Cannot find ItemData in m_ItemDic by item id:"+ msg.arr_daoju_info[i].item_id);
			}
		}
	}
	
	/// <summary>
	/// Batch form of OnCompoundStarted that walks msg.item_list. There is no branch for products
	/// without a cooldown, so their counts are not written back here. The compounding slot also
	/// takes the item's own itemCount instead of a fixed 1.
	/// </summary>
	public void OnStartedMultyCompound(pNetMsgStartMultyCompoundRespone msg)
	{
		if (msg.result != 0 && msg.result != 2 && msg.result != 3)
		{
			return;
		}
		for(int index = 0; index < msg.item_list.Count; index++)
		{
			var item_data = msg.item_list[index];
			if (item_data.cd_time > 0 || item_data.itemType == 3)
			{//有冷却时间的道具，或者装备
				//修改已有配方
				if (item_data.itemExpireTime > 0)	//是否有保质期选择判定
				{
					// Precondition: msg.recipe_id must be unlocked locally, or the indexer throws.
					RecipeInfoTemplate recipe_info = m_RecieDic[msg.recipe_id];
					List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
					for (int i = 0; i < lstCompoundItem.Count; i++)
					{
						if (lstCompoundItem[i].m_RecipeInfo.m_ID == msg.recipe_id)
						{
							lstCompoundItem[i].m_compoundTimes = msg.compound_count;
							break;
						}
					}				
				}
				
				//多个道具时 只取第一个
				if (m_CompoundingItem == null)
				{
					m_CompoundingItem = new CompoundItem();
					m_CompoundingItem.m_cdTime = item_data.cd_time;
					int ItemID = item_data.itemId;
					// Equipment (itemType 3) is resolved through the equip-enhance table's class
					// ID, as in the single-compound handler.
					if (item_data.itemType == 3)
					{
						EquipEnhanceTemplate eet = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(item_data.itemId);
						ItemID = eet.equipClassID;
					}
					m_CompoundingItem.m_ItemInfo = GameConf.Instance.GetItemInfoTemplateByID(ItemID);
					m_CompoundingItem.m_compoundTimes = 0;
					//NOTE:. 如果是物品，那么就会出现当前已经合成一个后可以再次合成0个的情况！
					m_CompoundingItem.m_iItemCount = item_data.itemCount;
					m_CompoundingItem.m_RecipeInfo = m_RecieDic[msg.recipe_id];
					m_CompoundingItemData = item_data;
				}
				else
				{
					HLog.LogWarning("Got new Compounding CD Item when another one lasting!");
				}
			}
		}
		
		//更新服务器返回的以消耗材料数量
		for (int i = 0; i < msg.arr_material_info.Length; i++)
		{
			HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted Process material id: " + msg.arr_material_info[i].item_id + " count:"+ msg.arr_material_info[i].item_count + " pos:" + msg.arr_material_info[i].item_postion);
			if (m_ItemID2RecipeDic.ContainsKey(msg.arr_material_info[i].item_id))
			{
				RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[msg.arr_material_info[i].item_id];
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				for (int j = 0; j < lstCompoundItem.Count; j++)
				{
					if (lstCompoundItem[j].m_ItemInfo.m_ID == msg.arr_material_info[i].item_id)
					{
						HLog.Log("<><><><><><><>[Morgan][Coumpound] OnCompoundStarted m_CompoundItemDic use item id: " + lstCompoundItem[j].m_ItemInfo.m_ID + " count from:"+lstCompoundItem[j].m_iItemCount + " to:" + msg.arr_material_info[i].item_count);
						lstCompoundItem[j].m_iItemCount = msg.arr_material_info[i].item_count;
						break;
					}
				}
			}
			else
			{
				HLog.LogWarning("Cannot find RecipeInfoTemplate in m_ItemID2RecipeDic by item id:"+ msg.arr_material_info[i].item_id);
			}
			
			if (m_ItemDic.ContainsKey(msg.arr_material_info[i].item_id))
			{
				if (msg.arr_material_info[i].item_count > 0)
				{
					//SetProperty
					ItemData itemData = m_ItemDic[msg.arr_material_info[i].item_id];
					itemData.itemCount = msg.arr_material_info[i].item_count;
					itemData.itemPos = msg.arr_material_info[i].item_postion;
					m_ItemDic[msg.arr_material_info[i].item_id] = itemData;
				}
				else
				{
					m_ItemDic.Remove(msg.arr_material_info[i].item_id);
				}
			}
			else
			{
				HLog.LogWarning("Cannot find material ItemData in m_ItemDic by item id:" + msg.arr_material_info[i].item_id);
			}
		}
		
		//刷新道具列表小红点
		for (int i = 0; i < msg.arr_daoju_info.Length; i++)
		{
			if (m_ItemID2RecipeDic.ContainsKey(msg.arr_daoju_info[i].item_id))
			{
				RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[msg.arr_daoju_info[i].item_id];
				List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
				for (int j = 0; j < lstCompoundItem.Count; j++)
				{
					if (lstCompoundItem[j].m_ItemInfo.m_ID == msg.arr_daoju_info[i].item_id)
					{
						lstCompoundItem[j].m_iItemCount = msg.arr_daoju_info[i].item_count;
						break;
					}
				}
			}
			else
			{
				HLog.LogWarning("Cannot find Daoju RecipeInfoTemplate in m_ItemID2RecipeDic by item id:"+ msg.arr_daoju_info[i].item_id);
			}
			
			if (m_ItemDic.ContainsKey(msg.arr_daoju_info[i].item_id))
			{
				if (msg.arr_daoju_info[i].item_count > 0)
				{
					//SetProperty
					ItemData itemData = m_ItemDic[msg.arr_daoju_info[i].item_id];
					itemData.itemCount = msg.arr_daoju_info[i].item_count;
					itemData.itemPos = msg.arr_daoju_info[i].item_postion;
					m_ItemDic[msg.arr_daoju_info[i].item_id] = itemData;
				}
				else
				{
					m_ItemDic.Remove(msg.arr_daoju_info[i].item_id);
				}
			}
			else
			{
				HLog.LogWarning("Cannot find ItemData in m_ItemDic by item id:"+ msg.arr_daoju_info[i].item_id);
			}
		}
	}
	
	/// <summary>
	/// Finds the first totem template for the soldier, drops its item from m_ItemDic and zeroes the
	/// matching entry. The method returns after that first matching template whatever the outcome,
	/// and logs only when no template matches.
	/// </summary>
	public void OnRemoveTotemItem(int iSoldierId, int iTotemPos)
	{
		for (int i = 0; i < GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates.Length; ++i)
		{
			if (GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i].m_SoldierID == iSoldierId)
			{
				TotemInfoTemplate info = GameConf.Instance.m_ConfTotemInfoTemplate.m_TotemInfoTemplates[i];
				int targetID = info.m_ItemID;
				if (m_ItemDic.ContainsKey(targetID))
				{
					// The cache entry is removed before the recipe check, so it is gone even when
					// no recipe targets the item.
					m_ItemDic.Remove(targetID);
					if (m_ItemID2RecipeDic.ContainsKey(targetID))
					{
						RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[targetID];
						List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
						for (int j = 0; j < lstCompoundItem.Count; j++)
						{
							if (lstCompoundItem[j].m_ItemInfo != null && lstCompoundItem[j].m_ItemInfo.m_ID == targetID)
							{
								lstCompoundItem[j].m_iItemCount = 0;
								return;
							}
						}
					}
					else
					{
						HLog.LogWarning("OnRemoveTotemItem() Cannot find itemID in m_ItemID2RecipeDic id:" + targetID);
					}
				}
				else
				{
					HLog.LogWarning("OnRemoveTotemItem() Cannot find itemID in m_ItemDic id:" + targetID);
				}
				return;
			}
		}
		HLog.LogWarning("OnRemoveTotemItem() Cannot find GetTotemInfoTemplateByID:" + iSoldierId);
	}

	/// <summary>
	/// Handles a cooldown-refresh response, and only when the result is 0. When the server deleted
	/// the cooling item, it records the outcome and empties the slot. The item data is then passed
	/// to UpdateItemInfo in every processed case.
	/// </summary>
	public void OnRefreshCompoundCD(pNetMsgUpdateCompoundCDRespone msg)
	{
		if (msg.result != 0)
		{
			return;
		}
		
		//更改冷却中道具，既有已结束冷却的！
		if (msg.delete_pos > 0)
		{
			if (m_CompoundingItem != null && m_CompoundingItem.m_ItemInfo.m_ID == msg.delete_item_id)
			{
				ItemData data = m_CompoundingItemData;
				// Checks that the cached data still describes the cooling item. Example:
				// itemExpireTime 0 gives a cached result of false, and any nonzero value gives
				// true.
				if (data.cd_time > 0 && data.itemId == m_CompoundingItem.m_ItemInfo.m_ID)
				{
					m_CachedCompoundingResult = data.itemExpireTime != 0;
				}
				else
				{
					HLog.LogWarning("Cannot update compound result!!! data.cd_time:"+ data.cd_time + " data.itemId:" + data.itemId
					                + " m_CompoundingItem.m_ItemInfo.m_ID:"+m_CompoundingItem.m_ItemInfo.m_ID);
				}
				//真正完成了CD过程！
				m_CompoundingItem = null;
			}
			else
			{
				HLog.LogWarning("Cannot delete item OnRefreshCompoundCD msg.delete_pos:" + msg.delete_pos + " msg.delete_item_id:"+msg.delete_item_id+" m_CompoundingItem:"+m_CompoundingItem);
				if (m_CompoundingItem != null)
				{
					HLog.LogWarning("m_CompoundingItem.m_ItemInfo.m_ID:"+m_CompoundingItem.m_ItemInfo.m_ID);
				}
			}
		}
		
		// Runs whether or not anything was deleted above.
		UpdateItemInfo(msg.item_data);
	}
	
	/// <summary>
	/// Acts only when itemPos &gt; 0. Precondition: the item must be in m_ItemID2RecipeDic, or the
	/// indexer throws. It updates the entry matched by recipe ID, replaces the cached data, and
	/// reruns OnGotItem with isFromCompound true when the item was new or had a count of 0.
	/// </summary>
	public void UpdateItemInfo(ItemData item_data)
	{
		int itemID = item_data.itemId;
		if (item_data.itemPos > 0)
		{
			RecipeInfoTemplate recipe_info = m_ItemID2RecipeDic[itemID];
			List<CompoundItem> lstCompoundItem = m_CompoundItemDic[recipe_info.m_TargetType][recipe_info.m_TargetType2];
			
			//刷新合成基本信息
			for (int i = 0; i < lstCompoundItem.Count; i++)
			{
				// The match is by recipe ID rather than item template, so an entry whose template
				// is still null is found and gets its template filled in here.
				if (lstCompoundItem[i].m_RecipeInfo.m_ID == recipe_info.m_ID)
				{
					if (lstCompoundItem[i].m_ItemInfo == null)
					{
						lstCompoundItem[i].m_ItemInfo = GameConf.Instance.GetItemInfoTemplateByID(itemID);
					}
					lstCompoundItem[i].m_iItemCount = item_data.itemCount;
					break;
				}
			}

			bool CompoundItemDataUpdated = false;
			if (m_ItemDic.ContainsKey(itemID))
			{//是否是过期移除的情况
				if (m_ItemDic[itemID].itemCount == 0)
				{
					CompoundItemDataUpdated = true;
				}
				m_ItemDic[itemID] = item_data;
			}
			else
			{//应该是很不会有这种情况
				CompoundItemDataUpdated = true;
				m_ItemDic.Add(itemID, item_data);
			}
			
			if (CompoundItemDataUpdated)
			{
				OnGotItem(new int[]{itemID}, true);
			}
		}
	}
}
