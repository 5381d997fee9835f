using UnityEngine;

/// <summary>
/// Sprite that always uses the filled type.
/// </summary>

[ExecuteInEditMode]
public class UIFilledSprite: UISprite
{
	/// <summary>
	/// The getter always reports Filled, whatever type is stored on the sprite.
	/// </summary>
	public override UIBasicSprite.Type type { get { return Type.Filled; } }
}
