/// <summary>
/// Builds a fresh InitManager on each call, sets its TaskObject to the scene object named
/// LuaScriptMain, then runs Init.
/// </summary>
public class WorldTriggerManager
{
    public static void RegisterTriggerComponents()
    {
		Avalon.PluginManagers.InitManager mEngineFrameworkManager = new Avalon.PluginManagers.InitManager();
		mEngineFrameworkManager.TaskObject = UnityEngine.GameObject.Find("LuaScriptMain");
		mEngineFrameworkManager.Init();
    }
}
