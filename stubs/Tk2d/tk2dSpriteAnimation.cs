// Stand-in for the tk2d sprite toolkit: an animation library holds named clips of frames, each frame
// naming a sprite and an optional event.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour {
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }

	public string name = "";
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame (int frame) { return frames[frame]; }
}

public class tk2dSpriteAnimationFrame {
	/// <summary>The sprite this frame shows; empty leaves the sprite as it is.</summary>
	public string spriteName = "";
	/// <summary>Non-empty: playing this frame raises AnimationEventTriggered.</summary>
	public string eventInfo = "";
}
