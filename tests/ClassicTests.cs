/*
 * Plays classic mode with scripted flings, presses, shakes and waits, and checks scoring, levels,
 * the timer, bonuses, pause, results and sharing. Every fling starts at the bottom centre of the
 * 320 × 480 screen, so its end point picks the target. Start waits for the first fruit and Served
 * for each next one before a throw. Scores are read from manager fields or logged HUD text.
 * HudSeconds turns the HUD clock into seconds, so a time bonus can be checked within a window that
 * allows for time running off during the waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ClassicTests
	{
		// Flings from the bottom centre of the screen (320 x 480): the end point picks the target.
		const string Centre = "fling 160 20 160 200", Left = "fling 160 20 80 200", Right = "fling 160 20 240 200";
		/// <summary>
		/// The two bank shots aim at a wall, so the fruit rebounds into a blender. Board and
		/// Microwave aim low, at either side.
		/// </summary>
		const string BankOffDoor = "fling 160 20 320 200", Board = "fling 160 20 320 80", Microwave = "fling 160 20 0 80";
		const string Vent = "fling 160 20 160 320", BankOffVent = "fling 160 20 280 320";

		static mgr_Game Game { get { return mgr_Game.s_Instance; } }
		static Play Start() { return Play.Mode("btn_Classic").Until(() => Game.fruitState == 1, 10); }
		static Play Served(Play play) { return play.Until(() => Game.fruitState == 1, 5); }

		[Fact]
		public void C1_countdown_then_the_timer_and_the_first_fruit()
		{
			// Each countdown step is checked 1.5 s apart. When Go shows, the clock reads its full
			// 1:40, which is 100 s.
			var play = Play.Mode("btn_Classic").Do("wait 1.5");
			PackedSprite countdown = Play.Find<PackedSprite>("Countdown");
			Assert.Equal("ani_Ready", countdown.CurAnimName);
			play.Do("wait 1.5");
			Assert.Equal("ani_Set", countdown.CurAnimName);
			play.Do("wait 1.5");
			Assert.Equal("ani_Go", countdown.CurAnimName);
			Assert.Equal("1:40", Play.Find<SpriteText>("txt_Time").Text);
			play.Do("wait 1.6", "text txt_Time");
			Assert.False(GameObject.Find("Countdown"));
			// Either 1:39 or 1:38 is accepted, since a tick can fall on either side of the wait.
			Assert.True(play.Saw("txt_Time: 1:39") || play.Saw("txt_Time: 1:38"), play.Output);
			Served(play);
			Assert.Equal(1, Game.checkedOutFruits);
		}

		[Fact]
		public void C2_each_blender_scores_its_value_and_a_bank_shot_half_again()
		{
			// Scores build as 200 for the centre blender, then +100 for the left (300). The door
			// bank shot adds 450, half again on 300 (750), and the vent bank shot adds 450 more
			// (1200).
			var play = Start().Do(Centre, "wait 1.5");
			Assert.Equal(2 * 100, Game.gameScore);
			Served(play).Do(Left, "wait 1.5");
			Assert.Equal(300, Game.gameScore);
			Served(play).Do(BankOffDoor, "wait 1.5", "text txt_Score");
			Assert.True(play.Saw("txt_Score: 750"), play.Output);
			Served(play).Do(BankOffVent, "wait 1.5");
			Assert.Equal(1200, Game.gameScore);
			Assert.Equal(4, Game.gameKills);
			Assert.Equal(4, Game.gameFlings);
		}

		[Fact]
		public void C2_a_miss_is_reset_by_the_wall_and_the_next_fruit_served()
		{
			var play = Start();
			GameObject fruit = Engine.Objects.First(g => g.active && g.GetComponent<Fruit>() != null && g.GetComponent<Fruit>().myState == 1);
			// A fling to y 400 passes every target. The fruit is switched off without scoring.
			play.Do("fling 160 20 160 400", "wait 2");
			Assert.False(fruit.active);
			Assert.Equal(0, Game.gameScore);
			Served(play);
			// The count is still 1, so the missed fruit was returned before the next was served.
			Assert.Equal(1, Game.checkedOutFruits);
		}

		[Fact]
		public void C2_each_kind_of_fruit_is_welcomed_and_answers_once()
		{
			var play = Start();
			var answers = new System.Collections.Generic.Dictionary<string, int>();
			// Each of six serves is watched for 75 frames of about 1/30 s, roughly 2.5 s, for its
			// own welcome clip.
			for (int serve = 0; serve < 6; serve++)
			{
				Fruit fruit = Engine.Objects.First(g => g.active && g.GetComponent<Fruit>() != null && g.GetComponent<Fruit>().myState == 1).GetComponent<Fruit>();
				bool answered = false;
				for (int frame = 0; frame < 75; frame++)
				{
					play.Do("wait 0.0333");
					answered |= fruit.audio.isPlaying && fruit.audio.clip.name == "vo_" + fruit.tag + "_Welcome";
				}
				// Welcomes are tallied per fruit tag. A kind served twice that was welcomed both
				// times reaches 2 and fails the final check.
				if (answered) answers[fruit.tag] = answers.TryGetValue(fruit.tag, out int n) ? n + 1 : 1;
				Served(play.Do("fling 160 20 160 400", "wait 2"));
			}
			Assert.NotEmpty(answers);
			Assert.All(answers.Values, n => Assert.Equal(1, n));
		}

		[Fact]
		public void C2_a_weak_or_slow_swipe_flings_nothing()
		{
			// A 10-pixel swipe is too short. The second swipe covers Centre's path with an extra
			// argument of 1, which the test treats as slow. Neither counts as a fling, and the
			// fruit stays ready.
			var play = Start().Do("fling 160 20 160 30", "fling 160 20 160 200 1", "wait 1");
			Assert.Equal(0f, Game.gameFlings);
			Assert.Equal(1, Game.fruitState);
		}

		[Fact]
		public void C3_the_cutting_board_kills_a_fruit_for_its_value_and_a_hundred_a_level()
		{
			// The board must reach state 3 first. The kill then scores the fruit's 100 plus 100
			// for level 1.
			var play = Start().Until(() => Play.Find<CuttingBoard>("CuttingBoard").myState == 3, 5).Do(Board, "wait 4");
			Assert.Equal(100 + 100, Game.gameScore);
			Assert.Equal(1, Game.killCounts.Sum());
		}

		static int HudSeconds()
		{
			string[] parts = Play.Find<SpriteText>("txt_Time").Text.Split(':');
			// An empty minute field counts as 0, so ":45" gives 45 and "1:40" gives 100.
			return (parts[0] == "" ? 0 : int.Parse(parts[0])) * 60 + int.Parse(parts[1]);
		}

		[Fact]
		public void C4_reaching_the_gate_levels_up_with_bonus_time_and_the_next_fruit()
		{
			// The second right throw reaches the gate. The 10 s bonus is allowed 3 s of drift over
			// the waits.
			var play = Start().Do(Right, "wait 1.2");
			Served(play);
			int before = HudSeconds();
			play.Do(Right, "wait 2", "text bar_Level");
			Assert.Equal(2, Game.currLevel);
			Assert.True(play.Saw("bar_Level: LEVEL : 2"), play.Output);
			// The check is by reference: level two swaps in the level-two fruit set itself.
			Assert.Same(Game.lvl2Fruits, Game.currLvlFruits);
			Assert.InRange(HudSeconds(), before + 10 - 3, before + 10);
		}
	

		[Fact]
		public void C5_the_knock_at_half_progress_a_shake_opens_the_cabinet_and_the_buddy_gives_time()
		{
			var play = Start().Do(Right, "wait 1.5");
			// The buddy shot aims at the screen edge on the knocking cabinet's side, where
			// currCabinet 0 is left.
			Assert.Equal("ani_Knock", Play.Find<PackedSprite>("Messages").CurAnimName);
			play.Until(() => Game.knockActive, 3);
			string atBuddy = Game.theKitchen.currCabinet == 0 ? "fling 160 20 0 260" : "fling 160 20 320 260";
			Served(play);
			int before = HudSeconds();
			play.Do(atBuddy, "wait 2.5");
			Assert.True(HudSeconds() <= before, "the shut cabinet let the fruit through");
			// A shake answers the knock and opens the cabinet (kitchen state 3). The next shot
			// gives the 5 s buddy bonus.
			play.Do("shake");
			Assert.False(Game.knockActive);
			Assert.Equal(3, Game.theKitchen.myState);
			Served(play);
			before = HudSeconds();
			play.Do(atBuddy, "wait 2.5");
			Assert.Equal("ani_BuddyBonus", Play.Find<PackedSprite>("Messages").CurAnimName);
			Assert.InRange(HudSeconds(), before + 5 - 3, before + 5);
			// Back in state 1 the cabinet is shut again, and a shot gains nothing.
			play.Until(() => Game.theKitchen.myState == 1, 5);
			Served(play);
			before = HudSeconds();
			play.Do(atBuddy, "wait 2.5");
			Assert.True(HudSeconds() <= before, "the shut cabinet let the fruit through");
		}

		[Fact]
		public void C5_the_cabinet_buttons_open_only_the_cabinet_that_knocked()
		{
			var play = Start().Do(Right, "wait 1.5").Until(() => Game.knockActive, 3);
			int knocked = Game.theKitchen.currCabinet;
			// The other cabinet's button leaves the knock standing. Only the knocking side's
			// button clears it.
			play.Do(knocked == 0 ? "press btn_CabinetRight" : "press btn_CabinetLeft");
			Assert.True(Game.knockActive);
			play.Do(knocked == 0 ? "press btn_CabinetLeft" : "press btn_CabinetRight");
			Assert.False(Game.knockActive);
		}

		[Fact]
		public void C6_ten_hits_in_a_row_open_the_vent_which_scores_four_times_and_brings_the_holiday_fruit()
		{
			var play = Start();
			for (int i = 0; i < 10; i++) Served(play).Do(Centre, "wait 1.2");
			play.Until(() => GameObject.Find("VentTrigger"), 3);
			Served(play);
			int before = Game.gameScore;
			play.Do(Vent, "wait 1.5");
			// A vent shot scores four times the 100 a centre hit gives here, shows the mega-bonus
			// message and adds the holiday fruit to the level's set.
			Assert.Equal(before + 4 * 100, Game.gameScore);
			Assert.Equal("ani_MegaBonus", Play.Find<PackedSprite>("Messages").CurAnimName);
			Assert.Contains(Game.holidayFruit, Game.currLvlFruits);
		}

		[Fact]
		public void C7_the_lime_and_the_cells_power_the_microwave_and_its_nuke_scores()
		{
			var play = Start();
			Transform lime = Play.Find<Transform>("LimeHolder");
			// The lime waits below y −10 until it appears. Up to six centre throws are made to
			// bring it out.
			for (int i = 0; i < 6 && lime.position.y < -10; i++) Served(play).Do(Centre, "wait 1.2");
			Served(play);
			// The aim is half of 1.52 in from the lime's x, toward the centre. A hit sends the
			// lime below −10 again.
			float limeX = lime.position.x + (lime.position.x < 0 ? 1 : -1) * 0.5f * 1.52f;
			play.Do(Play.Aimed(limeX, 9.1f, 80), "wait 1.5");
			Assert.True(lime.position.y < -10, "the lime was not hit");
			Served(play).Do("fling 160 20 160 130", "wait 1.5");
			Served(play).Do("fling 160 20 96 130", "wait 1.5");
			Assert.Equal("anim4", Play.Find<PackedSprite>("NukeButton").CurAnimName);
			// Opening the door brings out the microwave trigger, which the low left fling reaches.
			Served(play).Do("press btn_OpenDoor", "wait 0.5");
			Assert.True(GameObject.Find("MicroTrigger"));
			int before = Game.gameScore, level = Game.currLevel;
			play.Do(Microwave, "wait 11");
			// The nuke scores 500 a level for the microwave's fruit and each fruit on the board it fries.
			Assert.Equal(1, Game.nukesThisGame);
			int nuke = Game.gameScore - before;
			// Example: at level 2 the nuke must add a multiple of 1000, and at least 2000.
			Assert.True(nuke >= 500 * level * 2 && nuke % (500 * level) == 0, "nuke score " + nuke);
		}

		[Fact]
		public void C8_after_a_board_kill_the_balloon_comes_and_popping_it_drops_the_rider_and_gives_time()
		{
			// BalloonFling gives null until the balloon can be reached, so the test polls it after
			// the balloon drops below y 10.
			var play = Start().Until(() => Play.Find<CuttingBoard>("CuttingBoard").myState == 3, 5).Do(Board);
			Transform balloon = Play.Find<Transform>("Balloon");
			play.Until(() => balloon.position.y < 10, 8);
			Served(play);
			play.Until(() => Play.BalloonFling(balloon) != null, 8);
			int before = HudSeconds();
			play.Do(Play.BalloonFling(balloon), "wait 2");
			// The pop counts once, lifts the balloon above y 10 and adds 5 s, allowing 3 s of
			// drift.
			Assert.Equal(1, Game.balloonPops);
			Assert.True(balloon.position.y > 10);
			Assert.InRange(HudSeconds(), before + 5 - 3, before + 5);
		}

		[Fact]
		public void C9_the_mistletoe_timer_brings_the_stocking_and_a_fruit_in_it_gives_the_holiday_score()
		{
			var play = Start();
			Stocking stocking = Play.Find<Stocking>("Stocking");
			Mistletoe mistletoe = Play.Find<Mistletoe>("Mistletoe");
			play.Until(() => mistletoe.MistletoeSystemActive, 30).Do("wait 0.5");
			// The mistletoe bobs half a unit above its spot.
			Assert.InRange((mistletoe.transform.localPosition - mistletoe.spawnPositions[mistletoe.MistletoeSpawnIndex]).magnitude, 0, 0.51f);
			// Fruit landing in the stocking scores five times 100, which is 500.
			play.Until(() => stocking.fruitTriggers.Any(t => t.gameObject.active), 30);
			Served(play);
			int before = Game.gameScore;
			play.Do(Play.Aimed(stocking.transform.position.x, 7.66f, 260), "wait 1.5");
			Assert.Equal(before + 5 * 100, Game.gameScore);
		}

		[Fact]
		public void C9_a_zone_shut_before_the_mistletoe_shows_ends_its_round()
		{
			var play = Start();
			Mistletoe mistletoe = Play.Find<Mistletoe>("Mistletoe");
			play.Until(() => mistletoe.MistletoeSystemActive, 30);
			// Closing the mistletoe's own zone by its spawn index ends the round: within 2 s it is
			// inactive, hidden and parked at y 1000.
			mgr_Game.EndMistletoeGamePlay(mistletoe.MistletoeSpawnIndex);
			play.Do("wait 2");
			Assert.False(mistletoe.MistletoeSystemActive);
			Assert.False(mistletoe.renderer.enabled);
			Assert.Equal(1000f, mistletoe.transform.localPosition.y);
		}

		[Fact]
		public void C10_time_up_ends_the_game_with_results_and_the_high_score()
		{
			// One hit (200) and one miss give 50 PCT. accuracy. A 106 s wait outlasts the 100 s
			// timer.
			var play = Start().Do(Centre, "wait 1.5");
			Served(play).Do("fling 160 20 160 400", "wait 106");
			Assert.True(play.Saw("Panel pnl_Results brought in"), play.Output);
			// The hurry-up punch of the HUD's time ends with the timer.
			Transform time = Play.Find<Transform>("txt_Time");
			Assert.Null(time.GetComponent<iTween>());
			Assert.Equal(Vector3.one, time.localScale);
			play.Do("text txt_Result_gameScore", "text txt_Result_overallKills", "text txt_Result_accuracy", "text txt_Result_level");
			Assert.True(play.Saw("txt_Result_gameScore: 200"));
			Assert.True(play.Saw("txt_Result_overallKills: 1"));
			Assert.True(play.Saw("txt_Result_accuracy: 50  PCT."));
			Assert.True(play.Saw("txt_Result_level: LVL : 1"));
			// The results store the new high score and level and add this game's one kill to the
			// total-kills pref.
			Assert.Equal("200", play.Pref("pf_highScore"));
			Assert.Equal("1", play.Pref("pf_highLevel"));
			Assert.Equal("1", play.Pref("pf_ach_total_gameKills"));
			play.Do("press btn_ResultsMainMenu");
			// pf_fromGame is set before the Menu scene loads. The main menu then comes in at once
			// and shows the new high score.
			Assert.Equal("1", play.Pref("pf_fromGame"));
			play.Do("wait 1");
			Assert.Equal(2, play.Count("Loaded scene Menu"));
			play.Do("wait 1");
			Assert.True(play.Saw("Panel pnl_MainMenu brought in at once"));
			Assert.Equal("200", Play.Find<SpriteText>("txt_HighScore").Text);
		}

		[Fact]
		public void C10_a_catch_after_the_buzzer_that_reaches_the_gate_extends_play()
		{
			var play = Start();
			for (int i = 0; i < 2; i++) Served(play).Do(Centre, "wait 1.2");
			System.Reflection.FieldInfo timeLeft = typeof(Timer).GetField("timeLeft", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			Timer timer = Play.Find<Timer>("Timer");
			// After two centre hits, a third is thrown with under 1.4 s left, read by reflection
			// from the private timeLeft. It lands after the buzzer, and the test expects it to
			// reach the gate.
			Served(play).Until(() => (float)timeLeft.GetValue(timer) < 1.4f, 110).Do(Centre);
			play.Until(() => Game.timerExpired, 2);
			play.Do("wait 1.5");
			Assert.Equal(2, Game.currLevel);
			Assert.Equal(mgr_Game.GameMode.PlayTime, Game.myMode);
			// The level-up bonus lifts the time above 5, and 3 s later there are still no results.
			Assert.True((float)timeLeft.GetValue(timer) > 5, "no bonus time after the buzzer");
			play.Do("wait 3");
			Assert.False(play.Saw("Panel pnl_Results brought in"));
		}

		[Fact]
		public void C10_a_lower_score_keeps_the_high_score()
		{
			// The stored 5000 and level 4 beat a one-hit game's 200 and level 1, so both prefs
			// stay.
			var play = Play.Mode("btn_Classic", false, "pf_highScore\t5000", "pf_highLevel\t4").Until(() => Game.fruitState == 1, 10).Do(Centre, "wait 106");
			play.Do("text txt_Result_highScore");
			Assert.True(play.Saw("txt_Result_highScore: HIGH  SCORE : 5000"), play.Output);
			Assert.Equal("5000", play.Pref("pf_highScore"));
			Assert.Equal("4", play.Pref("pf_highLevel"));
		}

		[Fact]
		public void C11_pause_stops_time_and_flings_and_resume_runs_them_again()
		{
			var play = Start().Do("press btn_Pause");
			Assert.Equal("pnl_Pause", Game.gameMenu.CurrentPanel.name);
			// While paused, a fling counts nothing and the HUD clock does not move.
			Assert.Equal(0f, Time.timeScale);
			string time = Play.Find<SpriteText>("txt_Time").Text;
			play.Do(Centre, "wait 2");
			Assert.Equal(0f, Game.gameFlings);
			Assert.Equal(time, Play.Find<SpriteText>("txt_Time").Text);
			play.Do("press btn_Resume");
			Assert.Equal("pnl_Game", Game.gameMenu.CurrentPanel.name);
			Assert.Equal(2f, Time.timeScale);
			play.Do(Centre, "wait 1.5");
			Assert.Equal(200, Game.gameScore);
			// Escape, the Menu key and the pause event each reopen the pause panel, four times in
			// all counting the first press. The resume event leaves the scale at 0.
			play.Do("key Escape", "press btn_Resume", "key Menu", "press btn_Resume", "pause", "resume");
			Assert.Equal(4, play.Count("Panel pnl_Pause brought in"));
			Assert.Equal(0f, Time.timeScale);
			play.Do("press btn_PauseRestart", "wait 1");
			Assert.Equal(2, play.Count("Loaded scene Mode_Classic"));
			Assert.Equal(2f, Time.timeScale);
		}

		[Fact]
		public void C12_the_results_are_posted_to_twitter_with_that_games_score()
		{
			// The post carries the finished game's 200. A second press posts again but asks for
			// sign-in only once.
			var play = Start().Do(Centre, "wait 106", "press btn_Twitter", "wait 0.1");
			Assert.True(play.Saw("Panel pnl_Results brought in"));
			Assert.Equal(200, Game.gameScore);
			Assert.True(play.Saw("Twitter post: I scored 200 playing"), play.Output);
			Assert.True(play.Saw("Post Complete"));
			play.Do("press btn_Twitter");
			Assert.Equal(2, play.Count("Twitter post: I scored 200 playing"));
			Assert.Equal(1, play.Count("Twitter sign-in asked for"));
			Assert.False(GameObject.Find("btn_Facebook"));
		}
	}
}
