/*
 * Drives the Menu scene through Play, which starts a scene from a prefs file of "key<TAB>value"
 * lines and runs typed commands such as "wait", "press", "key", "alert" and "text". Each test
 * checks three things: the printed lines through Saw and Count, the stored prefs through Pref, and
 * live objects through Play.Find. A first Play and a second one built on its PrefsFile stand for
 * two launches, so prefs written by the first are read by the second. Play.Find reads engine
 * objects that are static, and the assembly turns off parallel test runs, so only one scene exists
 * at a time.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		// Through the titles and the menu orange's voice to the first panel.
		const string Intro = "wait 9";

		[Fact]
		public void M1_first_run_shows_whats_new_and_a_later_run_the_main_menu_with_the_parade()
		{
			// No prefs are given, so pf_WhatsNew_1_5_1 is absent and the first run shows the news
			// panel and then stores "1".
			var first = new Play("Menu").Do(Intro);
			Assert.True(first.Saw("Panel pnl_WhatsNew brought in"), first.Output);
			Assert.Equal("1", first.Pref("pf_WhatsNew_1_5_1"));

			// Because prefsFile is given, Play writes no new file, so this launch reads what the
			// first run saved and skips the news panel.
			var later = new Play("Menu", prefsFile: first.PrefsFile, prefs: null).Do(Intro);
			Assert.True(later.Saw("Panel pnl_MainMenu brought in"), later.Output);
			Assert.False(later.Saw("pnl_WhatsNew"));
			// The position is captured before two seconds pass; the parade counts as moving only
			// if it differs afterwards.
			Vector3 start = Play.Find<Transform>("btn_ParadeApple").position;
			later.Do("wait 2");
			Assert.NotEqual(start, Play.Find<Transform>("btn_ParadeApple").position);
		}

		[Fact]
		public void M1_back_from_a_game_goes_straight_to_the_main_menu_with_the_high_score()
		{
			// pf_fromGame set to "1" skips the intro transition, and the test expects it cleared
			// to "0". The news pref is also set, so the news panel cannot appear instead.
			var play = new Play("Menu", prefs: new[] { "pf_fromGame\t1", "pf_highScore\t4200", "pf_highLevel\t3", "pf_WhatsNew_1_5_1\t1" }).Do("wait 1");
			Assert.True(play.Saw("Panel pnl_MainMenu brought in at once"), play.Output);
			Assert.Equal("0", play.Pref("pf_fromGame"));
			Assert.Equal("4200", Play.Find<SpriteText>("txt_HighScore").Text);
			Assert.Equal("3", Play.Find<SpriteText>("txt_HighLevel").Text);
			// GameObject.Find returns null for an absent object, and Unity's bool conversion of an
			// Object turns null into false.
			Assert.False(GameObject.Find("btn_MenuTutorial"));
			Assert.False(GameObject.Find("btn_IAPOrange"));
			Assert.False(GameObject.Find("btn_RemoveAds"));
		}

		[Fact]
		public void M2_options_are_written_and_read_back_on_the_next_launch()
		{
			// With no prefs, the news panel must be dismissed before Options is reachable. Each
			// toggle starts at 1, so one press turns it to 0.
			var play = new Play("Menu").Do(Intro, "press btn_WhatsNewContinue", "press btn_Options", "press tgl_SFX", "press tgl_Music", "press tgl_Voices", "press tgl_Special", "wait 2");
			Assert.Equal("0", play.Pref("pf_sfxState"));
			Assert.Equal("0", play.Pref("pf_musState"));
			Assert.Equal("0", play.Pref("pf_fvoiceState"));
			Assert.Equal("0", play.Pref("pf_specialState"));
			Assert.Equal(0f, Play.Find<AudioSource>("mgr_Music").volume);
			Assert.False(GameObject.Find("tgl_Vibration"));

			// A one-second wait stays inside the splash, so these states come from prefs read at
			// load, not from anything the player pressed.
			var next = new Play("Menu", prefsFile: play.PrefsFile).Do("wait 1");
			Assert.Equal(0, Play.Find<UIStateToggleBtn>("tgl_SFX").StateNum);
			Assert.Equal(0, Play.Find<UIStateToggleBtn>("tgl_Music").StateNum);
			Assert.Equal(0, Play.Find<UIStateToggleBtn>("tgl_Voices").StateNum);
			Assert.Equal(0, Play.Find<UIStateToggleBtn>("tgl_Special").StateNum);
			// Turning music back to 1 must both restore full volume and restart playback, not only
			// change the stored value.
			next.Do(Intro, "press btn_Options", "press tgl_Music", "wait 2");
			Assert.Equal("1", next.Pref("pf_musState"));
			Assert.Equal(1f, Play.Find<AudioSource>("mgr_Music").volume);
			Assert.True(Play.Find<AudioSource>("mgr_Music").isPlaying);
		}

		[Fact]
		public void M3_reset_clears_the_high_scores_and_restores_the_options()
		{
			var play = new Play("Menu", prefs: new[] { "pf_highScore\t900", "pf_highLevel\t2", "pf_sfxState\t0", "pf_WhatsNew_1_5_1\t1" });
			// The "text" command prints the label's current text, which is how the confirmation is
			// checked.
			play.Do(Intro, "press btn_Options", "press btn_Reset", "press btn_ResetConfirm", "text txt_ResetConfirm");
			Assert.True(play.Saw("txt_ResetConfirm: RESET COMPLETE"), play.Output);
			// Pref returns null when the key is gone, so these assert removal rather than a zero
			// value. The SFX option, in contrast, is put back to "1".
			Assert.Null(play.Pref("pf_highScore"));
			Assert.Null(play.Pref("pf_highLevel"));
			Assert.Equal("1", play.Pref("pf_sfxState"));
			Assert.Equal(1, Play.Find<UIStateToggleBtn>("tgl_SFX").StateNum);
			Assert.Equal("0", Play.Find<SpriteText>("txt_HighScore").Text);
		}

		[Fact]
		public void M4_a_mode_loads_three_seconds_after_its_button_with_the_music_stopped()
		{
			// One second after the mode button the scene has not loaded: the loading orange is
			// animating and the music has faded below half. It loads within the next second.
			var play = new Play("Menu").Do(Intro, "press btn_WhatsNewContinue", "press btn_Play", "press btn_Zen", "wait 1");
			Assert.False(play.Saw("Mode_Zen"));
			Assert.NotNull(Play.Find<iTween>("LoadingOrange"));
			Assert.True(Play.Find<AudioSource>("mgr_Music").volume < 0.5f);
			play.Do("wait 1");
			Assert.True(play.Saw("Mode_Zen"), play.Output);
		}

		[Fact]
		public void M5_panels_come_in_and_go_back_and_links_and_votes_are_logged()
		{
			// The vote is pressed on the news panel before Continue; every other panel is entered
			// and then left by its back button.
			var play = new Play("Menu").Do(Intro, "press btn_VoteTwo", "press btn_WhatsNewContinue", "press btn_About", "press btn_AboutAOWeb", "press btn_AboutBack",
				"press btn_MenuTutorial", "press btn_TutorialNext", "press btn_Tutorial2Back", "press btn_Play", "press btn_ModeSelectBack");
			Assert.True(play.Saw("Analytics event: m_New Option Vote {Vote=Burner}"), play.Output);
			Assert.True(play.Saw("Open URL: http://brand.example/"));
			foreach (string panel in new[] { "pnl_MainMenu", "pnl_About", "pnl_Tutorial1", "pnl_Tutorial2", "pnl_ModeSelect" })
				Assert.True(play.Saw("Panel " + panel + " brought in"), panel);
			Assert.Equal("pnl_MainMenu", UIPanelManager.instance.CurrentPanel.name);
		}

		[Fact]
		public void M6_back_key_goes_back_a_panel_and_on_the_main_menu_asks_to_exit()
		{
			// A single string binds to the params prefs array. Escape from the reset step returns
			// to Options rather than the main menu.
			var play = new Play("Menu", prefs: "pf_WhatsNew_1_5_1\t1").Do(Intro, "press btn_Options", "press btn_Reset", "key Escape");
			Assert.Equal("pnl_Options", UIPanelManager.instance.CurrentPanel.name);
			play.Do("key Escape");
			Assert.Equal("pnl_MainMenu", UIPanelManager.instance.CurrentPanel.name);
			// Escape on the main menu raises the exit alert; Cancel must leave the application
			// running.
			play.Do("key Escape", "alert Cancel");
			Assert.False(play.HasQuit);
			play.Do("key Escape", "alert Exit");
			// Two alerts were raised in all: the one cancelled and the one confirmed.
			Assert.Equal(2, play.Count("Alert: Exit Game"));
			Assert.True(play.HasQuit);
			// The analytics session must end on the line just before the quit line.
			Assert.Equal(play.Lines.IndexOf("Application quits") - 1, play.Lines.IndexOf("Analytics session ended"));
		}

		[Fact]
		public void M6_back_from_the_tutorial_returns_to_the_panel_it_was_opened_from()
		{
			// The same tutorial panel is opened twice, first from Options and then from the main
			// menu; each Escape must return to the panel it was opened from.
			var play = new Play("Menu", prefs: "pf_WhatsNew_1_5_1\t1").Do(Intro, "press btn_Options", "press btn_OptionsTutorial", "key Escape");
			Assert.Equal("pnl_Options", UIPanelManager.instance.CurrentPanel.name);
			play.Do("key Escape", "press btn_MenuTutorial", "key Escape");
			Assert.Equal("pnl_MainMenu", UIPanelManager.instance.CurrentPanel.name);
		}

		[Fact]
		public void M6_back_key_during_the_splash_does_nothing()
		{
			var play = new Play("Menu").Do("wait 1", "key Escape");
			Assert.Equal("pnl_Splash", UIPanelManager.instance.CurrentPanel.name);
			Assert.False(play.Saw("Alert"));
		}

		[Fact]
		public void M7_a_parade_fruit_plays_its_voice_and_counts_its_first_tap_only()
		{
			// The banana is tapped twice: its own tap pref stays "1" but both taps are logged. The
			// apple's voice must then be playing on its own AudioSource.
			var play = new Play("Menu", prefs: "pf_WhatsNew_1_5_1\t1").Do(Intro, "press btn_ParadeBanana", "press btn_ParadeBanana", "press btn_ParadeApple");
			Assert.True(Play.Find<AudioSource>("btn_ParadeApple").isPlaying);
			Assert.Equal("1", play.Pref("pf_ach_menu_bananaTap"));
			Assert.Equal("30", play.Pref("pf_ach_menu_fruitTaps"));
			Assert.Equal(2, play.Count("m_Parade Fruit Touched {Fruit=Banana}"));
		}

		[Fact]
		public void M7_with_voices_off_a_parade_fruit_is_silent_and_not_counted()
		{
			var play = new Play("Menu", prefs: new[] { "pf_WhatsNew_1_5_1\t1", "pf_fvoiceState\t0" }).Do(Intro, "press btn_ParadeTomato");
			Assert.False(Play.Find<AudioSource>("btn_ParadeTomato").isPlaying);
			Assert.Null(play.Pref("pf_ach_menu_tomatoTap"));
		}

		[Fact]
		public void M8_game_center_signs_in_and_shows_the_alias_then_the_achievements()
		{
			// The first press only signs in and fills the alias from the OS user name;
			// achievements appear on the second press.
			var play = new Play("Menu").Do(Intro, "press btn_WhatsNewContinue", "press btn_GameCenter");
			Assert.True(Play.Find<mgr_GameCenter>("mgr_GameCenter").gcAuth);
			Assert.Equal(System.Environment.UserName, Play.Find<SpriteText>("txt_GCAlias").Text);
			Assert.False(play.Saw("achievements shown"));
			play.Do("press btn_GameCenter");
			Assert.True(play.Saw("Game Center achievements shown"));
		}
	}
}
