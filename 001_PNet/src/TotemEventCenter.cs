/*
 * Routes events by type to delegates held in a static table. Listeners are combined per type and
 * duplicate registrations are ignored; ReceiveEvent invokes the combined delegate for a type
 * synchronously on the calling thread.
 */
using System;
using System.Collections.Generic;

public class TotemEventCenter
{
    public delegate void TotemEventHandler(TotemEvent e);

    public TotemEventCenter()
    {

    }

    static TotemEventCenter m_Instance = null;

    static Dictionary<eTotemEventType, TotemEventHandler> m_HandlerDictionary = new Dictionary<eTotemEventType, TotemEventHandler>();


    //registe事件
    public static void RegisterListener(eTotemEventType type, TotemEventHandler callBack)
    {
        // A first registration stores the callback as is; later ones are appended only if Check
        // finds no equal delegate in the invocation list.
        if ( !m_HandlerDictionary.ContainsKey( type ) )
        {
            HLog.LogWarning(type + " Register Listener");
            m_HandlerDictionary[type] = callBack;
        }
        else
        {
            if (Check(type, callBack))
            {
                m_HandlerDictionary[type] += callBack;
                HLog.LogWarning(type + " Register Listener has been");
            }
        }
        
    }
    /// <summary>
    /// Returns true when the slot is null, as after every listener was removed, so the callback is
    /// added back.
    /// </summary>
    static bool Check(eTotemEventType type, TotemEventHandler callBack)
    {

        if (m_HandlerDictionary[type] != null)
        {
            Delegate[] delegates = m_HandlerDictionary[type].GetInvocationList();

            foreach (Delegate d in delegates)
            {
                if (d.Equals(callBack))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    //移除事件  
    public static void UnRegisterListener(eTotemEventType type, TotemEventHandler callBack)
    {
        if (m_HandlerDictionary.ContainsKey(type))
        {
            // Delegate.Remove drops the last matching entry; removing the final listener leaves
            // null in the table, which ReceiveEvent skips.
            m_HandlerDictionary[type] = (TotemEventHandler)Delegate.Remove(m_HandlerDictionary[type], callBack);
        }
    }

    public static void ReceiveEvent(TotemEvent evt)
    {
        TotemEventHandler callBack = null;
        // Types with no entry or a null delegate are ignored.
        if ( m_HandlerDictionary.TryGetValue( evt.eventType, out callBack ) && callBack != null )
        {
            HLog.LogWarning(" ~~~ReceiveEvent   evt.eventType ： " + evt.eventType + "   evt.ttarget : " + evt.target);
            callBack(evt);
        }
    }
}
