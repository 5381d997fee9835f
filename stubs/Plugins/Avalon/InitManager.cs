// Stands in for Avalon.PluginManagers.InitManager, a plug-in's start-up manager that WorldTriggerManager hands the
// scene's "LuaScriptMain" object to. The plug-in is not part of the code; plain stand-in: it keeps the task object.
using UnityEngine;

namespace Avalon.PluginManagers
{
	public class InitManager
	{
		public GameObject TaskObject { get; set; }
		public void Init()
		{
		}
	}
}
