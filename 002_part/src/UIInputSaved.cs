/*
 * Subclasses UIInput without adding or overriding any members.
 */
using UnityEngine;

public class UIInputSaved : UIInput
{
}
