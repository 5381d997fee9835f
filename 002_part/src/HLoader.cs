/*
 * Keeps a named, priority-ordered queue of LoadingItems and starts at most m_inumConnections of
 * them at a time. Every instance registers itself by name in the static _allLoaders map. Items
 * enter through add, which sorts the queue and calls _loadNext unless the loader is paused.
 * _loadNext takes the first eligible item from _getNextItemToLoad, puts it in m_connections and
 * calls its load. Finished or failed items come back through _onItemComplete or _onItemError,
 * which free the slot, notify group listeners and pull the next item. The loader begins paused, so
 * start must be called before queued items load.
 */
#define ASSETBUNDLE  
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLoader {

    /// <summary>
    /// Upper bound on m_connections.Count, checked by _canOpenConnectioForItem; the constructor and
    /// start replace zero or negative values with 5.
    /// </summary>
    public int m_inumConnections; //how many files we can load at the same time
    public int m_ilogLevel;
    public int m_iID;
    /// <summary>
    /// Created lazily by _getConnections or _loadNext. Holds items whose load was started and which
    /// were not yet removed by completion, error, pause or remove.
    /// </summary>
    public List<LoadingItem> m_connections; //file in progress
    public string m_name = string.Empty; //HLoader name
    public int m_itemLoadedCount; //item loaded count
    /// <summary>
    /// Each unit is taken out of this list right after its complete or error event fires.
    /// </summary>
    public List<HLoaderListenerUnit> m_GroupDownloadListeners = new List<HLoaderListenerUnit>(); //listeners waiting for groups of items
    /// <summary>
    /// Incremented before each new item is created, so the first added item gets 1.
    /// </summary>
    public int m_additionIndex; //Added
    private bool m_isFinished; //true if we are done with all enqueued items

    private bool m_isRunning; //true if we are currently loading items
    /// <summary>
    /// Starts true, so add only queues items until start clears it.
    /// </summary>
    private bool m_isPaused = true; //true if are paused

    /// <summary>
    /// Kept in order by sortItemsByPriority; the order can lag one frame when several sorts are
    /// requested in the same frame.
    /// </summary>
    public List<LoadingItem> m_items = new List<LoadingItem>(); //items that were added to HLoader

	public float m_fLoadedRatio; //the ratio of downloaded items to the total number of items
    public int m_iItemsTotal; //total items added
    public int m_iItemsLoaded; //total items loaded
    public int m_iTotalWeight; //total files weight
    public int m_iBytesTotal; //bytes that have to be loaded in total
    public int m_iBytesTotalCurrent; //bytes that have to be loaded
    public int m_iBytesLoaded;

    public float m_fPercentLoaded; //percent loaded (0-100)
    public float m_fWeightPercent; //percent calculated considering item weights
    /// <summary>
    /// Time.time of the last real sort. A second sort request in the same frame only sets
    /// m_isNeedSort, and LoaderController.Update checks that flag to sort in a later frame.
    /// </summary>
    public float m_fLatestSortTime;
    public bool m_isNeedSort; //need to sort
    /// <summary>
    /// LoaderController.Update walks these values every frame, and Destroy empties the map.
    /// </summary>
    public static Dictionary<string, HLoader> _allLoaders = new Dictionary<string, HLoader>();
    public static int m_instancesCreated = 0; //We keep track of the instances created in case we have several HLoader's and do not specify an id
    public static int MAX_RETRY_TIMES = 3;
    private ResDownloadMgrImp m_resMgr;


    /// <summary>
    /// A duplicate name (checked first) or an empty name is logged and the constructor returns
    /// early. The loader then stays unregistered with m_name empty, so add refuses every item.
    /// </summary>
    public HLoader(string name, int iConnectNum, int iLogLevel) {
        if (_allLoaders.ContainsKey(name)) {
            HLog.LogError("[HLoader]: The loader named as [" + name + "] already exist!");
            return;
        }
        if (name.Length == 0) {
            HLog.LogError ("[HLoader]: The loader must have a name!");
            return;
        }

        m_inumConnections = iConnectNum > 0 ? iConnectNum : 5;
        m_name = name;
        _allLoaders.Add (name, this);

        // Post-increment, so the first loader gets id 0.
        m_iID = m_instancesCreated ++;

        m_ilogLevel = iLogLevel;
        m_itemLoadedCount = 0;
        m_isFinished = false;
     }

    /// <summary>
    /// Incremented in _onItemComplete by the item's m_iWeight, so it sums weights, not bytes.
    /// </summary>
    public int BytesFinishLoaded {
        get;
        set;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public static HLoader getLoader(string name) {
       return (HLoader)_allLoaders[name];
    }

    public static bool _hasItemInLoader(string itemKey, HLoader atLoader) {
	    LoadingItem item = atLoader.get(itemKey);
	    if(item != null) {
		    return true;
        }
        return false;
    }

    public void SetResMgr(ResDownloadMgrImp mgr) {
        m_resMgr = mgr;
    }

    /**
     * Frees up memory and removes all loaders, but abandons current loads
     */
    public void Destroy() {		
		// Shuts down the shared LoaderController for all loaders. Once it is disposed, the same
		// call from the other loaders' Destroy does nothing.
		LoaderController.Destroy ();

        foreach(LoadingItem item in m_items) {
            if(item != null) {
                this.pause(item, false); //We want to stop all the current loads
                item.Destroy();						
            }
            else {
                HLog.LogWarning("HLoader Destory, item is null");
            }
        }

		m_isRunning = false;
		m_isPaused = true;
		m_items.Clear ();
		// After this the loader cannot be reused, because methods that iterate m_items throw
		// NullReferenceException.
		m_items = null;								
			
        // The values are copied before the registry is cleared. Because the registry is already
        // empty when the other loaders run Destroy, they find no further loaders and the recursion
        // stops after one level.
        List<HLoader> loaders = new List<HLoader>(_allLoaders.Values);
        _allLoaders.Clear();

        foreach (HLoader loader in loaders) {
            if(!loader.Equals(this)){
                loader.Destroy();
            }
        }
    }

    /**
     * Adds a new item to the queue; returns the already added item if the id is known
     */
    public LoadingItem add(string url, string id, int version, int iPriority, int weight, bool isAutoLoadInMemery, bool isPausewhenStart) {
        if (m_name.Length == 0) {
            HLog.LogInfo("[HLoader] Cannot use an instance that has been cleared from memory (.clear())", eLogInfo.eLogInfo_error);
            return null;
        }
        if (url == null || url.Length == 0) {
            HLog.LogInfo("[HLoader] Cannot add an item with a null url", eLogInfo.eLogInfo_error);
            return null;
        }

        // A known id returns the existing item unchanged, ignoring the new url, version and
        // options. get returns null for a null id, so a null id always creates a new item.
        LoadingItem item = get(id);
        if (item != null) {
            HLog.LogInfo("Add received an already added id: " + id + ", not adding a new item", eLogInfo.eLogInfo_normal);
            return item;
        }

        m_additionIndex++;
        item = new LoadingItem(this, url, id, version);
        item.ParseOptions(iPriority, weight, isAutoLoadInMemery, isPausewhenStart);
        item.m_additionIndex = m_additionIndex;

        m_items.Add(item);
        m_iItemsTotal++;
        m_iTotalWeight += item.m_iWeight;
        // Every add re-sorts. Several adds in one frame sort once, and the rest is deferred
        // through m_isNeedSort.
        this.sortItemsByPriority();

        // Adding reopens a finished loader, so _onAllLoaded can fire again later.
        m_isFinished = false;
        if (!m_isPaused) {
            this._loadNext(null);
        }
        return item;
    }

    /// <summary>
    /// Frees the failed item's slot, sends an error event to every group waiting on it, drops those
    /// groups and fills the slot with the next item.
    /// </summary>
    public void _onItemError(LoadingItem item) {
        if (m_resMgr != null) {
            m_resMgr.OnLoadError();
        }

        this._removeFromConnections(item);
        HLog.LogInfo(" I am giving up on " + item.m_url, eLogInfo.eLogInfo_error);

        // The index advances only when nothing is removed, so RemoveAt does not skip the following
        // unit.
        int i = 0;
        while (i < m_GroupDownloadListeners.Count) {
            HLoaderListenerUnit unit = m_GroupDownloadListeners[i];
            if (unit.m_CheckList.Contains(item.m_id)) {
                unit.m_Listeners(eHloaderEvent.eHLE_GroupDownloadError, new object[]{unit});
                m_GroupDownloadListeners.RemoveAt(i);
            }
            else {
                ++i;
            }
        }

        this._loadNext(null);
    }

    public void _onItemComplete(LoadingItem item) {
        m_itemLoadedCount++;
        BytesFinishLoaded += item.m_iWeight;
        this._removeFromConnections(item);

        int i = 0;
        while (i < m_GroupDownloadListeners.Count) {
            HLoaderListenerUnit unit = m_GroupDownloadListeners[i];
            // If the item's id is listed, its weight moves into the unit's completed weight and
            // the id leaves the check list.
            UpdateHLoaderListenerUnit(ref unit, item);
            if (unit.Complete) {
                unit.m_Listeners(eHloaderEvent.eHLE_GroupDownloadComplete, new object[]{unit});
                m_GroupDownloadListeners.RemoveAt(i);
            }
            else {
                unit.m_Listeners(eHloaderEvent.eHLE_GroupDownLoadStep, new object[]{unit});
                ++i;
            }
        }

        this._loadNext(null);
        if (this._isAllDoneP()) {
            this._onAllLoaded();
        }
        // Paused items count as done here. A loader whose only remaining items are paused
        // therefore reports not running, while _onAllLoaded still waits for them.
        m_isRunning = !this._isAllDoneWithoutP();
    }

    /**
     * Starts loading the queued items with the given number of connections
     */
    public virtual void start(int withConnections) {
        HLog.Log("Start Loader!");
        m_inumConnections = withConnections > 0 ? withConnections : 5;

        // A second call only resumes; the existing connections list and its in-progress items are
        // kept.
        if (m_connections != null) {
            m_isRunning = true;
            m_isPaused = false;
            this._loadNext(null);
            return;
        }

        m_connections = new List<LoadingItem>();
        this._loadNext(null);
        m_isRunning = true;
        m_isPaused = false;
    }

    /// <summary>
    /// Returns true when a candidate existed, even if nothing started because no slot was free.
    /// After starting one item it recurses while another candidate exists. Each level adds one
    /// entry to m_connections, so the depth is bounded by free slots: with a limit of 5 and 2
    /// running, at most 3 more start.
    /// </summary>
    private bool _loadNext(LoadingItem toLoad) {
        if (m_connections == null) {
            m_connections = new List<LoadingItem>();
        }

        bool next = false;
        if (toLoad == null) {
            toLoad = this._getNextItemToLoad();
        }

        if (toLoad != null) {
            next = true;
            m_isRunning = true;
            // An item passed in by the caller is checked here for a free slot and pause state;
            // items from _getNextItemToLoad already passed both checks.
            if (this._canOpenConnectioForItem(toLoad) && !toLoad.m_isPause) {
                List<LoadingItem> connections = this._getConnections();
                connections.Add(toLoad);
                toLoad.load();
                HLog.LogInfo("Will load item:" + toLoad.m_id, eLogInfo.eLogInfo_normal);

                if (this._getNextItemToLoad() != null) {
                    this._loadNext(null);
                }
            }
        }
        return next;
    }

    /// <summary>
    /// First drops connections whose items are in error state, which may free slots. It then
    /// returns the first item, in m_items order, that is not loading, not paused and not in error.
    /// The slot check ignores the item, so once all slots are taken it returns null for every item.
    /// </summary>
    public LoadingItem _getNextItemToLoad() {
        List<LoadingItem> connections = this._getConnections();
        // Errored items are collected first because removing from connections while enumerating it
        // would throw.
        List<LoadingItem> errorItems = new List<LoadingItem>();
        foreach (LoadingItem item in connections) {
            if (item.m_state == eLoadingState.error) {
                errorItems.Add(item);
            }
        }

        foreach (LoadingItem item in errorItems) {
            this._removeFromConnections(item);
        }

        foreach (LoadingItem item in m_items) {
            if (!item.m_isLoading && !item.m_isPause && item.m_state != eLoadingState.error && this._canOpenConnectioForItem(item)) {
                return item;
            }
        }

        HLog.LogInfo("_getNextItemToLoad: cannot find one!!!", eLogInfo.eLogInfo_debug);
        return null;
    }

    /// <summary>
    /// Returns false when the item is not in progress; pause passes this result on as its own.
    /// </summary>
    public bool _removeFromConnections(LoadingItem item) {
        if (m_connections == null || this._getConnections().Count == 0) {
            return false;
        }

        List<LoadingItem> connections = this._getConnections();
        int index = connections.IndexOf(item);
        if (index > -1) {
            connections.RemoveAt(index);
            HLog.LogInfo("_removeFromConnections now : " + item.m_id + " --" + connections.Count, eLogInfo.eLogInfo_normal);
            return true;
        }

        HLog.LogInfo("_removeFromConnections cannot find : " + item.m_id, eLogInfo.eLogInfo_normal);
        return false;
    }

    public int _getNumConnections() {
        int count = m_connections.Count;
        return count;
    }

    public List<LoadingItem> _getConnections() {
        if (m_connections == null) {
            m_connections = new List<LoadingItem>();
        }
        return m_connections;
    }

    /// <summary>
    /// The item argument is not consulted; the answer depends only on the connection count against
    /// m_inumConnections.
    /// </summary>
    public bool _canOpenConnectioForItem(LoadingItem item) {
        if (this._getNumConnections() >= m_inumConnections) {
            HLog.LogInfo("_canOpenConnectioForItem: cannot open connections!!!", eLogInfo.eLogInfo_debug);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Linear search with ordinal string equality; the first match in current m_items order wins.
    /// </summary>
    public LoadingItem get(string key) {
        if (key == null) {
            return null;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// If the item is already downloaded, the listener runs immediately inside this call; otherwise
    /// it is stored on the item. The return value says whether the id is known, not whether the
    /// listener has run.
    /// </summary>
    public bool addItemListener(string key, OnAssetBundleDownloadDelegate listener) {
        if (key == null) {
            return false;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                if (item.m_isDownLoaded) {
                    listener(item);
                }
                else {
                    item.addListener(listener);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as the download overload, except that obj is passed on to the listener.
    /// </summary>
    public bool addItemListener(string key, OnAssetBundleLoadDelegate listener, UnityEngine.Object obj) {
        if (key == null) {
            return false;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                if (item.m_isDownLoaded) {
                    listener(item, obj);
                }
                else {
                    item.addListener(listener, obj);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true whenever the id is known, whether or not this listener was registered on the
    /// item.
    /// </summary>
    public bool removeItemListener(string key, OnAssetBundleLoadDelegate listener) {
        if (key == null) {
            return false;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                item.removeListener(listener);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For an item still pending, it also adds addPriority to the item's priority, re-sorts m_items
    /// and clears its pause so it can be picked.
    /// </summary>
    public bool addItemListener(string key, OnAssetBundleDownloadDelegate listener, int addPriority) {
        if (key == null) {
            return false;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                if (item.m_isDownLoaded) {
                    listener(item);
                }
                else {
                    this.changeItemPriority(item, item.m_iPriority + addPriority);
                    this.resume(item);
                    item.addListener(listener);
                }
                return true;
            }
        }
        return false;
    }

    public bool removeItemListener(string key, OnAssetBundleDownloadDelegate listener) {
        if (key == null) {
            return false;
        }

        foreach (LoadingItem item in m_items) {
            if (item.m_id == key) {
                item.removeListener(listener);
                return true;
            }
        }
        return false;
    }

    /**
     * Removes an item from the loader and frees it
     */
    public bool remove(string key) {
        // Drops the item from m_items, the counters and connections, destroys it and refreshes
        // progress. The freed slot is not refilled here. Since _isAllDoneP is true for an empty
        // list, removing the last item fires _onAllLoaded.
        LoadingItem item = get(key);
        if (item == null) {
            return false;
        }

        this._removeFromItems(item);
        this._removeFromConnections(item);
        item.Destroy();
        item = null;

        this._onProgress();
        if (this._isAllDoneP()) {
            this._onAllLoaded();
        }
        m_isRunning = !this._isAllDoneWithoutP();
        return true;
    }

    /// <summary>
    /// True only when every item is downloaded, paused ones included, and also true for an empty
    /// list.
    /// </summary>
    public bool _isAllDoneP() {
        foreach (LoadingItem item in m_items) {
            if (!item.m_isDownLoaded) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Like _isAllDoneP, but paused items are treated as done.
    /// </summary>
    public bool _isAllDoneWithoutP() {
        foreach (LoadingItem item in m_items) {
            if (!item.m_isDownLoaded && !item.m_isPause) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The guard lets the body run once per finished state, and only add clears m_isFinished again.
    /// The log line above the guard prints on every call.
    /// </summary>
    public void _onAllLoaded() {
        HLog.Log("Finish All*****************************");
        if (m_isFinished) {
            return;
        }

        m_isRunning = false;
        this._getConnections().Clear();
        m_isFinished = true;
        HLog.LogInfo("Finished all", eLogInfo.eLogInfo_normal);
    }


	public bool IsFinished {
		get{
			return m_isFinished;
		}
	}

	public float DownloadProgress{
		get{
			return m_fPercentLoaded;
		}
	}


	/**
	 * When an LoadingItem has been removed we subtract up its weight
	 */
	public bool _removeFromItems(LoadingItem item) {

		// Counters change only when the item was actually present, so a second removal cannot
		// subtract its weight twice.
		if(m_items.Remove(item) == false) { //false if not exists or cannot remove
			return false;
		}
		
		if(item.m_isDownLoaded){
			m_iItemsLoaded --;
		}
			
		m_iItemsTotal --;
		m_iTotalWeight -= item.m_iWeight;			
		
		HLog.LogInfo("Removing " + item.m_id,eLogInfo.eLogInfo_normal); 
		return true;
	}


	/**
	 * Calculates the progress of a Loader instance (groups all items added to
	 * the instance during its lifetype.
	 */
	public void _onProgress() {
		
		// Recomputes loader-wide progress over all items and copies it into the public fields.
		LoaderInfo info = this.getProgressForItems (m_items);
		m_iBytesLoaded = info.bytesLoaded;
		m_iBytesTotal = info.bytesTotal;
		m_fPercentLoaded = info.percentLoaded;	
		m_fWeightPercent = info.weightPercent;	
		m_iBytesTotalCurrent = info.bytesTotalCurrent;
		m_fLoadedRatio = info.ratioLoaded;
	}


	/**
	 * Calculates the progress for an array of resources. Used by _onProgress, but you can use it
	 * to check progress on particular items in the queue.
	 */
	public LoaderInfo getProgressForItems(List<LoadingItem> keys) {		
		// Sums byte counts and weighted fractions over the given items, skipping null entries. An
		// item in error adds no bytes, but its weight stays in the denominator. Example: weights
		// 10 and 30, the first at 500/1000 bytes and the second at 2000/2000, give (5 + 30) / 40 =
		// 0.875.
		float tpercent;	

		// Resets the loader's byte fields even when called for a subset of items; _onProgress
		// overwrites them afterwards.
		m_iBytesLoaded = m_iBytesTotal = m_iBytesTotalCurrent = 0;
		int oconn = 0;


		int tbytesl = 0; //bytes loaded
		int tbytest = 0; //total bytes

		int iTotalWeightTemp = 0;
		float fBytesLoadedTemp = 0;
		int itemTotalCount = 0;

		int iLoaded = 0;
		int iBytesTotal = 0;

        LoadingItem item;

		foreach(LoadingItem item0 in keys) {
			item = item0;
			if(item == null) {
				continue;
		    }
			itemTotalCount ++;
			iTotalWeightTemp +=item.m_iWeight;
			
			
			if(item.m_state != eLoadingState.error) {
				tbytesl += (item.bytesLoaded);
                tbytest += (item.bytesTotal);
                
				// The item contributes its loaded fraction of its weight, for example
				// 500/1000*10 = 5. An item whose total is still zero contributes nothing.
				if(item.bytesTotal != 0) {
					fBytesLoadedTemp += (float)item.bytesLoaded/item.bytesTotal * item.m_iWeight;
				}
				// Counts items whose state is ordered after ok in eLoadingState.
				if(item.m_state > eLoadingState.ok) {
					iLoaded ++;
				}						
				oconn ++;
			}							
		}

		// If any item is in error, the total is reported as int.MaxValue.
		if(oconn != itemTotalCount) {
			iBytesTotal = int.MaxValue;
		}
		else {
			iBytesTotal = tbytest;
		}
			
		tpercent = fBytesLoadedTemp/iTotalWeightTemp;
		// With zero total weight, the float division above yields NaN or infinity, so the
		// percentage is replaced by 0.
		if(iTotalWeightTemp == 0) {
			tpercent = 0;
		}	

		LoaderInfo info = new LoaderInfo(tbytesl, iBytesTotal, iBytesTotal, iLoaded, itemTotalCount, tpercent);      
		return info;
	}


	/**
	 * Sorts the items array according to item priority. Sorting happens at most once
	 * per frame; further requests in the same frame are marked and done later.
	 */
	public void sortItemsByPriority() {
		// Time.time is constant within a frame, so only the first request per frame sorts.
		// m_fLatestSortTime starts at 0, so a request made while Time.time is still 0 is deferred.
		if(m_fLatestSortTime != Time.time)
		{
			m_fLatestSortTime = Time.time;
			LoadingItemComparer comparer = new LoadingItemComparer();			
			m_items.Sort(comparer);
            if(m_isNeedSort)
            {
                m_isNeedSort = false;
            }
		}
		else
		{
			m_isNeedSort = true;
		}
	}


	/// <summary>
	/// An unknown key returns false and changes nothing.
	/// </summary>
	public bool changeItemPriority(String key, int newPriority) {	
		LoadingItem item = get(key); //returns null if item not in items
		
		if(item == null) {
			return false;
		}
		
		item.m_iPriority = newPriority;
		this.sortItemsByPriority(); 
		return true;
	}


    public bool changeItemPriority(LoadingItem item, int newPriority)
	{
        if (item == null)
		{
            return false;
        }

        item.m_iPriority = newPriority;
        this.sortItemsByPriority();
        return true;
    }

    /// <summary>
    /// m_items keeps its old order until the next sort, so _getNextItemToLoad still picks by the
    /// previous priorities.
    /// </summary>
    public bool changeItemPriorityWithoutSort(LoadingItem item, int newPriority)
    {
        if (item == null)
        {
            return false;
        }

        item.m_iPriority = newPriority;
        return true;
    }

    public bool pause(string key, bool loadsNext) {
        LoadingItem item = get(key);
	    return this.pause(item, loadsNext);
    }


    /**
     * Stops a given item
     * Returns true only if the item was loading and has been stopped.
     */
    public bool pause(LoadingItem item, bool loadsNext) {
        // Only an item in the doing state is stopped and removed from connections. This method
        // never sets m_isPause itself, so calling it on a queued item returns false and leaves it
        // eligible to start.
        if(item == null) {
            return false;
        }

        if(item.m_state == eLoadingState.doing) {
            item.Stop(); //stop loading
            HLog.LogInfo("STOPPED ITEM:" + item.m_id,eLogInfo.eLogInfo_normal); 
            bool b = this._removeFromConnections(item);

            // With loadsNext true, the freed slot is filled immediately.
            if(loadsNext) {
                this._loadNext(null);
            }
            return b;
        }
        return false;
    }

    /**
     * We stop every item remaining in the loader
     */
    public void pauseAll() {
        // Passes loadsNext as false so stopping one item does not start another in its place.
        foreach(LoadingItem item in m_items) {
            this.pause(item, false);
        }

        HLog.LogInfo("Stopping all items",eLogInfo.eLogInfo_normal);
    }
	

    public bool resume(string key) {
        LoadingItem item = get(key);        
        return resume(item);
    }

    /// <summary>
    /// Only clears m_isPause and asks _loadNext for work. The resumed item starts only if it is the
    /// first eligible item and a slot is free.
    /// </summary>
    public bool resume(LoadingItem item) {
        if(item != null && item.m_isPause)
        {
            item.m_isPause = false;
            this._loadNext(null);
            return true;
        }
        return false;
	}


    /**
     * Resumes all paused items of this loader
     */
    public bool resumeAll() {
        HLog.LogInfo("Resuming all items",eLogInfo.eLogInfo_normal);

        bool changed = false;
        foreach(LoadingItem item in m_items) {
            if(item.m_isPause) {
                this.resume(item);
                changed = true;
            }
        }

        // Each resume already calls _loadNext; this final call also runs when no item was paused.
        this._loadNext(null);
        return changed;
    }

	#region Group download
	/// <summary>
	/// If every listed id is already settled (unknown, past ok, or in error), the complete event
	/// fires at once with weights of 100 out of 100 and the unit is not kept. Otherwise the unit's
	/// total weight is the sum over its remaining ids, and it waits in m_GroupDownloadListeners.
	/// </summary>
	public void AddGroupItemsListeners(HLoaderListenerUnit unit)
	{
		if (unit != null) {
			HLog.Log("Init need download item count: " + unit.m_CheckList.Count + " in " + unit.m_name);
			foreach(string id in unit.m_CheckList)
			{
				HLog.LogWarning ("--------------------------------- download item " + id);
			}

			// Prunes unit.m_CheckList in place, so the count logged below can be smaller than the
			// first one.
			if (IsAllItemsInListComplete (ref unit)) {
					unit.m_iTotalWeight = 100;
					unit.m_iCurrentWeight = 100;
					unit.m_Listeners(eHloaderEvent.eHLE_GroupDownloadComplete, new object[]{unit});
			} else {
				HLog.Log("Post need download item count: " + unit.m_CheckList.Count + " in " + unit.m_name);
				unit.m_iTotalWeight = GetAllItemWeightInList (unit.m_CheckList);
				unit.m_iCurrentWeight = 0;
				HLog.Log ("---------AddGroupItemsListeners----" + unit.m_name);
				m_GroupDownloadListeners.Add(unit);
			}
		}
	}

	/// <summary>
	/// Matches on name and the same delegate and removes only the first match. The break is
	/// required because the list is modified inside its own foreach.
	/// </summary>
	public void RemoveGroupItemsListeners(HLoaderListenerUnit unit)
	{
		if (unit != null) {
			int i = 0;
			foreach(HLoaderListenerUnit vo in m_GroupDownloadListeners)
			{
				if(vo.m_name == unit.m_name && vo.m_Listeners == unit.m_Listeners)
				{
					m_GroupDownloadListeners.RemoveAt(i);
					break;
				}
				++i;
			}
		}
	}

	/// <summary>
	/// Ids with no item are skipped and contribute 0.
	/// </summary>
	public int GetAllItemWeightInList(List<string> resList)
	{
		if (resList == null) {
			return 0;
		}
		int iFull = 0;
		for (int i = 0; i < resList.Count; i++) {
			LoadingItem item = get(resList[i]);
			if(item == null)
			{
				continue;
			}
			iFull += item.m_iWeight;
		}
		
		return iFull;
	}

	
	/// <summary>
	/// Moves a finished item's weight from the running m_iCurrentWeight into
	/// m_iCurrentCompleteWeight and removes its id, so the item is counted once. Example: weight
	/// 20, m_fPercentLoaded 1, m_fLastPercentLoaded 0.6 and current weight 12 give completed weight
	/// +20 and current weight 12 + 8 - 20 = 0.
	/// </summary>
	public void UpdateHLoaderListenerUnit(ref HLoaderListenerUnit doneUnit,LoadingItem item)
	{
		if (item == null) {
			return;
		}
		int index = doneUnit.m_CheckList.IndexOf(item.m_id);
		if (index < 0) {
			return;
		}

		//Add full weight
		int itemAify = Mathf.FloorToInt(item.m_fPercentLoaded * item.m_iWeight);
		doneUnit.m_iCurrentCompleteWeight += itemAify;
		//minus when done one Asset download
		doneUnit.m_iCurrentWeight  += Mathf.FloorToInt((item.m_fPercentLoaded - item.m_fLastPercentLoaded) * item.m_iWeight);
		//minus double count part
		doneUnit.m_iCurrentWeight -= itemAify;
		
		// The clamp is needed because flooring each partial step can leave the running sum below
		// the item's full weight, making the subtraction negative.
		doneUnit.m_iCurrentWeight = Mathf.Max(doneUnit.m_iCurrentWeight, 0);
		doneUnit.m_CheckList.RemoveAt (index);
	}
	
	/// <summary>
	/// Adds the weight for the progress gained since m_fLastPercentLoaded. LoaderController.Update
	/// calls it every frame for items still downloading.
	/// </summary>
	public void UpdateHLoaderListenerUnitCurrentWeight(ref HLoaderListenerUnit doneUnit,LoadingItem item)
	{
		if (item == null) {
			return;
		}

		doneUnit.m_iCurrentWeight  += Mathf.FloorToInt((item.m_fPercentLoaded - item.m_fLastPercentLoaded) * item.m_iWeight);
	}

	/// <summary>
	/// Removes ids that are unknown, past ok, or in error, and advances the index only for kept
	/// ids. Returns true when none remain, including for an empty list.
	/// </summary>
	public bool IsAllItemsInListComplete(ref HLoaderListenerUnit unit)
	{
		for (int i = 0; i < unit.m_CheckList.Count;) {
			LoadingItem item = get(unit.m_CheckList[i]);
			if(item == null || item.m_state > eLoadingState.ok ||
				item.m_state == eLoadingState.error)
			{
				unit.m_CheckList.RemoveAt(i);
			}
			else{
				++i;
			}
		}
		
		if (unit.m_CheckList.Count == 0) {
			return true;
		}
		
		return false;
	}
	#endregion
}
