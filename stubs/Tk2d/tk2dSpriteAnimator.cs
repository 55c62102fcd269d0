// Stand-in for the tk2d sprite toolkit: the animator plays a clip of its Library, steps its frames at
// the clip's fps, raises AnimationEventTriggered on frames with eventInfo, and loops or stops.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimation Library;
	/// <summary>Called with (animator, clip, frame number) on each frame played that has eventInfo.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }

	float clipTime;	// frames played since the clip started, counted in frames
	int steps;	// whole frames stepped since the clip started
	int playId;	// changes with each Play and Stop, so a handler's Play or Stop ends the current step

	/// <summary>The sprite on this object (added if missing), whose sprite the frames set.</summary>
	public tk2dSprite Sprite {
		get {
			tk2dSprite sprite = GetComponent<tk2dSprite>();
			if (sprite == null) sprite = gameObject.AddComponent<tk2dSprite>();
			return sprite;
		}
	}

	public bool IsPlaying (string name) { return Playing && CurrentClip != null && CurrentClip.name == name; }

	/// <summary>Plays the current clip again, or the library's first clip.</summary>
	public void Play () {
		tk2dSpriteAnimationClip clip = CurrentClip;
		if (clip == null && Library != null && Library.clips.Length > 0) clip = Library.clips[0];
		if (clip == null) { Debug.LogError("tk2dSpriteAnimator " + name + ": no clip to play"); return; }
		Play(clip);
	}

	public void Play (string name) {
		if (Library != null) {
			foreach (tk2dSpriteAnimationClip clip in Library.clips) {
				if (clip != null && clip.name == name) { Play(clip); return; }
			}
		}
		Debug.LogError("tk2dSpriteAnimator " + this.name + ": no clip named " + name);
	}

	public void Stop () {
		Playing = false;
		playId++;
	}

	void Play (tk2dSpriteAnimationClip clip) {
		CurrentClip = clip;
		clipTime = 0f;
		steps = 0;
		playId++;
		Playing = clip.frames != null && clip.frames.Length > 0;
		if (Playing) ShowFrame(0);
	}

	void Update () {
		if (!Playing || CurrentClip.fps <= 0f) return;
		int id = playId;
		tk2dSpriteAnimationClip clip = CurrentClip;
		clipTime += Time.deltaTime * clip.fps;
		while (steps + 1 <= (int)clipTime) {
			steps++;
			int frame = steps;
			if (frame >= clip.frames.Length) {
				if (clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop) { Playing = false; return; }
				frame %= clip.frames.Length;
			}
			if (!ShowFrame(frame) || playId != id) return;
		}
	}

	/// <summary>Shows the frame and raises its event; false when the handler stopped or replaced the clip.</summary>
	bool ShowFrame (int frame) {
		int id = playId;
		tk2dSpriteAnimationClip clip = CurrentClip;
		tk2dSpriteAnimationFrame f = clip.GetFrame(frame);
		if (f == null) return true;
		if (!string.IsNullOrEmpty(f.spriteName)) Sprite.SetSprite(f.spriteName);
		if (!string.IsNullOrEmpty(f.eventInfo) && AnimationEventTriggered != null) AnimationEventTriggered(this, clip, frame);
		return playId == id;
	}
}
