/*
 * Declares an empty Unity component with no behaviour of its own.
 */
using UnityEngine;
using PNet;

class PVPSettlement : MonoBehaviour
{
}
