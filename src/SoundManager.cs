/*
 * Plays background music and sound effects that are picked by clip name from Inspector lists.
 * Awake keeps only the object that the Singleton lookup returns, and gives it one looping music
 * AudioSource plus se_source_num effect sources. Update reapplies volumes every frame from the
 * matching list entries, or zeroes them while muted, so volume changes and mute flags take effect
 * on the next frame. PlaySE reuses a source that already holds the requested clip, and otherwise
 * takes the first idle one. The other SE methods act only on sources whose clip has the given
 * name.
 */
using UnityEngine;

public class SoundManager: Singleton<SoundManager> {
	public bool bgm_mute = false;
	public bool se_mute = false;
	
	[SerializeField]
	private BGM[] bgm_list;
	[SerializeField]
	private SE[] se_list;
	
	private AudioSource bgm_source;
	
	private AudioSource[] se_source;
	public int se_source_num = 5;
	
	
	
	void Awake () {
		// Any second SoundManager destroys its entire GameObject, so only the first one found
		// keeps its audio sources.
		if (this != SoundManager.Instance) {
			Destroy (this.gameObject);
			return;
		}
		
		bgm_source = gameObject.AddComponent<AudioSource>();
		bgm_source.loop = true;
		
		// se_source_num is read only here, so changing it later does not resize the pool.
		se_source = new AudioSource[se_source_num];
		for (int i = 0; i < se_source.Length; i++) {
			se_source[i] = gameObject.AddComponent<AudioSource>();
		}
	}
	
	void Start () {
	}
	
	void Update () {
		if (bgm_mute) {
			bgm_source.volume = 0.0f;
		} else {
			foreach(var item in bgm_list) {
				// The first list entry whose clip matches the playing clip supplies the volume.
				if (bgm_source.clip == item.Clip) {
					bgm_source.volume = item.volume;
					break;
				}
			}
		}
		
		if (se_mute) {
			foreach (var item in se_source) {
				item.volume = 0;
			}
		} else {
			// Every pooled source holding a listed clip gets that entry's volume; if the list has
			// duplicates, the last match wins.
			foreach (var target in se_list) {
				foreach (var se in se_source) {
					if (se.clip == target.Clip) {
						se.volume = target.volume;
					}
				}
			}
		}
	}
	
	//BGM再生
	public void PlayBGM (string arg_name, bool arg_loop = true) {
		// Asking for the clip that is already playing returns early instead of restarting it.
		if (bgm_source.clip != null && bgm_source.clip.name == arg_name && bgm_source.isPlaying) {
			return;
		}
		
		foreach (var item in bgm_list) { 
			if (item.Clip.name == arg_name) {
				bgm_source.Stop ();
				bgm_source.loop = arg_loop;
				bgm_source.clip = item.Clip;
				bgm_source.Play ();
				return;
			}
		}
		
		Debug.LogWarning("BGMName \"" + arg_name + "\" Not Found");
	}
	
	//BGM一時停止
	public void PauseBGM () {
		bgm_source.Pause ();
	}
	
	//BGM停止
	public void StopBGM () {
		bgm_source.Stop ();
	}
	
	//SE再生
	public void PlaySE (string arg_name) {
		// A source that already holds this clip is restarted, even if it is still playing.
		foreach (var se in se_source) {
			if (se.clip != null && se.clip.name == arg_name) {
				se.Play ();
				return;
			}
		}
		
		// When every source is busy, the effect is skipped and the same not-found warning is
		// logged.
		foreach (var se in se_source) {
			if (!se.isPlaying) {
				foreach (var item in se_list) {
					if (item.Clip != null && item.Clip.name == arg_name) {
						se.clip = item.Clip;
						se.Play ();
						return;
					}
				}
			}
		}
		
		Debug.LogWarning("SEName \"" + arg_name + "\" Not Found");
	}
	
	public bool IsPlaySE (string arg_name) { 
		foreach (var se in se_source) {
			if (se.clip != null && se.clip.name == arg_name) {
				return se.isPlaying;
			} 
		}
		return false;
	}
	
	//SE停止
	public void StopSE (string arg_name) {
		foreach (var se in se_source) {
			if (se.clip != null && se.clip.name == arg_name) {
				se.Stop ();
			} 
		}	
	}
	
	//全てのSEの停止
	public void StopAllSE () {
		foreach (var se in se_source) {
			se.Stop ();
		}
	}
	
	//BGM音量更新
	public void BGMVolumeChange (string arg_name, float arg_volume) {
		foreach (var bgm in bgm_list) { 
			if (bgm.Clip != null && bgm.Clip.name == arg_name) {
				bgm.volume = arg_volume;
				return;
			}
		}
	}
	
	//SE音量更新
	public void SEVolumeChange (string arg_name, float arg_volume) {
		foreach (var se in se_list) { 
			if (se.Clip != null && se.Clip.name == arg_name) {
				se.volume = arg_volume;
				return;
			} 
		}
	}
	
	//SEの長さ取得
	public float GetSELength (string arg_name, float arg_interval = 0) {
		// Adds arg_interval only on a match. For example, a 1.5 s clip with an interval of 0.2
		// gives 1.7, while an unknown name gives 0.
		for (int i = 0; i < se_list.Length; i++) { 
			if (se_list[i].Clip.name == arg_name) {
				return se_list[i].Length + arg_interval;
			}
		}
		
		return 0.0f;
	}
}
