using UnityEngine;

/// <summary>
/// Sliced sprites can be stretched on both axes without losing the rounded edges.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// The getter always reports Sliced, whatever type is stored on the sprite.
	/// </summary>
	public override UIBasicSprite.Type type { get { return Type.Sliced; } }
}
