using UnityEngine;

/// <summary>
/// Draws a sliced sprite such that it doesn't stretch, but instead gets repeated.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Reporting Tiled is the only difference from the sliced base class; it makes the sprite
	/// repeat rather than stretch.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
