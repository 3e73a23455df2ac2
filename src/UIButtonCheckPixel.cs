using UnityEngine;

/// <summary>
/// UIButton of the hidden-object scenes (items, tools, spots and won items). HOG clears
/// pointOnSprite on every item before it sets up the colliders.
/// </summary>
public class UIButtonCheckPixel : UIButton
{
	public int pointOnSprite;
}
