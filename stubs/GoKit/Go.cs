// Stand-in for the GoKit tween library (small working replacement): Go.to moves a transform's local
// position, scale or local Euler angles to the given values over time, then calls onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the tweens: a GameObject "GoKit", made on first use and kept across level loads, whose
/// Update moves each tween on by Time.deltaTime (linearly).
/// </summary>
public class Go : MonoBehaviour {
	static Go instance;
	readonly List<GoTween> tweens = new List<GoTween>();

	public static GoTween to (Transform target, float duration, GoTweenConfig config) {
		if (instance == null) {
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		GoTween tween = new GoTween(target, duration, config);
		instance.tweens.Add(tween);
		return tween;
	}

	void Update () {
		foreach (GoTween tween in tweens.ToArray()) {
			if (tween.target == null || tween.target.gameObject == null) {
				tweens.Remove(tween);
				continue;
			}
			if (tween.Step(Time.deltaTime)) {
				tweens.Remove(tween);
				if (tween.config.onCompleteHandler != null) tween.config.onCompleteHandler(tween);
			}
		}
	}
}

/// <summary>One running tween: the target, its start values and the time gone by.</summary>
public class GoTween {
	public readonly Transform target;
	public readonly float duration;
	public readonly GoTweenConfig config;
	public float elapsed;
	readonly Vector3[] starts;

	internal GoTween (Transform target, float duration, GoTweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
		starts = new Vector3[config.properties.Count];
		for (int i = 0; i < starts.Length; i++) starts[i] = Get(config.properties[i].kind);
	}

	/// <summary>Moves every property on; true when the tween has ended.</summary>
	internal bool Step (float deltaTime) {
		elapsed += deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		for (int i = 0; i < starts.Length; i++) {
			GoTweenConfig.Property p = config.properties[i];
			Vector3 end = p.relative ? starts[i] + p.end : p.end;
			Set(p.kind, Vector3.Lerp(starts[i], end, t));
		}
		return t >= 1f;
	}

	Vector3 Get (GoTweenConfig.Kind kind) {
		if (kind == GoTweenConfig.Kind.LocalPosition) return target.localPosition;
		if (kind == GoTweenConfig.Kind.Scale) return target.localScale;
		return target.localEulerAngles;
	}

	void Set (GoTweenConfig.Kind kind, Vector3 value) {
		if (kind == GoTweenConfig.Kind.LocalPosition) target.localPosition = value;
		else if (kind == GoTweenConfig.Kind.Scale) target.localScale = value;
		else target.localEulerAngles = value;
	}
}

/// <summary>What a tween changes (local position, scale, local Euler angles) and what it calls at the end.</summary>
public class GoTweenConfig {
	internal enum Kind { LocalPosition, Scale, LocalEulerAngles }
	internal class Property { public Kind kind; public Vector3 end; public bool relative; }

	internal readonly List<Property> properties = new List<Property>();
	internal Action<GoTween> onCompleteHandler;

	public GoTweenConfig localPosition (Vector3 endValue, bool isRelative = false) { return Add(Kind.LocalPosition, endValue, isRelative); }
	public GoTweenConfig scale (Vector3 endValue, bool isRelative = false) { return Add(Kind.Scale, endValue, isRelative); }
	public GoTweenConfig localEulerAngles (Vector3 endValue, bool isRelative = false) { return Add(Kind.LocalEulerAngles, endValue, isRelative); }

	public GoTweenConfig onComplete (Action<GoTween> onComplete) {
		onCompleteHandler = onComplete;
		return this;
	}

	GoTweenConfig Add (Kind kind, Vector3 endValue, bool isRelative) {
		properties.Add(new Property { kind = kind, end = endValue, relative = isRelative });
		return this;
	}
}
