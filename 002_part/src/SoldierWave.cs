/*
 * Pairs a list of soldier IDs with the wave's activation time.
 */
using UnityEngine;
using System.Collections.Generic;
public class SoldierWave
{
    public List<int> SoldierList; 
    public float ActTime = -1;
    public SoldierWave(float time , List<int> SList)
    {
        ActTime = time;
        // Keeps the caller's list itself, so later edits to it show here.
        SoldierList = SList;
    }


}
