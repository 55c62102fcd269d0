/*
 * Inspector-editable sound effect entry holding a clip, a 0-to-1 volume and the clip's length.
 */
using UnityEngine;

[System.Serializable]
public class SE {
	[SerializeField]
	private AudioClip clip;
	
	[MyRange(0f, 1f)]
	public float volume = 1.0f;
	
	public AudioClip Clip {
		get { return clip != null ? clip : null; }
	}
	
	/// <summary>
	/// Returns the clip length in seconds, or 0 when no clip is assigned.
	/// </summary>
	public float Length {
		get {
			if (Clip != null) {
				return Clip.length;
			}
			return 0;
		}
	}
}
