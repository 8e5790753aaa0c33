/*
 * Checks the lite build: banner requests, the shorter classic timer, and the remove-ads purchase
 * and restore paths. The billing plug-in's answers come from the tests themselves. Each test
 * starts with lite set, reads logged lines such as banner requests, alerts and progress-dialog
 * closes, and checks the purchased flag in the stored prefs. Raise invokes the plug-in's private
 * static event delegates through reflection, so a test answers a pending purchase or query at a
 * moment it chooses.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LiteTests
	{
		const string ToMainMenu = "wait 9";

		// A test's own billing answer: raises the plug-in's event as the device would.
		static void Raise(Type type, string eventName, params object[] args)
		{
			// The event's backing field is null when nothing has subscribed, so a listener must be
			// in place. DynamicInvoke passes args to every subscriber.
			var handler = (Delegate)type.GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			handler.DynamicInvoke(args);
		}

		[Fact]
		public void L1_banner_orange_voice_and_an_unpaid_remove_ads_purchase()
		{
			var play = new Play("Menu", lite: true, prefs: "pf_WhatsNew_1_5_1\t1").Do(ToMainMenu);
			Assert.True(play.Saw("Banner asked for"), play.Output);

			// Closing the popup starts the orange's timer again: 15 s of game time later it talks.
			play.Do("press btn_RemoveAds", "wait 1", "press btn_IAPCancel", "wait 7");
			// The two waits bracket the moment the orange speaks: silent after 7 s, playing by 7.6
			// s.
			Assert.False(Play.Find<AudioSource>("btn_IAPOrange").isPlaying);
			play.Do("wait 0.6");
			Assert.True(Play.Find<AudioSource>("btn_IAPOrange").isPlaying);

			// With no answer from the test, the purchase ends as failed: alert shown, progress
			// dialog closed, popup hidden and no flag stored.
			play.Do("press btn_RemoveAds", "wait 1", "press btn_IAPRemoveAds", "wait 1");
			Assert.True(play.Saw("Purchase asked for: aokclt_iap_remads"));
			Assert.True(play.Saw("Alert: Purchase Failed"), play.Output);
			Assert.True(play.Saw("Progress dialog closed"));
			Assert.False(Play.Find<AlertPopup>("IAP_Popup").isShowing);
			Assert.Null(play.Pref("AOKCLT_IAP_REMADS Purchased"));

			play.Do("press btn_RemoveAds", "wait 1", "press btn_IAPFullVersion");
			Assert.True(play.Saw("Open URL: http://store.example/full-version"));
		}

		[Fact]
		public void L1_restore_finds_no_purchase()
		{
			// With the inventory known and empty, restore reports that there are no purchases.
			var play = new Play("Menu", lite: true, prefs: "pf_WhatsNew_1_5_1\t1").Do(ToMainMenu, "press btn_Options", "press btn_RestorePurchases", "wait 1");
			Assert.True(play.Saw("Alert: No Purchases Found For Restoration"), play.Output);
			Assert.True(play.Saw("Progress dialog closed"));
		}

		[Fact]
		public void L1_restore_before_the_inventory_is_known_asks_for_it_and_reports_a_failed_query()
		{
			var play = new Play("Menu", lite: true, prefs: "pf_WhatsNew_1_5_1\t1").Do(ToMainMenu);
			FieldInfo purchases = typeof(mgr_Settings).GetField("googleIABPurchases", BindingFlags.Instance | BindingFlags.NonPublic);
			// Clearing the private purchase list makes restore query the inventory. The first
			// press still ends in the no-purchases alert.
			purchases.SetValue(mgr_Settings.s_Instance, null);
			play.Do("press btn_Options", "press btn_RestorePurchases", "wait 1");
			Assert.True(play.Saw("Alert: No Purchases Found For Restoration"), play.Output);
			Assert.False(play.Saw("Cannot Restore Purchases"));

			// The query is asked for a frame before its answer comes: the test answers first, with a failure.
			purchases.SetValue(mgr_Settings.s_Instance, null);
			play.Do("press btn_RestorePurchases");
			// Polls up to 60 × 0.03 s, about 1.8 s, until the failure handler is set, so the
			// raised failure has a listener.
			for (int i = 0; i < 60 && mgr_Settings.QueryIntentoryViaRestorePurchaseFailure == null; i++) play.Do("wait 0.03");
			Raise(typeof(GoogleIABManager), "queryInventoryFailedEvent", "no answer");
			play.Do("wait 1");
			Assert.True(play.Saw("Alert: Cannot Restore Purchases"), play.Output);
			// The failure brings the Cannot Restore alert, and the no-purchases alert is not shown
			// again.
			Assert.Equal(1, play.Count("No Purchases Found"));
		}

		[Fact]
		public void L1_a_purchase_the_test_makes_succeed_unlocks_and_removes_the_banner()
		{
			var play = new Play("Menu", lite: true, prefs: "pf_WhatsNew_1_5_1\t1").Do(ToMainMenu, "press btn_RemoveAds", "wait 1");
			Raise(typeof(GoogleIABManager), "purchaseSucceededEvent", new GooglePurchase { productId = mgr_AndroidInput.IAP_REMOVE_ADS });
			Assert.True(play.Saw("Alert: Purchase Successful"));
			Assert.Equal("1", play.Pref("AOKCLT_IAP_REMADS Purchased"));

			// A new run on the same prefs file asks for no banner.
			var next = new Play("Menu", lite: true, prefsFile: play.PrefsFile).Do(ToMainMenu);
			Assert.False(next.Saw("Banner asked for"), next.Output);
		}
	
		// Remove-ads from the pause or results panel: billing is asked, answers unpaid, and the game
		// closes its dialog and popup and says so.
		static void RemoveAdsFails(Play play, string from, string popup)
		{
			// Counting first lets the check work when an earlier call already logged a failure.
			int failed = play.Count("Alert: Purchase Failed");
			// The popup's buy button is named after the popup plus RemoveAds, for example
			// IAP_PausePopupRemoveAds.
			play.Do("press " + from, "wait 1", "press " + popup + "RemoveAds", "wait 1");
			Assert.Equal(failed + 1, play.Count("Alert: Purchase Failed"));
			// The last close must come after the last progress-dialog line, so the dialog opened
			// for this purchase was closed.
			Assert.True(play.Lines.FindLastIndex(l => l == "Progress dialog closed") > play.Lines.FindLastIndex(l => l.StartsWith("Progress dialog:")), play.Output);
			Assert.False(Play.Find<AlertPopup>(popup).isShowing);
			Assert.Null(play.Pref("AOKCLT_IAP_REMADS Purchased"));
		}

		[Fact]
		public void L2_classic_gives_85_seconds_and_pause_and_results_ask_for_banners_and_billing()
		{
			var play = Play.Mode("btn_Classic", true);
			// The lite classic clock starts at 1:25, 85 s, against the full game's 1:40.
			Assert.Equal("1:25", Play.Find<SpriteText>("txt_Time").Text);
			play.Until(() => mgr_Game.s_Instance.fruitState == 1, 10);
			// From here, pause should add one banner request and the results another.
			int banners = play.Count("Banner asked for");
			play.Do("press btn_Pause");
			Assert.Equal(banners + 1, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_PauseRemoveAds", "IAP_PausePopup");
			// A 92 s wait outlasts the 85 s timer.
			play.Do("press btn_Resume", "fling 160 20 160 400", "wait 92");
			Assert.True(play.Saw("Panel pnl_Results brought in"), play.Output);
			Assert.Equal(banners + 2, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_ResultsRemoveAds", "IAP_ResultsPopup");
		}

		[Fact]
		public void L2_a_purchase_the_test_makes_succeed_in_a_game_unlocks_it()
		{
			var play = Play.Mode("btn_Zen", true).Until(() => mgr_Zen.s_Instance.fruitState == 1, 10);
			play.Do("press btn_Pause", "press btn_PauseRemoveAds", "wait 1");
			Raise(typeof(GoogleIABManager), "purchaseSucceededEvent", new GooglePurchase { productId = mgr_AndroidInput.IAP_REMOVE_ADS });
			Assert.True(play.Saw("Alert: Purchase Successful"));
			Assert.Equal("1", play.Pref("AOKCLT_IAP_REMADS Purchased"));
			Assert.False(Play.Find<AlertPopup>("IAP_PausePopup").isShowing);
		}

		[Fact]
		public void L2_zen_pause_and_results_ask_for_banners_and_billing()
		{
			var play = Play.Mode("btn_Zen", true).Until(() => mgr_Zen.s_Instance.fruitState == 1, 10);
			int banners = play.Count("Banner asked for");
			play.Do("press btn_Pause");
			Assert.Equal(banners + 1, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_PauseRemoveAds", "IAP_PausePopup");
			// End Game brings Zen's results.
			play.Do("press btn_EndGame", "wait 3");
			Assert.True(play.Saw("Panel pnl_Results brought in"), play.Output);
			Assert.Equal(banners + 2, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_ResultsRemoveAds", "IAP_ResultsPopup");
		}

		[Fact]
		public void L2_balloon_pop_pause_and_results_ask_for_banners_and_billing()
		{
			var play = Play.Mode("btn_BalloonPop", true).Until(() => mgr_BalloonPop.s_Instance.myMode == mgr_BalloonPop.GameMode.PlayTime, 10);
			int banners = play.Count("Banner asked for");
			play.Do("press btn_Pause");
			Assert.Equal(banners + 1, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_PauseRemoveAds", "IAP_PausePopup");
			Assert.True(play.Saw("Purchase asked for: aokclt_iap_remads"));
			// Resuming lets the waves run out to the results, within 60.
			play.Do("press btn_Resume").Until(() => play.Saw("Panel pnl_Results brought in"), 60);
			Assert.Equal(banners + 2, play.Count("Banner asked for"));
			RemoveAdsFails(play, "btn_ResultsRemoveAds", "IAP_ResultsPopup");
		}

		[Fact]
		public void L1_L2_a_purchased_flag_written_by_hand_unlocks_nothing()
		{
			// Both purchase prefs are preset to 1 without any purchase. The test expects the
			// banner and the 85 s clock anyway.
			var play = Play.Mode("btn_Classic", true, "AOKCLT_IAP_REMADS Purchased\t1", "AOKCLT_IAP_REMADS Purchased check\t1");
			Assert.True(play.Saw("Banner asked for"), play.Output);
			Assert.Equal("1:25", Play.Find<SpriteText>("txt_Time").Text);
		}
	}
}
