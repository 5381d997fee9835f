/*
 * Carries one network action result to a callback as an action type plus loosely typed data slots.
 * The GetActionData methods pick which slot or property to return based on the action type and
 * fall back to ActionData. Callers therefore read different typed properties through the same
 * accessors.
 */
namespace PNet
{
	public class pNetAction : IPNetAction
	{

		pNetActionType			m_actionType;
		SoldierBaseInfo			m_soldierInfo;
		/// <summary>
		/// Slots start as a boxed int 0, so an unset slot reads back as 0 rather than null.
		/// </summary>
		object					m_actionData = 0;
		object					m_appendData = 0;
		object					m_appendData2 = 0;
		object					m_appendData3 = 0; 

		#region Action of IPNetAction
		public pNetActionType GetActionType()
		{
			return m_actionType;
		}
		public object GetActionData()
		{ 
			object tmpObject = m_actionData;
			switch (GetActionType())
			{
				case pNetActionType.PNET_ACTION_COMBIESOLDIER:
					tmpObject = m_soldierInfo;
					// For combine actions, a RewardType of 3 or 4 switches the result from the
					// soldier info to ActionData; any other value, including the default 0,
					// returns SoldierInfo.
					if (RewardType == 3 || RewardType == 4)
					{
						tmpObject = ActionData;
					}
					break;
				case pNetActionType.PNET_ACTION_ENDBARRIER:
				case pNetActionType.PNET_ACTION_MXDSUBMITLEVEL:
					tmpObject = m_soldierInfo;
					break;
				default:
					break;
			}
			return tmpObject;
		}

		public object GetAppendData()
		{
			return m_appendData;
		}

		public object GetAppendData3()
		{
			return m_appendData3;
		}

		public object GetAppendData2()
		{
			return m_appendData2;
		}

		public object GetActionData2()
		{
			// GETREWARD returns SoldierInfo2, while ENDBARRIER, MXDSUBMITLEVEL and DELITEMCLIENT
			// return ItemInfo; every other type returns ActionData.
			object tmpObject = m_actionData;
			switch (GetActionType())
			{
				case pNetActionType.PNET_ACTION_GETREWARD:
					tmpObject = SoldierInfo2;
					break;
				case pNetActionType.PNET_ACTION_ENDBARRIER:
				case pNetActionType.PNET_ACTION_MXDSUBMITLEVEL:
				case pNetActionType.PNET_ACTION_DELITEMCLIENT:
					tmpObject = ItemInfo;
					break;
			}
			return tmpObject;
		}
		public object GetActionData3()
		{
			object tmpObject = m_actionData;
			switch (GetActionType())
			{
				case pNetActionType.PNET_ACTION_GETREWARD:
				case pNetActionType.PNET_ACTION_ENDBARRIER:
				case pNetActionType.PNET_ACTION_MXDSUBMITLEVEL:
					// RewardType comes back boxed as an int, so callers must unbox it as int.
					tmpObject = RewardType; 
					break;
			}
			return tmpObject;
		}
		public object GetActionData4()
		{
			object tmpObject = m_actionData;
			switch (GetActionType())
			{
				case pNetActionType.PNET_ACTION_GETREWARD:
					tmpObject = RewardBoxType;
					break;
			}
			return tmpObject;
		}
		#endregion

		public pNetActionType Type
		{
			set { m_actionType = value; }
			get { return m_actionType; }
		}
		public SoldierBaseInfo SoldierInfo
		{
			set { m_soldierInfo = value; }
			get { return m_soldierInfo; }
		}
		public ItemData ItemInfo
		{
			get;
			set;
		}
		public SoldierBaseInfo SoldierInfo2
		{
			get;
			set;
		}
		public int RewardType
		{
			get;
			set;
		}
		public int RewardBoxType
		{
			get;
			set;
		}
		public object ActionData
		{
			set { m_actionData = value; }
			get { return m_actionData; }
		}
		public object AppendData
		{
			set { m_appendData = value; }
			get { return m_appendData; }
		}
		public object AppendData2
		{
			set { m_appendData2 = value; }
			get { return m_appendData2; }
		}
		public object AppendData3
		{
			set { m_appendData3 = value; }
			get { return m_appendData3; }
		}
	}
}
