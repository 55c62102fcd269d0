// Stand-in for the tk2d sprite toolkit: a sprite keeps its sprite name, colour and scale (nothing is
// drawn).
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	/// <summary>The sprite shown; the host may set it, SetSprite changes it.</summary>
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void SetSprite (string name) { spriteName = name; }

	public tk2dSpriteDefinition GetCurrentSpriteDef () { return new tk2dSpriteDefinition { name = spriteName }; }
}

/// <summary>What GetCurrentSpriteDef tells of the sprite shown: its name.</summary>
public class tk2dSpriteDefinition {
	public string name;
}
