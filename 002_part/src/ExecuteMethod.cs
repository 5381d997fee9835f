using System.Reflection;

/// <summary>
/// Runs a state action by name: calls the controller's public method of that name with the
/// state's event as its one parameter array (AI_xxx(object[] param), param[0] is the event).
/// </summary>
public class ExecuteMethod
{
    public static bool Execute(object target, string strMethodName, SEvent evt)
    {
        if (target == null || string.IsNullOrEmpty(strMethodName))
        {
            return false;
        }
        MethodInfo method = target.GetType().GetMethod(strMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            HLog.LogWarning("ExecuteMethod, no method " + strMethodName + " on " + target.GetType().Name);
            return false;
        }
        method.Invoke(target, new object[] { new object[] { evt } });
        return true;
    }
}
