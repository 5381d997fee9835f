using UnityEngine;

/// <summary>
/// Empty subclass; resource-point scene objects get all their behaviour from LordarixBehaviour.
/// </summary>
public class SourcePointController : LordarixBehaviour {
	
}
