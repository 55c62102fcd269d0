// Sound (job 17): the SoundManager that the example's levels build (Levels.Sound: SE 1.5 s, five SE sources).
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// The constructor resets the engine and runs one frame, so the SoundManager has started before
	/// its sources are read.
	/// </summary>
	public class SoundTests {
		SoundManager sm;
		AudioSource[] sources; // [0] the BGM source, then the SE sources

		public SoundTests () {
			Host.Reset();
			Host.Echo = false;
			Host.Build(() => sm = Example.Levels.Sound());
			Host.Frame();
			sources = sm.gameObject.GetComponents().OfType<AudioSource>().ToArray();
		}

		/// <summary>
		/// Counts exact log lines, so a replayed clip shows up as a second entry.
		/// </summary>
		int Plays (string clip) { return Host.Log.Count(l => l == "audio: play " + clip); }

		[Fact]
		public void BgmAndSePlayAndStop () {
			// A second PlayBGM of the clip already playing does not start it again; the loop flag
			// follows the second argument.
			sm.PlayBGM("BGM9");
			sm.PlayBGM("BGM9");
			Assert.Equal(1, Plays("BGM9"));
			Assert.True(sources[0].isPlaying && sources[0].loop);
			sm.PlayBGM("Fever", false);
			Assert.Equal("Fever", sources[0].clip.name);
			Assert.False(sources[0].loop);
			sm.StopBGM();
			Assert.False(sources[0].isPlaying);

			sm.PlaySE("op_narration1");
			sm.PlaySE("op_narration2");
			Assert.True(sm.IsPlaySE("op_narration1") && sm.IsPlaySE("op_narration2"));
			sm.StopSE("op_narration1");
			Assert.False(sm.IsPlaySE("op_narration1"));
			Assert.True(sm.IsPlaySE("op_narration2"));
			sm.StopAllSE();
			Assert.False(sm.IsPlaySE("op_narration2"));
		}

		[Fact]
		public void PlayingSeRestartsAndBusySourcesDropTheSe () {
			// The clip lasts 1.5 s: restarted at 1 s, it runs to 2.5 s and stays on its one
			// source.
			sm.PlaySE("op_narration1");
			Play.Wait(1f);
			sm.PlaySE("op_narration1");
			Play.Wait(1f); // 2 s after the first start: still playing, since it restarted
			Assert.True(sm.IsPlaySE("op_narration1"));
			Assert.Single(sources, s => s.clip != null && s.clip.name == "op_narration1");

			// Narrations 2 to 5 fill the other four SE sources, so a sixth is dropped with the
			// same log line as an unknown name.
			for (int i = 2; i <= 5; i++) sm.PlaySE("op_narration" + i);
			sm.PlaySE("op_narration6");
			Assert.False(sm.IsPlaySE("op_narration6"));
			Assert.True(Play.Logged("SEName \"op_narration6\" Not Found"));
			Play.Wait(1f); // op_narration1 ends first and frees its source
			// Narrations 2 to 5, started at 2 s, run to 3.5 s, while narration 1 stopped at 2.5 s.
			sm.PlaySE("op_narration6");
			Assert.True(sm.IsPlaySE("op_narration6"));
			Assert.True(sm.IsPlaySE("op_narration5"));
		}

		[Fact]
		public void MuteAndVolumeApplyOnTheNextFrame () {
			sm.PlayBGM("BGM9");
			sm.PlaySE("op_narration1");
			// Volume changes are written to the sources on the next frame; sources[1] is the SE
			// source that took narration 1.
			sm.BGMVolumeChange("BGM9", 0.5f);
			sm.SEVolumeChange("op_narration1", 0.3f);
			Assert.Equal(1f, sources[0].volume);
			Host.Frame();
			Assert.Equal(0.5f, sources[0].volume);
			Assert.Equal(0.3f, sources[1].volume);

			// Mute sets every source to 0 without stopping the SE, and unmuting restores the
			// stored volumes.
			sm.bgm_mute = sm.se_mute = true;
			Host.Frame();
			Assert.True(sources.All(s => s.volume == 0f));
			Assert.True(sm.IsPlaySE("op_narration1"));
			sm.bgm_mute = sm.se_mute = false;
			Host.Frame();
			Assert.Equal(0.5f, sources[0].volume);
			Assert.Equal(0.3f, sources[1].volume);
		}

		[Fact]
		public void SeLengthAndUnknownNames () {
			// The second argument is added to the clip's 1.5 s length; an unknown name gives 0
			// whatever is added.
			Assert.Equal(1.7f, sm.GetSELength("op_narration1", 0.2f), 4);
			Assert.Equal(1.5f, sm.GetSELength("op_narration1"), 4);
			Assert.Equal(0f, sm.GetSELength("nothing", 0.2f));

			// Unknown names only log, leaving every source without a clip and at volume 1.
			sm.PlayBGM("nothing");
			sm.PlaySE("nothing");
			sm.StopSE("nothing");
			sm.BGMVolumeChange("nothing", 0f);
			sm.SEVolumeChange("nothing", 0f);
			Host.Frame();
			Assert.True(Play.Logged("BGMName \"nothing\" Not Found") && Play.Logged("SEName \"nothing\" Not Found"));
			Assert.False(sm.IsPlaySE("nothing"));
			Assert.True(sources.All(s => s.clip == null && s.volume == 1f));
		}

		[Fact]
		public void SecondSoundManagerIsDestroyed () {
			// The second manager destroys itself on its first frame, so the first stays Instance
			// and still plays.
			Host.Build(() => Example.Levels.Obj("SoundManager2", typeof(SoundManager)));
			Host.Frame();
			Assert.Null(GameObject.Find("SoundManager2"));
			Assert.Same(sm, SoundManager.Instance);
			sm.PlaySE("op_narration1");
			Assert.True(sm.IsPlaySE("op_narration1"));
		}
	}
}
