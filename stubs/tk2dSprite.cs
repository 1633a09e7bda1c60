// Stand-in for 2D Toolkit's sprite: it keeps the sprite id that was set; drawing is the engine's.
using UnityEngine;

public class tk2dSprite : Component
{
	public int spriteId;

	public void SetSprite(int newSpriteId) => spriteId = newSpriteId;
}
