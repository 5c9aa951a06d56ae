/*
 * Plays the game end to end through the Game helper and checks the printed screen and, through
 * Game.Heard, the sound, share and log lines. Each test begins with Game.New, which resets the
 * engine and the static fields and points PlayerPrefs at a new temp file. Passing an earlier path
 * instead reopens the saved settings, as after a restart. Each accepted command other than wait
 * runs one frame, and wait runs seconds times 60 frames, so the times below count sixtieths of a
 * second.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test a job of the game, then the rules they rest on.
public class JobTests
{
	/// <summary>
	/// With fresh prefs voice is on, so only NoVoiceButton of the pair is listed; Screen omits Tag
	/// whether it is inactive or fully transparent.
	/// </summary>
	[Fact]
	public void StartUpTurnsVoiceOnAndHidesTheTag()
	{
		string screen = Game.New();
		Assert.Contains("button NoVoiceButton", screen);
		Assert.DoesNotContain("button VoiceButton", screen);
		Assert.DoesNotContain("sprite Tag", screen);
	}

	[Theory]
	[InlineData("ClassicButton", "classic", "ClassicText")]
	[InlineData("LimitButton", "limit", "LimitText")]
	[InlineData("StreetButton", "street", "StreetText")]
	public void ModeButtonPlaysItsSoundAndOpensTheGuide(string button, string sound, string text)
	{
		Game.New();
		string screen = Game.Do("click " + button);
		Assert.Contains("sound " + sound + " 1", Game.Heard());
		Assert.Contains("sprite GuideText " + text, screen);
		Assert.DoesNotContain("button " + button, screen);
	}

	[Theory]
	[InlineData("right", "sprite GuideText ClassicText")]
	[InlineData("down", "sprite GuideText LimitText")]
	[InlineData("left", "sprite GuideText StreetText")]
	[InlineData("up", "sprite Tag")]
	public void SwipeOnTheTitle(string way, string shown)
	{
		Game.New();
		Assert.Contains(shown, Game.Do("swipe " + way));
	}

	[Fact]
	public void DoubleButtonFlashesTheTagThatFadesInTenthsOfASecond()
	{
		Game.New();
		Assert.Contains("sprite Tag", Game.Do("click DoubleButton"));
		// wait 0.1 runs 6 frames, after which Tag must print alpha 0.8; a second later it must be
		// gone, either at alpha 0 or hidden.
		Assert.Contains("alpha 0.8", Game.Do("wait 0.1"));
		Assert.DoesNotContain("sprite Tag", Game.Do("wait 1"));
	}

	[Fact]
	public void VoiceIsKeptAcrossRestartsAndSilencesTheGame()
	{
		Game.New();
		// Later Game.New calls reopen this file, so the voice setting must survive each restart.
		string prefs = PlayerPrefs.path;
		Game.Do("click NoVoiceButton");
		Assert.Contains("button VoiceButton", Game.New(prefs));
		Game.Do("click TopButton", "click ClassicButton");
		Assert.DoesNotContain("sound", Game.Heard());
		Game.New(prefs);
		Assert.Contains("button NoVoiceButton", Game.Do("click VoiceButton"));
		Assert.Contains("sound voice 1", Game.Heard());
		Assert.Contains("button NoVoiceButton", Game.New(prefs));
	}

	[Fact]
	public void ShareButtonSharesAndTopButtonOnlySounds()
	{
		Game.New();
		Game.Do("click ShareButton");
		string heard = Game.Heard();
		Assert.Contains("sound share 1", heard);
		Assert.Contains("share 我在这儿滑腻妹子，你造吗~~~", heard);
		Game.Do("click TopButton");
		Assert.Equal("sound top 1", Game.Heard().Trim());
	}

	[Fact]
	public void EscapeOnTheTitleQuits()
	{
		Game.New();
		Game.Do("key escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void GuideShowsFourRightSwipesThenWrongOnes()
	{
		Game.New();
		Game.Do("click ClassicButton");
		string screen = Game.Do("wait 0.9");
		// The double space comes from the sprite's empty shown string in Screen's line; within 2 s
		// the finger and texts move from the right-swipe demo to the wrong-swipe one.
		Assert.Contains("sprite Fingure  turn 0 at (0.8, 2.2)", screen);
		Assert.Contains("sprite RightTextRed", screen);
		Assert.DoesNotContain("sprite ErrorTextRed", screen);
		screen = Game.Do("wait 2");
		Assert.Contains("sprite Fingure  turn 0 at (-1.7, 0.1)", screen);
		Assert.Contains("sprite ErrorTextRed", screen);
		Assert.DoesNotContain("sprite RightTextRed", screen);
	}

	[Fact]
	public void TapStartsTheGame()
	{
		Game.New();
		Game.Do("click ClassicButton");
		string screen = Game.Do("tap");
		Assert.Contains("text Counter 30", screen);
		Assert.Equal(3, Regex.Matches(screen, "sprite Arrow").Count);
		Assert.DoesNotContain("GuideText", screen);
	}

	[Fact]
	public void EachKindAndTurnIsSwipedItsOwnWay()
	{
		Game.New();
		Game.Do("click StreetButton", "tap");
		HashSet<(int, int)> seen = new HashSet<(int, int)>();
		// Street counts right swipes upward, so the nth must show n, and the newline stops 1 from
		// matching 10; the n < 1000 check fails the test rather than loop if one of the 8 pairs
		// never appears.
		for (int n = 1; seen.Count < 8; n++)
		{
			Assert.True(n < 1000);
			seen.Add(Game.Arrow());
			Assert.Contains("text Counter " + n + "\n", Game.Do(Game.Swipe()));
		}
	}

	[Fact]
	public void ClassicCountsDownAndTimesTheRun()
	{
		Game.New();
		string screen = Game.Play("ClassicButton", 1);
		// Click, tap and 30 swipes take one frame each; the expected 0'48'' matches the 29 frames
		// from the first swipe to the last, 29/60 = 0.483 s, written as seconds'hundredths''.
		Assert.Contains("text Counter 29", screen);
		for (int i = 0; i < 29; i++) screen = Game.Do(Game.Swipe());
		Assert.Contains("text Score 0'48''", screen);
	}

	[Fact]
	public void LimitCountsRightSwipesUntilTimeRunsOut()
	{
		Game.New();
		// Limit's counter is the time left, written as seconds'hundredths''; after 29.5 s more it
		// is under half a second, and 0.6 s later the 2 right swipes are the score.
		Assert.Matches("text Counter 29'9\\d''", Game.Play("LimitButton", 2));
		Assert.Matches("text Counter 0'[0-4]\\d''", Game.Do("wait 29.5"));
		Assert.Contains("text Score 2", Game.Do("wait 0.6"));
	}

	[Fact]
	public void StreetEndsASecondAfterTheLastSwipe()
	{
		Game.New();
		Assert.Contains("text Counter 2", Game.Play("StreetButton", 2));
		// No Score is shown 2 s after the last swipe, but one must be there by 4.5 s.
		Assert.DoesNotContain("text Score", Game.Do("wait 2"));
		Assert.Contains("text Score 2", Game.Do("wait 2.5"));
	}

	[Fact]
	public void AWrongSwipeEndsTheRun()
	{
		Game.New();
		Game.Play("ClassicButton", 0);
		// A wrong swipe shows sprite 2 on a plain arrow (kind 0) or 4 on a reversed one and prints
		// the error clip; the arrow reaches scale 0.6 by 0.3 s, and Failed appears between 1.8 and
		// 2.3 s.
		string red = Game.Arrow().kind == 0 ? "2" : "4";
		Game.Heard();
		Assert.Contains("sprite Arrow(Clone) " + red + " ", Game.Do(Game.Swipe(1)));
		Assert.Contains("sound error 1", Game.Heard());
		string screen = Game.Do("wait 0.3");
		Assert.Matches(@"sprite Arrow\(Clone\) [24] .* scale 0.6", screen);
		Assert.DoesNotContain("sprite Failed", Game.Do("wait 1.5"));
		Assert.Contains("sprite Failed", Game.Do("wait 0.5"));

		// Street instead ends a wrong swipe with the right swipes so far as the score and no
		// Failed.
		Game.New();
		Game.Play("StreetButton", 1);
		screen = Game.Do(Game.Swipe(1), "wait 2");
		Assert.Contains("text Score 1", screen);
		Assert.DoesNotContain("sprite Failed", screen);
	}

	[Fact]
	public void RightSwipesPlayTheSongsNotesAndSlideTheArrows()
	{
		Game.New();
		Game.Do("click StreetButton", "tap");
		Music music = new Music();
		// A logged index:N picks song N from Music's private int[] fields in GetFields order; each
		// piano sound after it must be that song's next note, and the 70 swipes must pick a song
		// at least twice.
		int[][] songs = typeof(Music).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => (int[])f.GetValue(music)).ToArray();
		Game.Heard();
		for (int i = 0; i < 70; i++) Game.Do(Game.Swipe());
		int[] song = null;
		int at = 0, picked = 0, notes = 0;
		foreach (string line in Game.Heard().Split('\n'))
		{
			if (line.StartsWith("index:"))
			{
				song = songs[int.Parse(line.Substring(6))];
				at = 0;
				picked++;
			}
			if (!line.StartsWith("sound piano")) continue;
			Assert.Equal("sound piano" + song[at++] + " 1", line);
			notes++;
		}
		Assert.Equal(70, notes);
		Assert.True(picked >= 2);
		// After 0.2 s an arrow showing sprite 3 sits at y -3.2, and plain or reversed arrows sit
		// at -0.5 and 3, each with its own scale.
		string screen = Game.Do("wait 0.2");
		Assert.Matches(@"Arrow\(Clone\) 3 turn \S+ at \(0, -3.2\) scale 0.35", screen);
		Assert.Matches(@"Arrow\(Clone\) [01] turn \S+ at \(0, -0.5\) scale 0.75", screen);
		Assert.Matches(@"Arrow\(Clone\) [01] turn \S+ at \(0, 3\) scale 0.12", screen);
	}

	[Fact]
	public void EscapeDuringPlayGoesBackToTheTitle()
	{
		Game.New();
		foreach (string mode in new[] { "StreetButton", "LimitButton" })
		{
			Game.Play(mode, 1);
			string screen = Game.Do("key escape");
			Assert.Contains("button ClassicButton", screen);
			Assert.DoesNotContain("Arrow", screen);
			Assert.False(Application.quitRequested);
			// Waiting 50 s, past a Limit run's length, must bring no Score and no exception that
			// Engine.Guard would print.
			Assert.DoesNotContain("text Score", Game.Do("wait 50"));
			Assert.DoesNotContain("Exception", Game.Heard());
		}
	}

	[Fact]
	public void EndScreenShowsTheResultAndTheKeptBest()
	{
		Game.New();
		string prefs = PlayerPrefs.path;
		Game.Play("StreetButton", 2);
		Game.Heard();
		// The first Street result is both score and best, with NewRecord shown; the cheer clip
		// comes only in the following second.
		string screen = Game.Do("wait 4");
		foreach (string shown in new[] { "sprite Background 0", "text Score 2", "text History 2", "sprite NewRecord" })
			Assert.Contains(shown, screen);
		Assert.DoesNotContain("cheer", Game.Heard());
		Game.Do("wait 1");
		Assert.Contains("sound cheer 1", Game.Heard());

		// On the same prefs the best of 2 stays, so a score of 1 gets neither NewRecord nor cheer.
		Game.New(prefs);
		Game.Play("StreetButton", 1);
		screen = Game.Do("wait 6");
		Assert.Contains("text Score 1", screen);
		Assert.Contains("text History 2", screen);
		Assert.DoesNotContain("NewRecord", screen);
		Assert.DoesNotContain("cheer", Game.Heard());
	}

	[Fact]
	public void EndScreenSharesPlaysAgainOrGoesHome()
	{
		Game.New();
		Game.Play("StreetButton", 2);
		Game.Do("wait 5");
		Game.Heard();
		Game.Do("click ShareButton");
		Assert.Contains("share 滑什么滑？滑你妹，不滑你姐，我刚才在滑你姐街机模式中怒拿2分，有种来战！", Game.Heard());
		// AgainButton and escape on the end screen both restart Street at counter 0; a wrong swipe
		// and 2 s return to the end screen.
		foreach (string again in new[] { "click AgainButton", "key escape" })
		{
			string screen = Game.Do(again);
			Assert.Contains("text Counter 0", screen);
			Assert.DoesNotContain("AgainButton", screen);
			Game.Do(Game.Swipe(1), "wait 2");
		}
		Assert.Contains("button ClassicButton", Game.Do("click HomeButton"));
		Game.Play("StreetButton", 0);
		Game.Do(Game.Swipe(1), "wait 2");
		Assert.Contains("button ClassicButton", Game.Do("key menu"));
	}

	[Fact]
	public void BackgroundMusicLoopsOneClipAtTheCamera()
	{
		Game.New();
		AudioClip a = new AudioClip { name = "a" };
		BackgroundMusicController music = BackgroundMusicController.Instance;
		// Music loops at volume 0.4, and playing the current clip again prints nothing; the player
		// sits at the camera's z of -10 from Scene.Build.
		music.Play(a);
		Assert.Contains("sound a 0.4 loop", Game.Heard());
		music.Play(a);
		Assert.DoesNotContain("sound", Game.Heard());
		music.Play(new AudioClip { name = "b" });
		Assert.Contains("sound b 0.4 loop", Game.Heard());
		Assert.Equal(-10, music.transform.position.z);
	}

	[Fact]
	public void EffectsPlayAtHalfVolumeAndStop()
	{
		Game.New();
		EffectMusicController effects = EffectMusicController.Instance;
		effects.Play(new AudioClip { name = "a" });
		effects.PlayButtonAudio();
		string heard = Game.Heard();
		Assert.Contains("sound a 0.5", heard);
		Assert.Contains("sound button_click 0.5", heard);
		Assert.Equal(-10, effects.transform.position.z);
		effects.Stop();
		Assert.False(effects.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void AudioAndReviewStatesAreKeptAndSetTheVolumes()
	{
		Game.New();
		string prefs = PlayerPrefs.path;
		// Turning both audio states off sets both volumes to 0, and all three states must read
		// back after the restart.
		PlayerPrefsController.Instance.ChangeBgMusicState();
		PlayerPrefsController.Instance.ChangeSoundEffectState();
		PlayerPrefsController.Instance.ChangeReviewState();
		Assert.Equal(0, BackgroundMusicController.Instance.GetComponent<AudioSource>().volume);
		Assert.Equal(0, EffectMusicController.Instance.GetComponent<AudioSource>().volume);

		Game.New(prefs);
		PlayerPrefsController p = PlayerPrefsController.Instance;
		Assert.Equal(AudioState.turnOff, p.bgMusicState);
		Assert.Equal(AudioState.turnOff, p.soundEffectState);
		Assert.Equal(ReviewState.On, p.reviewState);
		p.ChangeBgMusicState();
		p.ChangeSoundEffectState();
		p.ChangeReviewState();
		// When turned back on, music returns at 0.3 and effects at 0.5; review reads On both
		// before and after its toggle.
		Assert.Equal(0.3f, BackgroundMusicController.Instance.GetComponent<AudioSource>().volume);
		Assert.Equal(0.5f, EffectMusicController.Instance.GetComponent<AudioSource>().volume);
		Assert.Equal(ReviewState.On, p.reviewState);
	}

	[Fact]
	public void CameraFitsHeightUpToTwoByThreeAndWidthWhenNarrower()
	{
		Game.New();
		Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitHeight, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>().resolutionOverride[0].autoScaleMode);
		GameObject narrow = new GameObject("Narrow");
		// The narrow camera is built inactive so both cameras are set before CameraController
		// wakes. No frame runs before the check, so the switch to FitWidth for 600/960 = 0.625,
		// narrower than 2:3, must happen in Awake or OnEnable.
		narrow.SetActive(false);
		Camera camera = narrow.AddComponent<Camera>();
		camera.pixelWidth = 600;
		camera.pixelHeight = 960;
		tk2dCamera tk = narrow.AddComponent<tk2dCamera>();
		tk.resolutionOverride = new[] { new tk2dCameraResolutionOverride { autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight } };
		narrow.AddComponent<CameraController>();
		narrow.SetActive(true);
		Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitWidth, tk.resolutionOverride[0].autoScaleMode);
	}

	[Fact]
	public void JudgeEndsTheRunOnEveryOtherSwipe()
	{
		Game.New();
		Game.Do("click ClassicButton", "tap");
		HashSet<(int, int, int)> left = new HashSet<(int, int, int)>(
			from kind in new[] { 0, 1 } from turn in new[] { 0, 90, 180, -90 } from wrong in new[] { 1, 2, 3 } select (kind, turn, wrong));
		for (int n = 0; left.Count > 0; n++)
		{
			Assert.True(n < 1000);
			(int kind, int turn) a = Game.Arrow();
			// Tries a wrong way not yet covered for this arrow, else 1; the 24 cases are 2 kinds
			// by 4 turns by 3 ways, and each run must fail with the counter still at 30.
			int wrong = new[] { 1, 2, 3 }.FirstOrDefault(w => left.Contains((a.kind, a.turn, w)), 1);
			left.Remove((a.kind, a.turn, wrong));
			Game.Heard();
			Assert.Contains("text Counter 30", Game.Do(Game.Swipe(wrong)));
			Assert.Contains("sound error", Game.Heard());
			Assert.Contains("sprite Failed", Game.Do("wait 2"));
			Game.Do("click AgainButton");
		}
	}

	[Fact]
	public void RecordsKeepTheBestOfEachMode()
	{
		Game.New();
		Game.Do("click ClassicButton", "tap");
		// AgainButton restarts Classic without a tap; pausing 0.5 s (30 frames) before the last
		// swipe moves the time from 0'48'' to 0'98''.
		string Classic(bool slow)
		{
			for (int i = 0; i < 29; i++) Game.Do(Game.Swipe());
			if (slow) Game.Do("wait 0.5");
			Game.Heard();
			return Game.Do(Game.Swipe());
		}
		void End(string screen, string score, string best, bool record)
		{
			Assert.Contains("text Score " + score, screen);
			Assert.Contains("text History " + best, screen);
			Assert.Equal(record, screen.Contains("NewRecord"));
			Game.Do("wait 1.1");
			Assert.Equal(record, Game.Heard().Contains("sound cheer"));
			Game.Do("click AgainButton");
		}
		// Classic keeps the lowest time, and Limit below keeps the highest count; only a record
		// shows NewRecord and plays cheer within 1.1 s.
		End(Classic(true), "0'98''", "0'98''", true);
		End(Classic(false), "0'48''", "0'48''", true);
		End(Classic(true), "0'98''", "0'48''", false);
		// A lost run shows Failed and the kept best, but no Score.
		Game.Do(Game.Swipe(1));
		string lost = Game.Do("wait 2");
		Assert.Contains("sprite Failed", lost);
		Assert.Contains("text History 0'48''", lost);
		Assert.DoesNotContain("text Score", lost);

		Game.Do("click HomeButton");
		Game.Play("LimitButton", 2);
		End(Game.Do("wait 31"), "2", "2", true);
		Game.Do(Game.Swipe());
		End(Game.Do("wait 31"), "1", "2", false);
		Game.Do(Game.Swipe(1));
		lost = Game.Do("wait 2");
		Assert.Contains("sprite Failed", lost);
		Assert.Contains("text History 2", lost);
	}
}
