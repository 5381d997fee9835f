using UnityEngine;

/// <summary>
/// Tiled sprites can be tiled both horizontally and vertically
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Inherits from the sliced sprite, yet this override reports Tiled instead.
	/// </summary>
	public override UIBasicSprite.Type type { get { return Type.Tiled; } }
}
