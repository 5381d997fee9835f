/*
 * Orders CeLueExecuteTemplate objects by m_iPriority from highest to lowest, so a sort puts higher
 * priorities first; a null on either side counts as equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CeLuePriorityComparer : IComparer
{
    public int Compare(object a, object b)
    {
        if (a != null && b != null)
        {
            int priorityA = ((CeLueExecuteTemplate)a).m_iPriority;
            int priorityB = ((CeLueExecuteTemplate)b).m_iPriority;
            if (priorityA > priorityB)
            {
                return -1;
            }
            else if (priorityA < priorityB)
            {
                return 1;
            }
        }
        return 0;
    }
}
