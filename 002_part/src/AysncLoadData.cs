/*
 * Groups m_PacName, m_ItemName and a System.Type into one value-type record.
 */
using System;

using UnityEngine;

public struct AysncLoadData
{
    public string m_PacName { get; set; }

    public string m_ItemName { get; set; }

    public Type m_Type { get; set; }
}
