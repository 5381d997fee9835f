/*
 * Drives a scrolling list whose rows are filled by a callback set through SetResetItemDataFuc.
 * OnEnable marks the list active, runs BaseOnEnable and then applies ListCount through
 * RefreshData. While the list is disabled, RefreshData ignores new counts, so ListCount must hold
 * the wanted count before the list is enabled. Update forwards every frame to BaseUpdate.
 */
using System;
using UnityEngine;

public delegate void ResetItemData(GameObject go, int index);

public class ListManager : NGUIDynamicScrollBase {

	/////和动态创建的物体绑定的生成每一项的函数
	Boolean bActive = false;

	public ResetItemData resetItemDataFuc = null;

	void Awake() {
		
		if ( null == prefab) {
			prefab = transform.Find("ItemDemo").gameObject;
		}
	}
	
	void OnEnable() {
		bActive = true;
		BaseOnEnable();
		RefreshData(ListCount);
	}
	
	void OnDisable () {
		bActive = false;
	}
	
	public void SetResetItemDataFuc(ResetItemData func) {
		this.resetItemDataFuc = func;
	}
		
	public void RefreshData(int _count) {
		if(bActive) {
			DataListCount = _count;
		}
	}
	
	/////复位listmanager的位置和UIpanel的位置
	public void ResetPostion() {
		if (null != panel) {
			UICustomScrollView scrollView = panel.GetComponent<UICustomScrollView>();
			if (scrollView) {
				scrollView.ResetPosition();
			}
		}
	}
	
	///  Update is called once per frame
	void Update() {
		BaseUpdate();
	}
	
	public int ListCount { set; get; }
	
	protected override void ResetItemData(GameObject go, int index)
	{
		// With no callback set, the row is left untouched here.
		if (this.resetItemDataFuc != null)
		{
			this.resetItemDataFuc(go, index);
		}
	}
}
