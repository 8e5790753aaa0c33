/*
 * Drives the balloon-pop mode with scripted flings, presses and waits, then checks its waves,
 * scoring, results and menus against the running manager and config, which it reads through their
 * static instances. Most checks are on manager fields or on text lines the Play object logs.
 * PopOne is the one aimed shot: it samples a flying balloon between frames and turns its predicted
 * position into a fling end point. Several later totals depend on the layout counts the first test
 * fixes: three waves of 3, 4 and 5 balloons, twelve in all.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BalloonPopTests
	{
		static mgr_BalloonPop Game { get { return mgr_BalloonPop.s_Instance; } }
		static mgr_Config_BalloonPop Config { get { return mgr_Config_BalloonPop.s_Instance; } }
		static Play Start(params string[] prefs) { return Play.Mode("btn_BalloonPop", false, prefs); }
		static Play Served(Play play) { return play.Until(() => Game.fruitState == 1, 10); }

		// A balloon flying on its path, and where it will be when a long fling reaches its depth.
		static Transform Flying()
		{
			// Looks only at the current wave's balloons (currWave counts from 1) and takes the
			// first that is active, has an iTween moving it and is below y 20. It returns null
			// when none qualify, so callers poll it.
			return Config.waves[Game.currWave - 1].balloons.Select(b => b.transform)
				.FirstOrDefault(b => b.gameObject.active && b.GetComponent<iTween>() != null && b.position.y < 20);
		}

		static void PopOne(Play play)
		{
			Served(play);
			Transform balloon = null;
			Vector3 last = Vector3.zero, velocity = Vector3.zero;
			// Velocity comes from two samples of the same balloon, taken a frame apart and assumed
			// to be 1/30 s apart. A newly found balloon's first sample only records its position.
			// The wait ends once the balloon, carried on for z/20, would be within 4 of the centre
			// line while still moving sideways faster than 0.1.
			play.Until(() =>
			{
				Transform b = Flying();
				if (b == null) return false;
				if (b != balloon) { balloon = b; last = b == null ? Vector3.zero : b.position; return false; }
				velocity = (b.position - last) / (1f / 30f);
				last = b.position;
				float arrival = b.position.z / 10f / 2f;
				float x = b.position.x + velocity.x * arrival;
				return Mathf.Abs(x) < 4 && Mathf.Abs(velocity.x) > 0.1f;
			}, 20);
			// Example: a balloon at x 1, z 40 moving at 0.5 gives reach 4 and at = 1 + 0.5 × 4 / 2
			// = 2. The end x is then 160 + 160 × (2 / 24), about 173. The clamp keeps the end
			// point within the 0 to 320 screen width.
			float reach = balloon.position.z / 10f;
			float at = balloon.position.x + velocity.x * reach / 2f;
			play.Do("fling 160 20 " + (int)(160 + 160 * Mathf.Clamp(at / (6 * reach), -1, 1)) + " 320", "wait 1");
		}

		[Fact]
		public void B1_the_waves_come_from_the_header_and_one_layout_file_each()
		{
			Start();
			// The 12-balloon totals and the 1/12 score share in later tests come from these
			// counts.
			Assert.Equal(3, Config.waves.Length);
			// One chosen layout per wave, joined by '|'. Wave one may pick either of two layouts.
			string[] layouts = Config.MasterConfiguration.Split('|');
			Assert.Equal(3, layouts.Length);
			Assert.Matches("^1_[12]$", layouts[0]);
			Assert.Equal("2_1", layouts[1]);
			Assert.Equal(new[] { 3, 4, 5 }, Config.waves.Select(w => w.balloons.Length));
			Assert.Equal("wave2_balloon4", Config.waves[1].balloons[3].name);
			Assert.Equal("Holiday", Config.waves[2].balloons[0].GetComponentsInChildren<Mode_BalloonPop_Fruit>(true)[0].tag);
		}

		[Fact]
		public void B1_layouts_stay_within_the_header_counts()
		{
			// Six fresh loads give wave one's random choice several chances to fall outside 1_1 or
			// 1_2.
			for (int run = 0; run < 6; run++)
			{
				new Play("Mode_BalloonPop").Do("wait 0.1");
				Assert.Matches(@"^1_[12]\|2_1\|3_1$", Config.MasterConfiguration);
			}
		}

		[Fact]
		public void B1_the_loaders_refuse_a_wrong_root_and_leave_a_wave_without_balloons_empty()
		{
			Assert.Throws<InvalidOperationException>(() => new BalloonPopHeader().Load(new StringReader("<SerializableWave><Balloons/></SerializableWave>")));
			Assert.Throws<InvalidOperationException>(() => new SerializableWave().Load(new StringReader("<BalloonPopHeader><waveCount>1</waveCount></BalloonPopHeader>")));
			// A wave with no Balloons element loads with Balloons left null, not an empty array.
			SerializableWave empty = new SerializableWave().Load(new StringReader("<SerializableWave></SerializableWave>"));
			Assert.Null(empty.Balloons);
		}

		[Fact]
		public void B2_each_wave_counts_down_with_its_number_and_balloon_icons()
		{
			var play = Start().Until(() => GameObject.Find("WaveNumber"), 3);
			Assert.Equal("ani_Wave1", Play.Find<PackedSprite>("WaveNumber").CurAnimName);
			Assert.Equal("ani_WaveIntro", Play.Find<PackedSprite>("Countdown").CurAnimName);
			play.Do("wait 1.6");
			Assert.Equal(3, Engine.Objects.Count(g => g.name.StartsWith("balloonIcon") && g.active));
			play.Until(() => Play.Find<PackedSprite>("Countdown").CurAnimName == "ani_Go", 3);
			play.Until(() => Game.myMode == mgr_BalloonPop.GameMode.PlayTime, 5);
			// Once play starts the countdown object is gone, so Find gives null, which a Unity
			// object's bool test reads as false.
			Assert.False(GameObject.Find("Countdown"));
		}

		[Fact]
		public void B3_balloons_go_out_on_their_timers_and_one_at_the_end_of_its_path_is_a_miss()
		{
			var play = Start().Until(() => Game.myMode == mgr_BalloonPop.GameMode.PlayTime, 10).Do("text txt_NextBalloon");
			Assert.True(play.Saw("txt_NextBalloon: 0.") || play.Saw("txt_NextBalloon: 1."), play.Output);
			// The second balloon has no iTween until its timer releases it.
			Assert.Null(Config.waves[0].balloons[1].GetComponent<iTween>());
			play.Until(() => Flying() != null, 5);
			Assert.NotNull(Flying().GetComponent<iTween>());
			play.Until(() => Game.missCounts[0] > 0, 10);
			Assert.Equal(1, Game.totBalloonMisses);

			// In the last wave, the balloons still waiting for their release are out of reach.
			play.Until(() => Game.currWave == 3 && Game.myMode == mgr_BalloonPop.GameMode.PlayTime, 40);
			// A straight centre fling hits nothing while wave three's remaining balloons still
			// wait off their paths.
			Served(play).Do("fling 160 20 160 260", "wait 1");
			Assert.Equal(0, Game.hitCounts[2]);
		}

		[Fact]
		public void B4_a_flung_fruit_pops_a_balloon_for_a_hit()
		{
			var play = Start();
			PopOne(play);
			Assert.Equal(1, Game.hitCounts[0]);
			Assert.Equal(1, Game.totBalloonHits);
			Assert.Equal(1f, Game.gameFlings);
			Assert.False(play.Saw("Can not play a disabled audio source"), play.Output);
		}

		[Fact]
		public void B5_a_wave_ends_when_every_balloon_is_popped_or_missed_and_the_last_ends_the_game()
		{
			var play = Start();
			PopOne(play);
			// A wave hands over only when its hits plus misses reach its balloon count: 3, then 4.
			// The game ends on the twelfth balloon.
			play.Until(() => Game.currWave == 2, 20);
			Assert.Equal(3, Game.hitCounts[0] + Game.missCounts[0]);
			play.Until(() => Game.currWave == 3, 20);
			Assert.Equal(4, Game.hitCounts[1] + Game.missCounts[1]);
			play.Until(() => play.Saw("Panel pnl_Results brought in"), 25);
			Assert.Equal(12, Game.totBalloonHits + Game.totBalloonMisses);
		}

		[Fact]
		public void B6_results_score_pops_and_accuracy_per_wave_and_keep_the_best()
		{
			var play = Start("pf_modeBalloonPop_highScore\t100000");
			PopOne(play);
			play.Until(() => play.Saw("Panel pnl_Results brought in"), 60);
			// One pop in twelve balloons with one fling: 0.95 x 1/12 + 0.05 for full accuracy.
			int expected = Mathf.FloorToInt((0.95f * 1f / 12f + 0.05f) * 1000000);
			play.Do("text txt_Result_gameScore", "text txt_Result_totalHits", "text txt_Result_totalMisses", "text txt_Result_accuracyPercent", "text txt_Wave1_Hits", "text txt_Wave1_Misses");
			// Here that is (0.0792 + 0.05) × 1000000, about 129166 once floored.
			Assert.True(play.Saw("txt_Result_gameScore: " + expected), play.Output);
			Assert.True(play.Saw("txt_Result_totalHits: 1"));
			// Eleven misses are twelve balloons less the one pop. Wave one's two misses are its
			// three balloons less that pop.
			Assert.True(play.Saw("txt_Result_totalMisses: 11"));
			Assert.True(play.Saw("txt_Result_accuracyPercent: 100.0"));
			Assert.True(play.Saw("txt_Wave1_Hits: 1"));
			Assert.True(play.Saw("txt_Wave1_Misses: 2"));
			Assert.Equal(expected.ToString(), play.Pref("pf_modeBalloonPop_highScore"));
			// The back key during the page's slide is ignored.
			play.Do("press btn_WaveBreakdown", "key Escape", "wait 1");
			// The Menu scene still has only one load, so the escape did nothing. Page2 at the
			// origin shows the slide finished anyway.
			Assert.Equal(1, play.Count("Loaded scene Menu"));
			Assert.Equal(Vector3.zero, Play.Find<Transform>("Page2").localPosition);
			play.Do("press btn_BackToPage1", "wait 1");
			Assert.Equal(Vector3.zero, Play.Find<Transform>("Page1").localPosition);
			// The back key leaves the results once.
			var back = (Delegate)typeof(mgr_AndroidInput).GetField("hardwareBackButtonInputDelegate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mgr_AndroidInput.s_Instance);
			// The input manager's private back-button delegate is read by reflection to show the
			// results screen subscribed exactly once.
			Assert.Single(back.GetInvocationList(), d => d.Target is Mode_BalloonPop_Results);
			play.Do("key Escape", "wait 1");
			Assert.Equal(2, play.Count("Loaded scene Menu"));

			// A run with no flings ends below the stored 900000, so the stored score must stay.
			var worse = Start("pf_modeBalloonPop_highScore\t900000");
			worse.Until(() => worse.Saw("Panel pnl_Results brought in"), 60);
			Assert.Equal("900000", worse.Pref("pf_modeBalloonPop_highScore"));
		}

		[Fact]
		public void B7_pause_resume_restart_and_main_menu()
		{
			var play = Start().Until(() => Game.myMode == mgr_BalloonPop.GameMode.PlayTime, 10).Do("press btn_Pause");
			Assert.Equal("pnl_Pause", Game.gameMenu.CurrentPanel.name);
			Assert.Equal(0f, Time.timeScale);
			play.Do("press btn_Resume");
			// Resuming puts back a time scale of 2, the scale this mode runs at.
			Assert.Equal(2f, Time.timeScale);
			// Escape reopens the pause panel, and its restart button loads the mode scene a second
			// time.
			play.Do("key Escape", "press btn_PauseRestart", "wait 1");
			Assert.Equal(2, play.Count("Loaded scene Mode_BalloonPop"));
			play.Until(() => Game.myMode == mgr_BalloonPop.GameMode.PlayTime, 10).Do("key Menu", "press btn_PauseMainMenu", "wait 1");
			Assert.Equal(2, play.Count("Loaded scene Menu"));
		}
	}
}
