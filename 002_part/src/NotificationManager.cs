/*
 * Lazily creates one shared NotificationManager the first time Instance is read. Each instance
 * holds a private list of DateTime values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DateTime = System.DateTime;

public class NotificationManager
{
    private List<DateTime> dates = new List<DateTime>();

    private static NotificationManager m_instance = null;
    public static NotificationManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NotificationManager();
            }
            return m_instance;
        }
    }
}
