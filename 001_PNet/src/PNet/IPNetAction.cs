/*
 * Declares an action object with a pNetActionType and seven untyped payloads, reported back
 * through IPNetCallback.NotifyActionResult.
 */
using UnityEngine;


namespace PNet
{
	public interface IPNetAction
	{
		pNetActionType GetActionType();

		object GetActionData();
		object GetActionData2();
		object GetActionData3();
		object GetActionData4();

		object GetAppendData();
		object GetAppendData2();
		object GetAppendData3();
	}
}
