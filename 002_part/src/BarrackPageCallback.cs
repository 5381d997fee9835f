/*
 * Handles the server's reply to a gift upgrade request and, on success, refreshes the player's
 * magic data and every screen that shows it. The constructor finds the MagicConfig list under the
 * barrack page's magic page. NotifyActionResult reads a result byte from the action: 0 is success,
 * and 1 to 4 are logged as failures. The action is then passed on to the base callback whatever
 * the result.
 */
using System.Collections.Generic;
using UnityEngine;
using PNet;

class BarrackPageCallback : PNetCallback
{
	private BarrackPage m_barrackScreen;
	private MagicConfig m_magicScreen;
	
	public BarrackPageCallback(BarrackPage barrackScreen)
	{
		m_barrackScreen = barrackScreen;
		// Resolved once here, so every later successful upgrade refreshes this same list component
		// through OnRefreshList.
		m_magicScreen = m_barrackScreen.m_magicPage.transform.FindChild("List_Magic").GetComponent<MagicConfig>(); 
	}
	
	public override void NotifyActionResult( IPNetAction action, pNetResult rst ) {
        if( action.GetActionType() == pNetActionType.UPGRADE_GIFT ) {
            byte result = (byte)action.GetActionData();
                        
            HLog.Log("----------------------------------------- upgradeGift result =  "+result);
            // The loading indicator is hidden for every result, success or not.
            LoadingNotify.Instance.Show(false);
            
			if( result == 0 ) {
			    GameController.Instance.PlayUISoundUpgrade();
				
				GameController.Instance.GetLocalPlayer().ReGetSoldierFrompNet();
				
		        // The analytics event and popup update run only while the upgrade popup is active,
		        // which MagicConfig.OnItemClick registers in m_playerMagicInfo. The action's
		        // append data is looked up as a template ID.
		        if(RootScript.Instance != null && RootScript.Instance.m_playerMagicInfo.active ) { 		
					PlayerMagicScreen script = RootScript.Instance.m_playerMagicInfo.GetComponent<PlayerMagicScreen>();
	                if(script != null) {
						PlayerJinengTemplate myJineng = GameConf.Instance.GetPlayerJinengByID((int)action.GetAppendData());
						if(myJineng != null) {
							Dictionary<string, object> jsonInfo = new Dictionary<string, object>();
				            jsonInfo.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
				            jsonInfo.Add("PlayerSkillID", myJineng.classID.ToString());
				            jsonInfo.Add("PlayerSkillLevel", myJineng.Level.ToString());
				            jsonInfo.Add("CostType", "TotemPower");
				            // Read before setCurMagic below, so the cost reported is that of the
				            // magic the popup showed before this upgrade.
				            jsonInfo.Add("CostValue", script.m_curMagic.money_type_levelup_needed.ToString());
					        TalkingDataController.OnTalkingDataEvent((new TotemString(36000001)).GetSystemString(), jsonInfo);							
		                    script.setCurMagic(myJineng, true);
						}						
	                }    
		        }
				
				GameController.Instance.LocalPlayer.ComputeCurrentPlayerMagicList();
				// Runs after the magic list is recomputed, so the cards it rebuilds read the
				// updated list. OnRefreshList also moves any selected slot holding the popup's
				// magic to its next-level ID.
				m_magicScreen.OnRefreshList();
				ResourceScript.Instance.Refresh();   
				
				string colorUpgradeString = new TotemString(10000644).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(colorUpgradeString);
	        }
	        //magicID is not exist
	        else if( result == 1 )
	        {
	            HLog.LogWarning("---the tactic is not exist!!");
	        }
	        //money not enough
	        else if( result == 2 )
	        {
	            HLog.LogWarning("---your money is not enough");
	        }
	        //arrive at the max level
	        else if( result == 3 )
	        {
	            HLog.LogWarning("---reach the max level!");
	        }
	        else if( result == 4 )
	        {
	            HLog.LogWarning("---player level not enough");
	        }			
        }
		
		base.NotifyActionResult(action, rst);
	}
}
