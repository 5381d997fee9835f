/*
 * Opens the detail view for the soldier whose user ID the parent card's ContentContainer holds,
 * hiding the enclosing BarrackPage first.
 */
using UnityEngine;

class SoldierHeadClick : EventMonoBehavior
{
	private void OnClick()
	{
		int userSoldierID = transform.parent.GetComponent<ContentContainer>().id;

		if (userSoldierID > 0)
		{
			BarrackPage page = NGUITools.FindInParents<BarrackPage>(gameObject);
			page.gameObject.SetActive(false);
			HLog.Log("SoldierHeadClick ------- userSoldierID: " + (userSoldierID));
			
			SoldierAttribute attr = null;
			
			attr = DataSaver.GetSoldierAttribute(userSoldierID);
			
			if (attr != null) {
				RootScript.Instance.ShowSoldierDetailInfo(attr.user_soldier_id, TAG_TYPE.DETAIL);
				// Viewing clears a new soldier's flag and lowers NewSoldierCount once, since later
				// clicks see is_New as false.
				if (attr.is_New) {
					attr.is_New = false;
					GameController.Instance.NewSoldierCount--;
				}
				
			} else 
			{
				RootScript.Instance.ShowSoldierDetailInfo(userSoldierID, TAG_TYPE.DETAIL);
			}
		}
		else
		{
			HLog.LogError("SoldierHeadClick ------- SoldierID: " + userSoldierID);	
		}
	}
}
