/*
 * Inspector-editable background music entry holding a clip and its 0-to-1 volume.
 */
using UnityEngine;

[System.Serializable]
public class BGM {
	[SerializeField]
	private AudioClip clip;
	
	[MyRange(0f, 1f)]
	public float volume = 1.0f;
	
	public AudioClip Clip {
		get { return clip != null ? clip : null; }
	}
}
