/*
 * Orders soldiers by their distance from one reference soldier, as measured by that soldier's eye
 * controller, so an ascending sort puts the nearest first and null entries last.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Timers;
using System.Collections.Generic;

public class DisComparer : IComparer<SoldierController>
{
    /// <summary>
    /// Reference soldier whose eye controller measures every distance; it is fixed by the
    /// constructor.
    /// </summary>
    private SoldierController m_sol;

    public DisComparer(SoldierController sol)
    {
        m_sol = sol;
    }

    public int Compare(SoldierController a, SoldierController b)
    {
        // A null a with a non-null b returns 1 and the reverse returns -1, so nulls sort after
        // every soldier; two nulls compare equal.
        if (a != null && b != null)
        {
            float distanceA = m_sol.myEyeController.Distance(a);
            float distanceB = m_sol.myEyeController.Distance(b);
            if (distanceA < distanceB)
            {
                return -1;
            }
            else if (distanceA > distanceB)
            {
                return 1;
            }
            else
            {
                // Equal distances break ties by ActorID; equal ids compare as 0.
                if (a.ActorID < b.ActorID)
                {
                    return -1;
                }
                else if (a.ActorID > b.ActorID)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        else if (b != null)
        {
            return 1;
        }
        else if (a != null)
        {
            return -1;
        }
        else
        {
            return 0;
        }

    }
}
