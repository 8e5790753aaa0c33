// The Mode_BalloonPop scene: mgr_BalloonPop (made first: its Start subscribes to the event that
// mgr_Config_BalloonPop raises in its Start), the config with the wave header and a balloon prefab
// for each fruit, the twelve named paths, the fruit pool, the HUD, the host and the results with
// their wave breakdown. The rows of balloons cross at depths 8, 10 and 12, each at the height where a
// long fling from the bottom centre of the screen reaches that depth.
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// Build lays out every object of the scene in one pass, creating each object and filling its
	/// inspector fields before any of their scripts start. The helpers below make the balloon
	/// prefabs and the fruit, and reuse KitchenScene's fruit and wall makers.
	/// </summary>
	public static class BalloonPopScene
	{
		/// <summary>Each row's depth and height.</summary>
		public static readonly Vector3[] Rows = { new Vector3(0, 4.2f, 8), new Vector3(0, 5.6f, 10), new Vector3(0, 6.6f, 12) };
		/// <summary>
		/// Each name is used three ways. It is the fruit's tag, a member name of
		/// Mode_BalloonPop_Fruit.Type parsed in KitchenScene.MakeFruit, and, lowercased, the prefix
		/// of a config field. So "Cantaloupe" needs a field named cantaloupeBalloonPrefab.
		/// </summary>
		static readonly string[] Fruits = { "Apple", "Banana", "Cantaloupe", "Pineapple", "Strawberry", "Tomato", "Holiday", "Figglecorn" };
		/// <summary>
		/// Per-wave score and time tables get MaxWaves + 1 entries (11). The wave-number
		/// animations, the wave voice clips and the per-wave result texts get MaxWaves (10).
		/// </summary>
		const int MaxWaves = 10;

		public static void Build()
		{
			GameObject cameraObject = Obj("Main Camera", null, new Vector3(0, 0, -10));
			Camera camera = cameraObject.AddComponent<Camera>();
			// The MainCamera tag is what Camera.main looks for.
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<CameraShake>();

			GameObject managerObject = Obj("mgr_BalloonPop", null);
			Audio(managerObject);
			mgr_BalloonPop game = managerObject.AddComponent<mgr_BalloonPop>();
			game.myCam = camera;
			game.minSwipeDist = 100;
			game.maxSwipeDist = 245;
			game.maxSwipeTime = 0.5f;
			// The point gates and both bonus-time tables are sized MaxWaves + 1. The two bonus
			// tables are new float arrays, so every entry starts at 0.
			game.lvlPointGates = Fill(MaxWaves + 1, 1000f);
			game.levelBonusTime = new float[MaxWaves + 1];
			game.buddyBonusTime = new float[MaxWaves + 1];
			game.swipeSound = Clip("sfx_Swipe");
			game.balloonIconAdded = Clip("sfx_BalloonIconAdded");
			game.balloonIconRemoved = Clip("sfx_BalloonIconRemoved");

			mgr_Config_BalloonPop config = Add<mgr_Config_BalloonPop>("mgr_Config_BalloonPop", null);
			config.modeXMLHeader = (TextAsset)Resources.Load("xml/Mode_BalloonPop/header");
			GameObject bust = Obj("pf_BalloonBust", null);
			bust.AddComponent<ParticleEmitter>();
			// The bust is registered by name, as the balloon icon and each balloon prefab are
			// below.
			Resources.Register("pf_BalloonBust", bust);
			// Each prefab goes into the config field named by the lowercased fruit name, found by
			// reflection: "Holiday" fills holidayBalloonPrefab. A name with no matching public
			// field makes GetField return null and SetValue throw, so Fruits and the config's
			// fields must stay in step. All the prefabs share the one bust transform.
			foreach (string fruit in Fruits)
				typeof(mgr_Config_BalloonPop).GetField(fruit.ToLowerInvariant() + "BalloonPrefab").SetValue(config, BalloonPrefab(fruit, bust.transform));

			Add<PropMaterialManagerPlus>("PropMaterialManager", null);
			GameObject audioObject = Obj("mgr_Audio_BalloonPop", null);
			Audio(audioObject).loop = true;
			mgr_Audio_BalloonPop gameAudio = audioObject.AddComponent<mgr_Audio_BalloonPop>();

			// The paths: three rows, a straight and a wavy one each, the _Z2 ones walked backwards.
			Transform paths = Obj("Paths", null).transform;
			// Three rows, two kinds and two sides make twelve paths, each named
			// Row{row}_{kind}{side}, for example Row2_Wavy1_Z1.
			for (int row = 1; row <= 3; row++)
				foreach (string kind in new[] { "Linear1", "Wavy1" })
					foreach (string side in new[] { "_Z1", "_Z2" })
					{
						iTweenPath path = Add<iTweenPath>("Row" + row + "_" + kind + side, paths);
						// iTween looks a path up by its pathName, so the game object's name also
						// serves as the lookup key.
						path.pathName = path.name;
						Vector3 at = Rows[row - 1];
						// Five nodes run from x -12 to 12 in steps of 6 at the row's depth. A wavy
						// path alternates 0.4 above and below the row's height, so row 1's wavy
						// nodes sit at y 4.6, 3.8, 4.6, 3.8, 4.6 and z 8. The _Z1 and _Z2 paths of
						// one kind get identical nodes.
						for (int i = 0; i <= 4; i++)
							path.nodes.Add(new Vector3(-12 + 6 * i, kind == "Wavy1" ? at.y + (i % 2 == 0 ? 0.4f : -0.4f) : at.y, at.z));
					}

			// The HUD and the panels.
			game.gameMenu = Add<UIPanelManager>("UI", null);
			Transform ui = game.gameMenu.transform;
			Transform hud = Panel("pnl_Game", ui).transform;
			game.gameMenu.initialPanel = hud.GetComponent<UIPanel>();
			// Each button is handed its target component and the name of the method it is meant to
			// call as a string, so renaming such a method gives no compile error here.
			game.pauseButton = Button("btn_Pause", hud, game, "PauseGame");
			game.progBar = Obj("ProgressBar", hud);
			game.lvlProgressDisplay = Add<UIProgressBar>("bar_Wave", game.progBar.transform);
			game.timeDisplay = Text("txt_NextBalloon", hud);
			game.ballooonIconHUD = Obj("BalloonIcons", hud);
			GameObject icon = Obj("pf_BalloonIcon", null);
			icon.AddComponent<BalloonIcon>();
			icon.AddComponent<PackedSprite>().animations = new[] { "ani_Idle" };
			Renderer(icon);
			Resources.Register("pf_BalloonIcon", icon);
			game.balloonIconPrefab = icon;
			game.cdObj = Obj("Countdown", hud);
			game.cdSprite = game.cdObj.AddComponent<PackedSprite>();
			// All four countdown animations live on one sprite, which starts hidden like the wave
			// number and the messages.
			game.cdSprite.animations = new[] { "ani_Ready", "ani_Set", "ani_Go", "ani_WaveIntro" };
			game.cdObj.active = false;
			game.cdWaveNumObj = Obj("WaveNumber", hud);
			game.cdWaveNumSprite = game.cdWaveNumObj.AddComponent<PackedSprite>();
			game.cdWaveNumSprite.animations = new string[MaxWaves];
			// Animation i is "ani_Wave" + (i + 1), so index 0 holds ani_Wave1 and index 9 holds
			// ani_Wave10.
			for (int i = 0; i < MaxWaves; i++) game.cdWaveNumSprite.animations[i] = "ani_Wave" + (i + 1);
			game.cdWaveNumObj.active = false;
			game.messages = Obj("Messages", hud);
			game.messageSprite = game.messages.AddComponent<PackedSprite>();
			game.messageSprite.animations = new[] { "ani_GameOver" };
			game.messages.active = false;
			game.titleKitchen = Obj("titleKitchen", hud);
			game.titleCarnage = Obj("titleCarnage", hud);
			game.titleSplat = Obj("titleSplat", hud);

			Transform pause = Panel("pnl_Pause", ui).transform;
			game.pauseMenu = pause.gameObject;
			// Of the pause panel's contents, only the remove-ads button, the loading text and the
			// black screen are stored on the manager. The other pause buttons reach it only
			// through their method names.
			game.IAP_ZeroAddsGO = Button("btn_PauseRemoveAds", pause, game, "PurchaseAdRemovalFromPause").gameObject;
			Button("btn_Resume", pause, game, "ResumeGame");
			Button("btn_PauseRestart", pause, game, "RestartGame");
			Button("btn_PauseMainMenu", pause, game, "MainMenu");
			game.pauseLoadingTxtGO = Text("txt_PauseLoading", pause).gameObject;
			game.pauseLoadingTxtGO.active = false;
			game.blackScreen = Obj("BlackScreen", pause);
			Renderer(game.blackScreen);
			// KitchenScene.Popup joins this prefix to each of its three buttons, so they call
			// PurchasePauseAlertCancel, PurchasePauseAlertFullVersion and
			// PurchasePauseAlertRemoveAds on the manager.
			game.IAP_PauseAlertPopup = KitchenScene.Popup("IAP_PausePopup", pause, game, "PurchasePauseAlert");

			// The host and the results with their two pages.
			GameObject orangeObject = Obj("Orange", null, new Vector3(-9, -8, 2));
			Audio(orangeObject);
			Mode_BalloonPop_Orange orange = orangeObject.AddComponent<Mode_BalloonPop_Orange>();
			orange.mySprite = orangeObject.AddComponent<PackedSprite>();
			orange.voRSG = Clips("vo_Orange_RSG", 3);
			// One wave-count clip is asked for per wave, MaxWaves in all.
			orange.voWaveCount = Clips("vo_Orange_Wave", MaxWaves);
			orange.voFruitWelcome = Clips("vo_Orange_Welcome", 9);
			orange.voBalloonPop = Clips("vo_Orange_Pop", 2);
			orange.voBalloonMiss = Clips("vo_Orange_Miss", 2);
			orange.voBuddyTalk = Clips("vo_Orange_Buddy", 2);
			orange.voGameOver = Clips("vo_Orange_GameOver", 3);
			// Each name is both the Mode_BalloonPop_Orange field and the clip name passed to Clip,
			// so voBankShot gets the clip named voBankShot.
			foreach (string clip in new[] { "voBuddyHit", "voBankShot", "voBoardEnter", "voMegaBonus", "voLevelUp", "voNewHS", "voBalloonEnter", "voBalloonBonus", "voHolidayBonus", "voMicroOpen" })
				typeof(Mode_BalloonPop_Orange).GetField(clip).SetValue(orange, Clip(clip));

			Transform resultsPanel = Panel("pnl_Results", ui).transform;
			game.results = Obj("Results", resultsPanel);
			Transform resultsRoot = game.results.transform;
			Mode_BalloonPop_Results results = game.results.AddComponent<Mode_BalloonPop_Results>();
			// The host holds the same results script instance that sits on the results object.
			orange.results = results;
			WaveStatsTransitionController pages = game.results.AddComponent<WaveStatsTransitionController>();
			// Over 0.5 s, page 1 moves from x 0 to -20 while page 2 moves from x 20 to 0. Page 2
			// is created at x 20 to match its start position.
			pages.lengthOfTransition = 0.5f;
			pages.page1Content = Obj("Page1", resultsRoot);
			pages.page2Content = Obj("Page2", resultsRoot, new Vector3(20, 0, 0));
			pages.page1StartPos = Vector3.zero;
			pages.page1EndPos = new Vector3(-20, 0, 0);
			pages.page2StartPos = new Vector3(20, 0, 0);
			pages.page2EndPos = Vector3.zero;
			Transform page1 = pages.page1Content.transform, page2 = pages.page2Content.transform;
			// Each field gets a text named txt_Result_ plus the field name, for example
			// txt_Result_accuracyPercent, all on page 1.
			foreach (string field in new[] { "gameScore", "highScore", "totalHits", "totalMisses", "totalFruitsThrown", "balloonPopPercent", "accuracyPercent", "prompt" })
				typeof(Mode_BalloonPop_Results).GetField(field).SetValue(results, Text("txt_Result_" + field, page1));
			results.hitsPerWave = new SpriteText[MaxWaves];
			results.missesPerWave = new SpriteText[MaxWaves];
			// Wave i + 1's hit and miss texts sit at index i on page 2, so index 0 holds
			// txt_Wave1_Hits.
			for (int i = 0; i < MaxWaves; i++)
			{
				results.hitsPerWave[i] = Text("txt_Wave" + (i + 1) + "_Hits", page2);
				results.missesPerWave[i] = Text("txt_Wave" + (i + 1) + "_Misses", page2);
			}
			Button("btn_WaveBreakdown", page1, pages, "OnWaveBreakdownPressed");
			Button("btn_BackToPage1", page2, pages, "OnBackToPage1");
			results.postButtons = Obj("PostButtons", page1);
			results.twitterButton = Button("btn_Twitter", results.postButtons.transform, results, "TwitterButton").gameObject;
			results.fbButton = Button("btn_Facebook", results.postButtons.transform, results, "FBButton").gameObject;
			// The full and Lite buttons share handlers: both Twitter buttons call TwitterButton
			// and both Facebook buttons call FBButton.
			results.twitterButtonLite = Button("btn_TwitterLite", results.postButtons.transform, results, "TwitterButton").gameObject;
			results.fbButtonLite = Button("btn_FacebookLite", results.postButtons.transform, results, "FBButton").gameObject;
			results.gcButton = Obj("btn_GameCenter", results.postButtons.transform);
			results.IAPOrangeResults = Button("btn_ResultsRemoveAds", page1, game, "PurchaseAdRemovalFromResults").gameObject;
			Button("btn_ResultsRestart", page1, results, "RestartGame");
			Button("btn_ResultsMainMenu", page1, results, "MainMenu");
			game.blackScreenRes = Obj("BlackScreenResults", resultsPanel);
			Renderer(game.blackScreenRes);
			game.IAP_ResultsAlertPopup = KitchenScene.Popup("IAP_ResultsPopup", resultsPanel, game, "PurchaseResultsAlert");
			game.IAP_OrangeBtn = Button("btn_ResultsOrange", resultsPanel, game, "PurchaseAdRemovalFromResults").gameObject;

			// The fruit pool: the game takes the children of lvlParents[1].
			game.fruitParent = Obj("Fruit", null, new Vector3(0, -30, 0)).transform;
			// The audio manager gets the same fruit root object as the game.
			gameAudio.fruitParent = game.fruitParent.gameObject;
			game.lvlParents = new[] { Obj("lvl0", game.fruitParent).transform, Obj("lvl1", game.fruitParent).transform };
			// i % 4 takes the first four names, so lvl1 holds Fruit_Apple, Fruit_Banana,
			// Fruit_Cantaloupe and Fruit_Pineapple, while lvl0 stays empty.
			for (int i = 0; i < 4; i++) MakeFruit("Fruit_", game.lvlParents[1], Fruits[i % 4]);
			game.holidayFruit = MakeFruit("Holiday", game.fruitParent, "Holiday");

			GameObject board = Obj("ServingBoard", null);
			Mode_BalloonPop_ServingBoard serving = board.AddComponent<Mode_BalloonPop_ServingBoard>();
			serving.myLoadPos = new Vector3(0, -9, 0);
			serving.myServePos = new Vector3(0, -6, 0);
			serving.serveTime = 0.5f;
			Vector3 onBoard = new Vector3(0, 0.5f, 0);
			// Every fruit kind, and the special slot, sits 0.5 above the board. Vector3 is a
			// struct, so each field gets its own copy of the value.
			foreach (string field in new[] { "appleOffset", "bananaOffset", "cantaloupeOffset", "pineappleOffset", "strawberryOffset", "tomatoOffset", "holidayOffset", "figglecornOffset", "specialOffset" })
				typeof(Mode_BalloonPop_ServingBoard).GetField(field).SetValue(serving, onBoard);
			game.servingBoard = board;

			GameObject kitchenObject = Obj("Kitchen", null, new Vector3(0, -8, 14));
			Audio(kitchenObject);
			Mode_BalloonPop_Kitchen kitchen = kitchenObject.AddComponent<Mode_BalloonPop_Kitchen>();
			kitchen.myAnim = kitchenObject.AddComponent<Animation>();
			// The kitchen script gets the camera's game object, not the Camera component that the
			// manager holds.
			kitchen.myCam = cameraObject;
			kitchen.fieldScoreGO = Obj("FieldScore", kitchenObject.transform, new Vector3(0, 12, 0));
			kitchen.fieldScoreTrans = kitchen.fieldScoreGO.transform;
			kitchen.fieldScore = kitchen.fieldScoreGO.AddComponent<SpriteText>();
			game.kitchen = kitchenObject;

			// These side walls stand at x ±13, nearer than the ±15 of KitchenScene's own kitchen.
			KitchenScene.Wall("WallBack", new Vector3(0, 0, 22), new Vector3(40, 40, 1));
			KitchenScene.Wall("WallLeft", new Vector3(-13, 0, 10), new Vector3(1, 40, 30));
			KitchenScene.Wall("WallRight", new Vector3(13, 0, 10), new Vector3(1, 40, 30));
			KitchenScene.Wall("Floor", new Vector3(0, -14, 10), new Vector3(40, 2, 30));
		}

		/// <summary>
		/// Builds a balloon-mode fruit through KitchenScene's general maker, using
		/// Mode_BalloonPop_Fruit and eleven scores of 100 in myScoreBasedOnLevel. The prefix is
		/// joined to the tag, so ("Rider_", "Apple") names the object Rider_Apple. The fruit comes
		/// back inactive.
		/// </summary>
		static GameObject MakeFruit(string prefix, Transform parent, string tag)
		{
			return KitchenScene.MakeFruit(prefix + tag, parent, tag, typeof(Mode_BalloonPop_Fruit), "myScoreBasedOnLevel", Fill(MaxWaves + 1, 100));
		}

		// A balloon with its timer, its trigger below the basket line and its rider, made an asset.
		static GameObject BalloonPrefab(string fruit, Transform bust)
		{
			// The config stacks the waiting balloons 4 apart below it through all the waves: all stay out of reach.
			GameObject go = Obj("pf_Balloon_" + fruit, null, new Vector3(0, 100, Rows[0].z));
			Audio(go);
			Mode_BalloonPop_Balloon balloon = go.AddComponent<Mode_BalloonPop_Balloon>();
			// The trigger below is given this same timer instance as balloonParentTimer.
			balloon.balloonTimer = go.AddComponent<UltimateTimer>();
			balloon.balloonBust = bust;
			balloon.balloonShadow = Obj("Shadow", go.transform);
			balloon.sfx_BalloonPop = Clip("sfx_Balloon_Pop");
			balloon.sfx_BalloonMiss = Clip("sfx_Balloon_Miss");
			balloon.sfx_BalloonEnteredPlayfield = Clip("sfx_Balloon_Enter");
			// One score per wave plus index 0: eleven entries of 100.
			balloon.lvlScores = Fill(MaxWaves + 1, 100);
			GameObject trigger = Obj("BalloonTrigger", go.transform);
			Box(trigger, new Vector3(2, 2, 1), true);
			Mode_BalloonPop_BalloonTrigger balloonTrigger = trigger.AddComponent<Mode_BalloonPop_BalloonTrigger>();
			balloonTrigger.balloonParent = balloon;
			balloonTrigger.balloonParentTimer = balloon.balloonTimer;
			GameObject rider = MakeFruit("Rider_", go.transform, fruit);
			// Below its own trigger and above the next balloon's, which the config stacks 4 apart.
			rider.transform.localPosition = new Vector3(0, -2, 0);
			// KitchenScene.MakeFruit leaves each fruit inactive, so the rider is switched back on
			// here, unlike the fruit in the pool.
			rider.active = true;
			balloon.myRider = rider;
			// Registered under its object name, for example pf_Balloon_Apple.
			Resources.Register(go.name, go);
			return go;
		}
	}
}
