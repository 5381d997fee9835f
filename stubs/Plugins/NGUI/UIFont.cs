// Stands in for NGUI's UIFont: a bitmap font prefab; only its pixel size is read.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public int mSize = 16;
    public int size { get { return mSize; } set { mSize = value; } }
}
