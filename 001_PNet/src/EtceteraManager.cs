/*
 * Declares an empty subclass of Prime31's AbstractManager, adding no members.
 */
using UnityEngine;
using Prime31;

public class EtceteraManager : AbstractManager
{
}
