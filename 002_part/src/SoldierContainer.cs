/*
 * Holds a user soldier id and an index, plus a string-keyed bag of arbitrary values read and
 * written through the indexer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using PNet;

public class SoldierContainer : MonoBehaviour {
	public int userSoldierId = 0;
	public int index = 0;
    private Dictionary<string, object> m_Contents;

    // Use this for initialization
    void Start() {
        m_Contents = new Dictionary<string, object>();
    }

    /// <summary>
    /// m_Contents is created in Start, so the indexer works only after that. A missing key returns
    /// null, and setting a value adds or overwrites it.
    /// </summary>
    public object this[string id] {
        get {
            if (m_Contents.ContainsKey(id)) {
                return m_Contents[id];
            }
            else {
                return null;
            }
        }
        set {
            if (m_Contents.ContainsKey(id))
                m_Contents[id] = value;
            else
                m_Contents.Add(id, value);
        }
    }
}
