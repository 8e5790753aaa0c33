/*
 * Tests Zen mode, started from the menu by Play.Mode with pf_fromGame set, so no intro plays.
 * Start waits until mgr_Zen.s_Instance reports fruitState 1. Served repeats that wait before each
 * fling, so no fling is sent before a fruit is ready. Flings are screen coordinates from the
 * bottom centre (160, 20). Scores and counters are read straight from the mgr_Zen singleton, and
 * targets are found by object name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ZenTests
	{
		/// <summary>
		/// All four flings start at (160, 20) and end at these points: Centre ends at (160, 200),
		/// Board at the right edge (320, 80), Microwave at the left edge (0, 80), and Vent at (160,
		/// 320).
		/// </summary>
		const string Centre = "fling 160 20 160 200", Board = "fling 160 20 320 80", Microwave = "fling 160 20 0 80", Vent = "fling 160 20 160 320";

		static mgr_Zen Game { get { return mgr_Zen.s_Instance; } }
		/// <summary>
		/// Extra prefs come after the pf_fromGame and news prefs that Play.Mode adds; Start fails
		/// if no fruit is ready within ten seconds.
		/// </summary>
		static Play Start(params string[] prefs) { return Play.Mode("btn_Zen", false, prefs).Until(() => Game.fruitState == 1, 10); }
		static Play Served(Play play) { return play.Until(() => Game.fruitState == 1, 5); }

		[Fact]
		public void Z1_countdown_no_timer_and_the_first_fruit()
		{
			// Play.Mode has already waited 1.6 s after the button, so at 3.1 s the countdown must
			// still show its ready animation.
			var play = Play.Mode("btn_Zen").Do("wait 1.5");
			Assert.Equal("ani_Ready", Play.Find<PackedSprite>("Countdown").CurAnimName);
			Assert.Null(Engine.Objects.FirstOrDefault(g => g.name == "Timer"));
			Served(play);
			Assert.Equal(mgr_Zen.GameMode.PlayTime, Game.myMode);
			Assert.Equal(1, Game.checkedOutFruits);
		}

		[Fact]
		public void Z2_blender_and_board_scores_follow_the_speed()
		{
			// At speed 1 a centre blender hit is worth 2 × 1000.
			var play = Start().Do(Centre, "wait 1.5");
			Assert.Equal(2 * 1000, Game.gameScore);
			// The fling waits for the cutting board's state 3; at speed 1 a board hit adds 1000,
			// taking the score from 2000 to 3000.
			Served(play).Until(() => Play.Find<Mode_Zen_CuttingBoard>("CuttingBoard").myState == 3, 5).Do(Board, "wait 4");
			Assert.Equal(3000, Game.gameScore);
			play.Do("press btn_ChangeGameConfig");
			Served(play).Do(Centre, "wait 1.5");
			// After one config press a centre hit is worth 2 × 2000, so 3000 becomes 7000.
			Assert.Equal(3000 + 2 * 2000, Game.gameScore);
		}

		[Fact]
		public void Z3_the_speed_toggle_sets_label_blenders_and_theme()
		{
			// The speed label is printed before and after one press, and its text holds a line
			// break.
			var play = Start().Do("text txt_Speed", "press btn_ChangeGameConfig", "text txt_Speed");
			Assert.True(play.Saw("txt_Speed: SPEED\n1"));
			Assert.True(play.Saw("txt_Speed: SPEED\n2"), play.Output);
			Assert.Equal(mgr_Zen.GameConfig.CONFIG_2, Game.currentConfig);
			Assert.Equal("mus_AO_Theme2", Play.Find<AudioSource>("mgr_Audio_Zen").clip.name);
			Transform blender = Play.Find<Transform>("Blender_Centre");
			play.Do("wait 3");
			Assert.NotNull(blender.GetComponent<iTween>());
			// Two more presses from CONFIG_2 bring back CONFIG_1 and the first theme.
			play.Do("press btn_ChangeGameConfig", "press btn_ChangeGameConfig");
			Assert.Equal(mgr_Zen.GameConfig.CONFIG_1, Game.currentConfig);
			Assert.Equal("mus_AO_Theme", Play.Find<AudioSource>("mgr_Audio_Zen").clip.name);
		}

		[Fact]
		public void Z4_the_cabinet_timer_brings_the_knock_and_the_buddy_scores_three_times()
		{
			var play = Start().Until(() => Game.knockActive, 15);
			Assert.Equal("ani_Knock", Play.Find<PackedSprite>("Messages").CurAnimName);
			play.Do("shake");
			Served(play);
			int before = Game.gameScore;
			// The fling goes to the upper left when currCabinet is 0 and to the upper right
			// otherwise; a buddy hit scores 3 × 1000.
			play.Do(Game.theKitchen.currCabinet == 0 ? "fling 160 20 0 260" : "fling 160 20 320 260", "wait 2.5");
			Assert.Equal(before + 3 * 1000, Game.gameScore);
		}

		[Fact]
		public void Z5_ten_hits_open_the_vent_which_scores_four_times()
		{
			var play = Start();
			// Ten centre hits are needed before the vent trigger appears within three seconds; the
			// vent then scores 4 × 1000.
			for (int i = 0; i < 10; i++) Served(play).Do(Centre, "wait 1.2");
			play.Until(() => GameObject.Find("VentTrigger"), 3);
			Served(play);
			int before = Game.gameScore;
			play.Do(Vent, "wait 1.5");
			Assert.Equal(before + 4 * 1000, Game.gameScore);
			Assert.Contains(Game.holidayFruit, Game.fruitCycle);
		}

		[Fact]
		public void Z6_a_lime_every_25000_points_and_the_nuke()
		{
			// Two presses from the start reach the speed at which four centre hits stay under
			// 25000 and a fifth passes it.
			var play = Start().Do("press btn_ChangeGameConfig", "press btn_ChangeGameConfig");
			Transform lime = Play.Find<Transform>("LimeHolder");
			for (int i = 0; i < 4; i++) Served(play).Do(Centre, "wait 1.2");
			Assert.True(lime.position.y < -10, "a lime before 25000 points");
			Served(play).Do(Centre, "wait 1.2");
			Assert.True(Game.gameScore >= 25000);
			play.Until(() => lime.position.y > -10, 3);
			Served(play);
			// The aim point moves 0.76 toward the centre. For a lime at x 3 it is 2.24, and Aimed
			// gives tilt 2.24 / 9.1 ≈ 0.246 and end x (int)(160 + 39.4) = 199.
			float limeX = lime.position.x + (lime.position.x < 0 ? 1 : -1) * 0.5f * 1.52f;
			play.Do(Play.Aimed(limeX, 9.1f, 80), "wait 1.5");
			Served(play).Do("fling 160 20 160 130", "wait 1.5");
			Served(play).Do("fling 160 20 96 130", "wait 1.5");
			Served(play).Do("press btn_OpenDoor", "wait 0.5");
			Assert.True(GameObject.Find("MicroTrigger"), "the microwave did not open");
			int before = Game.gameScore;
			// Charged again and reopened once the caught fruit cooks, the door keeps its own ten seconds.
			play.Do(Microwave).Until(() => !GameObject.Find("MicroTrigger"), 3).Do("wait 2");
			GameObject micro = Play.Find<Transform>("Microwave").gameObject;
			// SendMessage calls AddPower three times on the microwave, charging it without more
			// hits.
			for (int i = 0; i < 3; i++) micro.SendMessage("AddPower");
			play.Do("press btn_OpenDoor", "wait 9");
			// Nine seconds after the second opening the trigger must still be there, because the
			// door keeps the time of its last opening.
			Assert.True(GameObject.Find("MicroTrigger"), "the first opening's timeout closed the door");
			play.Do("wait 1");
			Assert.Equal(1, Game.nukesThisGame);
			int nuke = Game.gameScore - before;
			// The nuke gain must be a whole multiple of 1500 and at least 3000.
			Assert.True(nuke >= 500 * 3 * 2 && nuke % (500 * 3) == 0, "nuke score " + nuke);
		}

		[Fact]
		public void Z7_after_a_board_kill_the_balloon_and_its_pop()
		{
			var play = Start().Until(() => Play.Find<Mode_Zen_CuttingBoard>("CuttingBoard").myState == 3, 5).Do(Board);
			Transform balloon = Play.Find<Transform>("Balloon");
			play.Until(() => balloon.position.y < 10, 8);
			Served(play);
			// BalloonFling stays null until the balloon is reachable. For a balloon at x −3 the
			// aim is −1.4, with tilt −1.4 / 4.8 ≈ −0.292 and end x (int)113.3 = 113.
			play.Until(() => Play.BalloonFling(balloon) != null, 8);
			int before = Game.gameScore;
			play.Do(Play.BalloonFling(balloon), "wait 2");
			Assert.Equal(1, Game.balloonPops);
			Assert.Equal(before + 500, Game.gameScore);
		}

		[Fact]
		public void Z8_the_mistletoe_timer_brings_the_stocking_and_it_scores()
		{
			var play = Start();
			Mode_Zen_Stocking stocking = Play.Find<Mode_Zen_Stocking>("Stocking");
			// The wait ends once any of the stocking's fruit triggers is active; the stocking then
			// scores 5 × 1000.
			play.Until(() => stocking.fruitTriggers.Any(t => t.gameObject.active), 30);
			Served(play);
			int before = Game.gameScore;
			play.Do(Play.Aimed(stocking.transform.position.x, 7.66f, 260), "wait 1.5");
			Assert.Equal(before + 5 * 1000, Game.gameScore);
		}

		[Fact]
		public void Z9_pause_resume_restart_and_main_menu()
		{
			var play = Start().Do("key Escape");
			Assert.Equal("pnl_Pause", Game.gameMenu.CurrentPanel.name);
			// The pause panel sets Time.timeScale to 0, and a fling made while paused must not
			// count.
			Assert.Equal(0f, Time.timeScale);
			play.Do(Centre, "wait 1");
			Assert.Equal(0f, Game.gameFlings);
			play.Do("press btn_Resume", Centre, "wait 1.5");
			Assert.Equal(2000, Game.gameScore);
			play.Do("press btn_Pause", "press btn_PauseRestart", "wait 1");
			// Each count includes the first load, so 2 means one restart and one return to the
			// menu.
			Assert.Equal(2, play.Count("Loaded scene Mode_Zen"));
			play.Do("press btn_Pause", "press btn_PauseMainMenu", "wait 1");
			Assert.Equal(2, play.Count("Loaded scene Menu"));
		}

		[Fact]
		public void Z10_end_game_shows_results_and_keeps_the_high_score_unless_beaten()
		{
			// The stored 5000 beats this 2000 game, so the results show 5000 and the pref stays;
			// the second game beats 1000 and replaces it.
			var play = Start("pf_modeZen_highScore\t5000").Do(Centre, "wait 1.5", "press btn_Pause", "press btn_EndGame", "wait 3");
			Assert.True(play.Saw("Panel pnl_Results brought in"), play.Output);
			play.Do("text txt_Result_gameScore", "text txt_Result_highScore");
			Assert.True(play.Saw("txt_Result_gameScore: 2000"));
			Assert.True(play.Saw("txt_Result_highScore: HIGH  SCORE : 5000"));
			Assert.Equal("5000", play.Pref("pf_modeZen_highScore"));

			var better = Start("pf_modeZen_highScore\t1000").Do(Centre, "wait 1.5", "press btn_Pause", "press btn_EndGame", "wait 3");
			Assert.Equal("2000", better.Pref("pf_modeZen_highScore"));
		}
	}
}
