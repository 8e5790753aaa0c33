// The kitchen scenes, Mode_Classic (mgr_Game and its scripts) and Mode_Zen (mgr_Zen and the
// Mode_Zen_ scripts, whose fields mostly share their names): the manager and every object its
// inspector fields name, laid out so that a fling from the bottom centre of the screen reaches each
// target as the fruit's forces send it.
// World units: the fruit is served at (0, -5.5, 0) and flies into the kitchen along +z; the
// blenders stand at z 13, the cutting board and the microwave low at z 4, the balloon and the
// lime cross at z 8 and 7.75, the cabinets' buddies and the vent are high on the back wall.
using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// Build takes one Kinds table and builds the whole kitchen from it, adding each script by Type
	/// and writing its fields through dynamic, so Classic and Zen share one layout. A field missing
	/// on either mode's script shows up as a runtime binder exception at that line, not as a
	/// compile error. Popup, Wall and the six-argument MakeFruit take everything as arguments and
	/// are also used by BalloonPopScene.
	/// </summary>
	public static class KitchenScene
	{
		/// <summary>The scripts of one mode; Zen's are the Mode_Zen_ copies of Classic's.</summary>
		class Kinds
		{
			/// <summary>
			/// True selects the Zen-only fields and sizes the per-mode tables by speed instead of
			/// by level.
			/// </summary>
			public bool zen;
			public Type manager, audio, orange, fruit, serving, blender, kitchen, buddyTrigger, board, squash, microwave, blast, lime, balloon, stocking, mistletoe, results;
		}

		static readonly Kinds Classic = new Kinds
		{
			manager = typeof(mgr_Game), audio = typeof(mgr_Audio), orange = typeof(Orange), fruit = typeof(Fruit), serving = typeof(ServingBoard),
			blender = typeof(Blender), kitchen = typeof(Kitchen), buddyTrigger = typeof(BuddyTrigger), board = typeof(CuttingBoard), squash = typeof(Squash),
			microwave = typeof(Microwave), blast = typeof(NukeBlast), lime = typeof(Lime), balloon = typeof(Balloon), stocking = typeof(Stocking),
			mistletoe = typeof(Mistletoe), results = typeof(Results)
		};
		static readonly Kinds Zen = new Kinds
		{
			zen = true, manager = typeof(mgr_Zen), audio = typeof(mgr_Audio_Zen), orange = typeof(Mode_Zen_Orange), fruit = typeof(Mode_Zen_Fruit), serving = typeof(Mode_Zen_ServingBoard),
			blender = typeof(Mode_Zen_Blender), kitchen = typeof(Mode_Zen_Kitchen), buddyTrigger = typeof(Mode_Zen_BuddyTrigger), board = typeof(Mode_Zen_CuttingBoard), squash = typeof(Mode_Zen_Squash),
			microwave = typeof(Mode_Zen_Microwave), blast = typeof(Mode_Zen_NukeBlast), lime = typeof(Mode_Zen_Lime), balloon = typeof(Mode_Zen_Balloon), stocking = typeof(Mode_Zen_Stocking),
			mistletoe = typeof(Mode_Zen_Mistletoe), results = typeof(Mode_Zen_Results)
		};
		/// <summary>
		/// Build sets this first. The three-argument MakeFruit, MakeBlender, MakeKitchen and the
		/// other makers read it, so they only work inside Build, and a later build replaces it.
		/// </summary>
		static Kinds kinds;

		/// <summary>
		/// Its length, seven, sizes killCounts, the vent and death splatter colour tables and Zen's
		/// fruit cycle. Classic's level pools draw from it in this order.
		/// </summary>
		public static readonly string[] FruitNames = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };
		/// <summary>
		/// Classic's per-level tables get Levels + 1 = 8 entries, while lvlParents and the level
		/// fruit arrays get 7.
		/// </summary>
		public const int Levels = 7;
		/// <summary>Zen's three speeds.</summary>
		public const int Speeds = 3;
		/// <summary>The score of each fruit kind: the same at every Classic level, by speed in Zen.</summary>
		public const int FruitScore = 100;
		/// <summary>
		/// Indexed by Zen speed, from 0 to Speeds - 1.
		/// </summary>
		public static readonly int[] FruitScoreBySpeed = { 1000, 2000, 3000 };
		/// <summary>The blenders' x and their score multipliers, left to right.</summary>
		public static readonly float[] BlenderX = { -5.6f, 0f, 5.6f };
		/// <summary>
		/// Index i goes with BlenderX[i] and also becomes blender i's blenderID, so the right
		/// blender gets multValue 3.
		/// </summary>
		public static readonly int[] BlenderMult = { 1, 2, 3 };

		public static void BuildClassic() { Build(Classic); }
		public static void BuildZen() { Build(Zen); }

		static void Build(Kinds modeKinds)
		{
			// This has to come first, because every maker below reads kinds.
			kinds = modeKinds;
			bool zen = kinds.zen;
			GameObject cameraObject = Obj("Main Camera", null, new Vector3(0, 0, -10));
			Camera camera = cameraObject.AddComponent<Camera>();
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<CameraShake>();

			GameObject managerObject = Obj(zen ? "mgr_Zen" : "mgr_Game", null);
			Audio(managerObject);
			// AddComponent(Type) returns a Component. Holding it as dynamic lets the same field
			// writes reach mgr_Game or mgr_Zen.
			dynamic game = managerObject.AddComponent(kinds.manager);
			game.myCam = camera;
			// One kill count per entry of FruitNames: seven.
			game.killCounts = new int[FruitNames.Length];
			game.minSwipeDist = 100f;
			game.maxSwipeDist = 245f;
			game.maxSwipeTime = 0.5f;
			game.swipeSound = Clip("sfx_Swipe");
			game.runMistletoeGameSystem = true;
			game.mistletoeSystemTimer = Add<UltimateTimer>("MistletoeTimer", null);
			game.mistletoeSystemTimer.seconds = 20;

			Add<PropMaterialManagerPlus>("PropMaterialManager", null);

			GameObject audioObject = Obj(zen ? "mgr_Audio_Zen" : "mgr_Audio", null);
			Audio(audioObject).loop = true;
			dynamic gameAudio = audioObject.AddComponent(kinds.audio);

			// The HUD and the panels.
			UIPanelManager menu = Add<UIPanelManager>("UI", null);
			game.gameMenu = menu;
			Transform ui = menu.transform;
			Transform hud = Panel("pnl_Game", ui).transform;
			menu.initialPanel = hud.GetComponent<UIPanel>();
			// The buttons take a MonoBehaviour target while game is dynamic.
			// GetComponent<MonoBehaviour> returns the first MonoBehaviour on the manager object.
			MonoBehaviour manager = managerObject.GetComponent<MonoBehaviour>();
			game.pauseButton = Button("btn_Pause", hud, manager, "PauseGame");
			Button("btn_CabinetLeft", hud, manager, "CabinetTapLeft");
			Button("btn_CabinetRight", hud, manager, "CabinetTapRight");
			game.scoreDisplay = Text("txt_Score", hud);
			if (zen)
			{
				game.btnChangeGameConfig = Toggle("btn_ChangeGameConfig", hud, null, null);
				// One state per Zen speed, three as in Speeds.
				game.btnChangeGameConfig.states = new[] { "Speed1", "Speed2", "Speed3" };
				game.btnChangeConfigText = Text("txt_Speed", hud);
				game.iap_VungleTimer = Add<UltimateTimer>("VungleTimer", null);
			}
			else
			{
				game.totLevels = Levels;
				// Eight gates: index 0 is 0, then 600 to 1800 in steps of 200. That is one more
				// entry than Levels, the same as the two bonus tables of 10 s and 5 s.
				game.lvlPointGates = new float[] { 0, 600, 800, 1000, 1200, 1400, 1600, 1800 };
				game.levelBonusTime = Fill(Levels + 1, 10f);
				game.buddyBonusTime = Fill(Levels + 1, 5f);
				game.progBar = Obj("ProgressBar", hud);
				game.lvlProgressDisplay = Add<UIProgressBar>("bar_Level", game.progBar.transform);
				game.timeDisplay = Text("txt_Time", hud);
				game.timerMat = new Material { name = "mat_Timer" };
				GameObject timerObject = Obj("Timer", hud);
				Audio(timerObject);
				Timer timer = timerObject.AddComponent<Timer>();
				// The timer and the manager share the same text and the same material.
				timer.gameTimeHUD = game.timeDisplay;
				timer.timerMat = game.timerMat;
				game.gameTimer = timer;
			}
			game.cdObj = Obj("Countdown", hud);
			game.cdSprite = game.cdObj.AddComponent<PackedSprite>();
			// Classic and Zen count down only ready, set, go. BalloonPopScene adds a fourth,
			// wave-intro animation.
			game.cdSprite.animations = new[] { "ani_Ready", "ani_Set", "ani_Go" };
			game.cdObj.active = false;
			game.messages = Obj("Messages", hud);
			game.messageSprite = game.messages.AddComponent<PackedSprite>();
			// Nine message animations share one sprite, which starts hidden.
			game.messageSprite.animations = new[] { "ani_LevelUp", "ani_BuddyBonus", "ani_BoardKill", "ani_BankShot", "ani_MegaBonus", "ani_GameOver", "ani_Knock", "ani_BalloonBonus", "ani_HolidayBonus" };
			game.messages.active = false;
			game.titleKitchen = Obj("titleKitchen", hud);
			game.titleCarnage = Obj("titleCarnage", hud);
			game.titleSplat = Obj("titleSplat", hud);
			game.fruitDisplay = Add<PackedSprite>("FruitDisplay", hud);
			Transform pause = Panel("pnl_Pause", ui).transform;
			// Only Zen's manager gets the pause panel object and, below, an EndGame button.
			if (zen) game.pauseMenu = pause.gameObject;
			game.IAP_ZeroAddsGO = Button("btn_PauseRemoveAds", pause, manager, "PurchaseAdRemovalFromPause").gameObject;
			Button("btn_Resume", pause, manager, "ResumeGame");
			Button("btn_PauseRestart", pause, manager, "RestartGame");
			Button("btn_PauseMainMenu", pause, manager, "MainMenu");
			if (zen) Button("btn_EndGame", pause, manager, "EndGame");
			game.pauseLoadingTxtGO = Text("txt_PauseLoading", pause).gameObject;
			game.pauseLoadingTxtGO.active = false;
			game.blackScreen = Obj("BlackScreen", pause);
			Renderer(game.blackScreen);
			game.IAP_PauseAlertPopup = Popup("IAP_PausePopup", pause, manager, "PurchasePauseAlert");

			Transform resultsPanel = Panel("pnl_Results", ui).transform;
			game.results = Obj("Results", resultsPanel);
			Transform resultsRoot = game.results.transform;
			// Every result field is looked up by name on kinds.results, so each name below must be
			// a public field on both result scripts. Each gets a text named txt_Result_ plus that
			// name.
			dynamic results = game.results.AddComponent(kinds.results);
			foreach (string field in new[] { "gameScore", "highScore", "appleKills", "bananaKills", "tomatoKills", "cantaloupeKills", "pineappleKills", "strawberryKills", "figglecornKills", "accuracy", "overallKills", "prompt" })
				kinds.results.GetField(field).SetValue(results, Text("txt_Result_" + field, resultsRoot));
			// Only Classic's results get a level text.
			if (!zen) results.level = Text("txt_Result_level", resultsRoot);
			// The cast gives Button a MonoBehaviour target while results stays dynamic for the
			// field writes.
			MonoBehaviour resultsScript = (MonoBehaviour)results;
			results.postButtons = Obj("PostButtons", resultsRoot);
			Transform posts = results.postButtons.transform;
			results.twitterButton = Button("btn_Twitter", posts, resultsScript, "TwitterButton").gameObject;
			results.fbButton = Button("btn_Facebook", posts, resultsScript, "FBButton").gameObject;
			results.twitterButtonLite = Button("btn_TwitterLite", posts, resultsScript, "TwitterButton").gameObject;
			results.fbButtonLite = Button("btn_FacebookLite", posts, resultsScript, "FBButton").gameObject;
			results.gcButton = Obj("btn_GameCenter", posts);
			// The remove-ads button calls the manager, while restart and main menu call the
			// results script.
			results.IAPOrangeResults = Button("btn_ResultsRemoveAds", resultsRoot, manager, "PurchaseAdRemovalFromResults").gameObject;
			Button("btn_ResultsRestart", resultsRoot, resultsScript, "RestartGame");
			Button("btn_ResultsMainMenu", resultsRoot, resultsScript, "MainMenu");
			game.blackScreenRes = Obj("BlackScreenResults", resultsPanel);
			Renderer(game.blackScreenRes);
			game.IAP_ResultsAlertPopup = Popup("IAP_ResultsPopup", resultsPanel, manager, "PurchaseResultsAlert");
			game.IAP_OrangeBtn = Button("btn_ResultsOrange", resultsPanel, manager, "PurchaseAdRemovalFromResults").gameObject;

			// The host.
			GameObject orangeObject = Obj("Orange", null, new Vector3(-9, -8, 2));
			Audio(orangeObject);
			dynamic orange = orangeObject.AddComponent(kinds.orange);
			orange.mySprite = orangeObject.AddComponent<PackedSprite>();
			orange.voRSG = Clips("vo_Orange_RSG", 3);
			// Ten welcome clips, and below one buddy line per level, seven.
			orange.voFruitWelcome = Clips("vo_Orange_Welcome", 10);
			orange.voBlenderEnter = Clips("vo_Orange_Blender", 2);
			orange.voStockingEnter = Clips("vo_Orange_Stocking", 2);
			orange.voBuddyTalk = Clips("vo_Orange_Buddy", Levels);
			orange.voGameOver = Clips("vo_Orange_GameOver", 3);
			orange.voMistletoeInteraction = Clips("vo_Orange_Mistletoe", 4);
			// Each name is both the field and the clip name, so the host script of either mode
			// needs all ten fields.
			foreach (string clip in new[] { "voBuddyHit", "voBankShot", "voBoardEnter", "voMegaBonus", "voLevelUp", "voNewHS", "voBalloonEnter", "voBalloonBonus", "voHolidayBonus", "voMicroOpen" })
				kinds.orange.GetField(clip).SetValue(orange, Clip(clip));

			// The fruit waiting out of sight: a set for each Classic level, Zen's cycle of every kind.
			game.fruitParent = Obj("Fruit", null, new Vector3(0, -30, 0)).transform;
			if (zen)
			{
				// Zen gets one fruit per name, seven in all, each object named after its own kind,
				// plus a matching table of seven 1s.
				var cycle = new GameObject[FruitNames.Length];
				for (int i = 0; i < cycle.Length; i++) cycle[i] = MakeFruit(FruitNames[i], game.fruitParent, FruitNames[i]);
				game.fruitCycle = cycle;
				game.fruitIntroVOCycleSetting = Fill(cycle.Length, 1);
			}
			else
			{
				game.lvlParents = new Transform[Levels];
				var levelFruits = new GameObject[Levels][];
				for (int level = 0; level < Levels; level++)
				{
					game.lvlParents[level] = Obj("lvl" + (level + 1), game.fruitParent).transform;
					// A level offers level + 2 kinds, capped at seven, and its four slots take
					// names by i % sorts. Index 0 gets Apple, Banana, Apple, Banana, and index 1
					// gets Apple, Banana, Tomato, Apple. From index 2 on, the four slots reach
					// only Apple, Banana, Tomato and Cantaloupe.
					int sorts = Math.Min(level + 2, FruitNames.Length);
					levelFruits[level] = new GameObject[4];
					// Names read kind_level_slot with levels counted from 1; for example,
					// Tomato_3_2 is level index 2, slot 2.
					for (int i = 0; i < 4; i++)
						levelFruits[level][i] = MakeFruit(FruitNames[i % sorts] + "_" + (level + 1) + "_" + i, game.lvlParents[level], FruitNames[i % sorts]);
				}
				// The manager takes the seven sets through seven separate fields.
				game.lvl1Fruits = levelFruits[0];
				game.lvl2Fruits = levelFruits[1];
				game.lvl3Fruits = levelFruits[2];
				game.lvl4Fruits = levelFruits[3];
				game.lvl5Fruits = levelFruits[4];
				game.lvl6Fruits = levelFruits[5];
				game.lvl7Fruits = levelFruits[6];
			}
			// Both modes share one holiday fruit tagged Holiday, so Holiday must be a member of
			// each fruit script's Type enum.
			game.holidayFruit = MakeFruit("Holiday", game.fruitParent, "Holiday");
			// The audio manager shares the game's fruit root.
			gameAudio.fruitParent = game.fruitParent.gameObject;

			GameObject board = Obj("ServingBoard", null);
			dynamic serving = board.AddComponent(kinds.serving);
			serving.myLoadPos = new Vector3(0, -9, 0);
			serving.myServePos = new Vector3(0, -6, 0);
			serving.serveTime = 0.5f;
			Vector3 onBoard = new Vector3(0, 0.5f, 0);
			// All nine offsets get the same value, 0.5 above the board.
			foreach (string field in new[] { "appleOffset", "bananaOffset", "cantaloupeOffset", "pineappleOffset", "strawberryOffset", "tomatoOffset", "holidayOffset", "figglecornOffset", "specialOffset" })
				kinds.serving.GetField(field).SetValue(serving, onBoard);
			game.servingBoard = board;

			// The blenders on the back counter.
			Transform blenders = Obj("Blenders", null).transform;
			game.blenderParent = blenders;
			// The audio manager shares the blenders' root object.
			gameAudio.blenderParent = blenders.gameObject;
			string[] sides = { "Left", "Centre", "Right" };
			// Blender i takes side i, BlenderX[i] and BlenderMult[i]: Left at x -5.6 with 1,
			// Centre at 0 with 2, and Right at 5.6 with 3.
			for (int i = 0; i < 3; i++) MakeBlender("Blender_" + sides[i], blenders, i);

			dynamic kitchen = MakeKitchen(cameraObject);
			// The manager keeps the kitchen both as its game object and as its script.
			game.kitchen = ((Component)kitchen).gameObject;
			game.theKitchen = kitchen;

			dynamic cuttingBoard = MakeCuttingBoard();
			game.cuttingBoard = ((Component)cuttingBoard).transform;
			// The host holds the board's game object, while the manager holds its transform.
			orange.cuttingBoard = ((Component)cuttingBoard).gameObject;

			// The microwave takes the HUD for its open-door button. Its game object is then handed
			// to the lime and to the power cells.
			GameObject micro = MakeMicrowave(hud);
			game.microwave = micro;
			Component lime = MakeLime(micro);
			// Zen's manager holds the lime script and Classic's holds the lime's game object. The
			// dynamic cast lets either assignment bind to that field's own type at run time.
			if (zen) game.lime = (dynamic)lime; else game.lime = lime.gameObject;
			game.balloon = MakeBalloon();
			// game.stocking holds the Holiday root, which parents both the stocking and the
			// mistletoe.
			game.stocking = MakeMistletoeAndStocking();

			// The walls: a fruit that leaves the kitchen is reset.
			Wall("WallBack", new Vector3(0, 0, 22), new Vector3(40, 40, 1));
			Wall("WallLeft", new Vector3(-15, 0, 10), new Vector3(1, 40, 30));
			Wall("WallRight", new Vector3(15, 0, 10), new Vector3(1, 40, 30));
			Wall("Floor", new Vector3(0, -14, 10), new Vector3(40, 2, 30));
		}

		/// <summary>
		/// Builds an alert popup whose three buttons call methods named by the prefix plus Cancel,
		/// FullVersion and RemoveAds, for example PurchasePauseAlertCancel. The popup keeps the
		/// cancel and full-version buttons and their texts, while the RemoveAds button reaches the
		/// game only through its method name. All content sits under one child, stored as
		/// alertPopup.
		/// </summary>
		internal static AlertPopup Popup(string name, Transform parent, MonoBehaviour game, string methods)
		{
			AlertPopup popup = Add<AlertPopup>(name, parent);
			popup.alertPopup = Obj(name + "Content", popup.transform);
			Renderer(popup.alertPopup);
			popup.bg = Add<PackedSprite>(name + "Background", popup.alertPopup.transform);
			popup.cancel = Button(name + "Cancel", popup.alertPopup.transform, game, methods + "Cancel");
			popup.fullVersion = Button(name + "FullVersion", popup.alertPopup.transform, game, methods + "FullVersion");
			Button(name + "RemoveAds", popup.alertPopup.transform, game, methods + "RemoveAds");
			popup.cancelTxt = Text(name + "CancelText", popup.alertPopup.transform);
			popup.fullVersionTxt = Text(name + "FullVersionText", popup.alertPopup.transform);
			popup.description1 = Text(name + "Description", popup.alertPopup.transform);
			popup.title = Text(name + "Title", popup.alertPopup.transform);
			return popup;
		}

		/// <summary>
		/// Picks the score field and table from kinds. Zen gets myScoreBasedOnConfig with its own
		/// copy of 1000, 2000, 3000; Classic gets myScoreBasedOnLevel with eight 100s. Clone gives
		/// each fruit a separate array, so changing one fruit's table leaves FruitScoreBySpeed and
		/// the other fruits alone.
		/// </summary>
		static GameObject MakeFruit(string name, Transform parent, string tag)
		{
			return kinds.zen ? MakeFruit(name, parent, tag, kinds.fruit, "myScoreBasedOnConfig", (int[])FruitScoreBySpeed.Clone())
				: MakeFruit(name, parent, tag, kinds.fruit, "myScoreBasedOnLevel", Fill(Levels + 1, FruitScore));
		}

		/// <summary>A fruit of any mode (its script, and its score table under the script's name for it), waiting inactive.</summary>
		internal static GameObject MakeFruit(string name, Transform parent, string tag, Type script, string scoreField, int[] scores)
		{
			GameObject go = Obj(name, parent);
			// The tag is both set on the object and parsed into myType. It must therefore be a tag
			// Unity has defined, or the assignment throws, and a member of the script's nested
			// Type enum, or Enum.Parse throws. "Special" and "Holiday" are used this way besides
			// the fruit names.
			go.tag = tag;
			Audio(go);
			Rigidbody body = go.AddComponent<Rigidbody>();
			// Kinematic, so physics leaves the waiting fruit where it is until a script changes
			// that.
			body.isKinematic = true;
			go.AddComponent<SphereCollider>().radius = 0.5f;
			dynamic fruit = go.AddComponent(script);
			fruit.myType = (dynamic)Enum.Parse(script.GetNestedType("Type"), tag);
			fruit.mySprite = go.AddComponent<PackedSprite>();
			fruit.mySprite.animations = new[] { "ani_Idle", "ani_Scream", "ani_Talk", "ani_Fried", "ani_Balloon" };
			fruit.maxXForce = 6f;
			fruit.maxYForce = 16f;
			fruit.maxZForce = 10f;
			fruit.maxZRot = 2f;
			fruit.killTime = 10f;
			// Voice names follow the tag, so an Apple gets vo_Apple_Scream, vo_Apple_Balloon and
			// vo_Apple_Welcome.
			fruit.vo_myScream = Clip("vo_" + tag + "_Scream");
			fruit.voBalloonEnter = new[] { "vo_" + tag + "_Balloon" };
			fruit.voWelcomeResponse = new[] { "vo_" + tag + "_Welcome" };
			// The score table goes in through reflection because its field name differs from mode
			// to mode.
			script.GetField(scoreField).SetValue(fruit, scores);
			// Deactivated only after every field is set. Callers that want it shown, like
			// BalloonPopScene's riders, switch it back on.
			go.active = false;
			return go;
		}

		/// <summary>
		/// Places blender index at (BlenderX[index], 2.9, 13) with its multiplier, a target point 1
		/// above, splatter textures, a trigger box at its origin and a solid cup 2.5 below.
		/// </summary>
		static void MakeBlender(string name, Transform parent, int index)
		{
			float x = BlenderX[index];
			GameObject go = Obj(name, parent, new Vector3(x, 2.9f, 13));
			Audio(go);
			dynamic blender = go.AddComponent(kinds.blender);
			blender.blenderID = index;
			blender.multValue = BlenderMult[index];
			blender.myAnim = go.AddComponent<Animation>();
			blender.myFruitTarget = Point("FruitTarget", go.transform, new Vector3(0, 1, 0));
			// Zen switches each blender on per speed (3 entries) and Classic per level (8
			// entries); all entries start true.
			if (kinds.zen) blender.configActive = Fill(Speeds, true); else blender.levelActive = Fill(Levels + 1, true);
			blender.startHPos = x;
			blender.restHPos = new[] { x };
			// Zen's blenders sway faster with each speed, within reach of a straight fling.
			blender.moveSpeeds = kinds.zen ? new[] { 0f, 1f, 2f } : new float[Levels + 1];
			// The sway range is x ± 1, so the left blender moves between -6.6 and -4.6.
			blender.hMoveRange = new[] { x - 1, x + 1 };
			ParticleEmitter dispenser = Add<ParticleEmitter>("BitDispenser", go.transform);
			blender.bitDispenserEmit = dispenser;
			blender.bitDispenserRender = dispenser.gameObject.AddComponent<ParticleRenderer>();
			blender.groundSplatterMat = new Material { name = "mat_GroundSplatter" };
			blender.groundSplatterAnim = Add<Animation>("GroundSplatter", go.transform);
			// Each fruit's splatter field gets its own two textures.
			foreach (string field in new[] { "appleSplatter", "bananaSplatter", "pineappleSplatter", "cantaloupeSplatter", "strawberrySplatter", "tomatoSplatter", "holidaySplatter", "figglecornSplatter" })
				kinds.blender.GetField(field).SetValue(blender, Textures(2));
			blender.specialSplatter = new Texture();
			blender.sfx_FruitCatch = Clip("sfx_FruitCatch");
			blender.sfx_CupHit = Clip("sfx_CupHit");
			blender.blendLength = 2f;
			FieldScore(blender, go.transform, new Vector3(0, 2, 0));
			GameObject trigger = Obj("Trigger", go.transform);
			Box(trigger, new Vector3(3, 2, 2), true);
			trigger.AddComponent<BlenderTrigger>();
			GameObject cup = Obj("Cup", go.transform, new Vector3(0, -2.5f, 0));
			Box(cup, new Vector3(2.5f, 3, 2), false);
			cup.AddComponent<BlenderCollider>();
		}

		/// <summary>
		/// Gives an owner a score text at position under parent through three fields, fieldScoreGO,
		/// fieldScoreTrans and fieldScore, which the owner's script must all have. BalloonPopScene
		/// writes the same three fields by hand.
		/// </summary>
		static void FieldScore(dynamic owner, Transform parent, Vector3 position)
		{
			GameObject go = Obj("FieldScore", parent, position);
			owner.fieldScoreGO = go;
			owner.fieldScoreTrans = go.transform;
			owner.fieldScore = go.AddComponent<SpriteText>();
		}

		/// <summary>
		/// Builds the kitchen script with its animation, the buddy with its trigger and cabinet
		/// spots, the dishes, the vent and its grate, the cabinet doors with their clips and the
		/// banking door. Zen adds a cabinet timer and a score text for each cabinet.
		/// </summary>
		static Component MakeKitchen(GameObject cameraObject)
		{
			GameObject go = Obj("Kitchen", null, new Vector3(0, -8, 14));
			Audio(go);
			dynamic kitchen = go.AddComponent(kinds.kitchen);
			kitchen.myAnim = go.AddComponent<Animation>();
			kitchen.myAnim.clip = new AnimationClip { name = "idle" };
			kitchen.myCam = cameraObject;
			// The buddy, and below the dishes, start at local height 100.
			GameObject buddy = Obj("Buddy", go.transform, new Vector3(0, 100, 0));
			kitchen.myBuddy = buddy;
			kitchen.myBuddyAnim = buddy.AddComponent<PackedSprite>();
			GameObject buddyTrigger = Obj("BuddyTrigger", buddy.transform);
			Box(buddyTrigger, new Vector3(2, 2, 1), true);
			buddyTrigger.AddComponent(kinds.buddyTrigger);
			// One cabinet spot per side, at x -8.8 and 8.8 and y 14, the same x at which the
			// cabinet doors below stand shut.
			kitchen.buddyLeftCabPos = new[] { new Vector2(-8.8f, 14) };
			kitchen.buddyRightCabPos = new[] { new Vector2(8.8f, 14) };
			var normal = new string[Levels + 1];
			var talk = new string[Levels + 1];
			// Eight names each, ani_Buddy0 to ani_Buddy7 and ani_BuddyTalk0 to ani_BuddyTalk7, one
			// for each of the Levels + 1 entries.
			for (int i = 0; i <= Levels; i++) { normal[i] = "ani_Buddy" + i; talk[i] = "ani_BuddyTalk" + i; }
			kitchen.aniBuddyNormal = normal;
			kitchen.aniBuddyTalk = talk;
			// Each talk field gets two names made of "vo_", the field name and 1 or 2, so
			// voPearTalk gets vo_voPearTalk1 and vo_voPearTalk2.
			foreach (string field in new[] { "voPearTalk", "voMarshmallowTalk", "voGPawLemmonTalk", "voPassionTalk", "voMidgetAppleTalk", "voGrapefruitTalk" })
				kinds.kitchen.GetField(field).SetValue(kitchen, new[] { "vo_" + field + "1", "vo_" + field + "2" });
			GameObject dishes = Obj("Dishes", go.transform, new Vector3(0, 100, 0));
			kitchen.dishes = dishes;
			Box(dishes, new Vector3(1, 0.5f, 1), false);
			dishes.AddComponent<DishCollider>();
			GameObject ventTrigger = Obj("VentTrigger", go.transform, new Vector3(0, 15.3f, -0.15f));
			kitchen.ventTrigger = ventTrigger;
			Box(ventTrigger, new Vector3(2.5f, 2, 2), true);
			ventTrigger.AddComponent<VentTrigger>();
			// The vent trigger starts inactive. Its target point sits at the same height, 1.15
			// further along z.
			ventTrigger.active = false;
			kitchen.ventFruitTarget = Point("VentFruitTarget", go.transform, new Vector3(0, 15.3f, 1));
			GameObject vent = Obj("Vent", go.transform, new Vector3(3.5f, 14, -4.75f));
			GameObject grate = Obj("VentGrate", vent.transform);
			Box(grate, new Vector3(2, 1, 1.5f), false);
			grate.AddComponent<VentCollider>().myCam = cameraObject;
			kitchen.ventSplatterColors = Fill(FruitNames.Length, Color.white);
			kitchen.ventSplatterLeft = Add<ParticleEmitter>("VentSplatterLeft", go.transform);
			kitchen.ventSplatterRight = Add<ParticleEmitter>("VentSplatterRight", go.transform);
			FieldScore(kitchen, go.transform, new Vector3(0, 12, 0));
			if (kinds.zen)
			{
				// The buddy knocks each time the cabinet timer's interval runs out.
				UltimateTimer cabinetTimer = Add<UltimateTimer>("CabinetTimer", go.transform);
				cabinetTimer.seconds = 20;
				cabinetTimer.RepeatCount = 0;
				kitchen.cabinetTimer = cabinetTimer;
				kitchen.leftCabFieldScoreGO = Obj("LeftCabinetFieldScore", go.transform, new Vector3(-8.8f, 13, 0));
				kitchen.leftCabFieldScore = kitchen.leftCabFieldScoreGO.AddComponent<SpriteText>();
				kitchen.rightCabFieldScoreGO = Obj("RightCabinetFieldScore", go.transform, new Vector3(8.8f, 13, 0));
				kitchen.rightCabFieldScore = kitchen.rightCabFieldScoreGO.AddComponent<SpriteText>();
			}
			// The cabinets' doors stand in front of the buddy's spots; the kitchen's open and close
			// clips slide each one aside and back.
			foreach (string side in new[] { "l", "r" })
			{
				// A door shuts at x -8.8 or 8.8 and opens at 1.4 times that, -12.32 or 12.32.
				float shut = side == "l" ? -8.8f : 8.8f, open = shut * 1.4f;
				string cabinetDoor = "CabinetDoor_" + side;
				Box(Obj(cabinetDoor, go.transform, new Vector3(shut, 14, -1.2f)), new Vector3(3.5f, 3.5f, 0.5f), false);
				// Clip names are built from the side: cabinet_il_open, cabinet_il_close,
				// cabinet_ir_open and cabinet_ir_close.
				kitchen.myAnim.AddClip(DoorClip(cabinetDoor, shut, open), "cabinet_i" + side + "_open");
				kitchen.myAnim.AddClip(DoorClip(cabinetDoor, open, shut), "cabinet_i" + side + "_close");
			}
			// The cabinet door on the right: a fruit that strikes it banks into the right blender.
			GameObject door = Obj("Door", go.transform, new Vector3(8, 9.25f, -2));
			GameObject doorPanel = Obj("DoorPanel", door.transform);
			Box(doorPanel, new Vector3(1, 6.5f, 6), false);
			doorPanel.AddComponent<DoorCollider>();
			return kitchen;
		}

		/// <summary>
		/// Makes a one-second clip that moves the object at path cabinetDoor, relative to the
		/// animated kitchen, along local x from from to to. The path resolves only while the door
		/// is a direct child of the kitchen named exactly cabinetDoor.
		/// </summary>
		static AnimationClip DoorClip(string cabinetDoor, float from, float to)
		{
			var clip = new AnimationClip();
			clip.SetCurve(cabinetDoor, typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, from), new Keyframe(1, to)));
			return clip;
		}

		static Component MakeCuttingBoard()
		{
			// The board starts at (4.7, -6, 4), and its end position is y -2.1, the microwave's
			// height.
			GameObject go = Obj("CuttingBoard", null, new Vector3(4.7f, -6, 4));
			Audio(go);
			Box(go, new Vector3(3, 1.5f, 3), true);
			dynamic board = go.AddComponent(kinds.board);
			var start = new[] { new Vector3(4.7f, -6, 4) };
			var end = new[] { new Vector3(4.7f, -2.1f, 4) };
			board.startPositions = start;
			board.endPositions = end;
			// One active row per speed (3) or per level (8).
			board.activeRows = Fill(kinds.zen ? Speeds : Levels + 1, 1);
			board.mySpriteLeft = Add<PackedSprite>("BoardSpriteLeft", go.transform);
			board.mySpriteRight = Add<PackedSprite>("BoardSpriteRight", go.transform);
			board.myAnimLeft = Add<Animation>("KnifeAnimLeft", go.transform);
			board.myAnimRight = Add<Animation>("KnifeAnimRight", go.transform);
			// myAnim starts out as the left knife's animation.
			board.myAnim = board.myAnimLeft;
			board.knifeArmLeft = Obj("KnifeArmLeft", go.transform);
			board.knifeArmRight = Obj("KnifeArmRight", go.transform);
			board.knifeArmLeft.active = false;
			board.knifeArmRight.active = false;
			board.SantaSquashSystem = Obj("SantaSquashSystem", go.transform);
			GameObject squashObject = Obj("Squash", go.transform);
			Audio(squashObject);
			dynamic squash = squashObject.AddComponent(kinds.squash);
			// The board and the squash reference each other.
			board.squash = squash;
			squash.mySprite = squashObject.AddComponent<PackedSprite>();
			squash.voAfterSmashDialog = Clips("vo_Squash_Smash", 2);
			squash.cuttingBoard = board;
			// Each smash starts 4 above and ends 0.5 above, level with the kill position.
			squash.leftBoardStartSmashPos = new Vector3(0, 4, 0);
			squash.rightBoardStartSmashPos = new Vector3(0, 4, 0);
			squash.leftBoardEndSmashPos = new Vector3(0, 0.5f, 0);
			squash.rightBoardEndSmashPos = new Vector3(0, 0.5f, 0);
			board.killPosition = Point("KillPosition", go.transform, new Vector3(0, 0.5f, 0));
			board.fruitPos = Point("FruitPosition", go.transform, Vector3.zero);
			board.sfx_KnifeReveal = Clip("sfx_KnifeReveal");
			board.sfx_KnifeChop = Clip("sfx_KnifeChop");
			board.sfx_fallfromsky = Clip("sfx_FallFromSky");
			board.bitDispenserEmit = Add<ParticleEmitter>("BitDispenser", go.transform);
			board.squashParticleSystemLeft = Add<ParticleEmitter>("SquashParticlesLeft", go.transform);
			board.squashParticleSystemRight = Add<ParticleEmitter>("SquashParticlesRight", go.transform);
			board.deathSplatColors = Fill(FruitNames.Length, Color.white);
			// Each name fills the field of that name plus Chop, for example starfruitChop, so each
			// mode's board script needs all nine.
			foreach (string chop in new[] { "apple", "banana", "cantaloupe", "figglecorn", "holiday", "pineapple", "tomato", "starfruit", "strawberry" })
				kinds.board.GetField(chop + "Chop").SetValue(board, MakeChop(chop + "Chop"));
			FieldScore(board, go.transform, new Vector3(0, 1, 0));
			return board;
		}
		/// <summary>
		/// A chop waits at (0, -40, 0) with front and back halves, and its spawn position is that
		/// same point.
		/// </summary>
		static GameObject MakeChop(string name)
		{
			GameObject go = Obj(name, null, new Vector3(0, -40, 0));
			FruitChop chop = go.AddComponent<FruitChop>();
			chop.fruitFront = Add<Rigidbody>(name + "Front", go.transform);
			chop.fruitBack = Add<Rigidbody>(name + "Back", go.transform);
			chop.topForce = 3;
			chop.bottomForce = 2;
			chop.killTime = 2;
			chop.spawnPosition = new Vector3(0, -40, 0);
			return go;
		}

		static GameObject MakeMicrowave(Transform hud)
		{
			// Placed at (-4.7, -2.1, 4), mirroring the cutting board's end position across x 0.
			GameObject go = Obj("Microwave", null, new Vector3(-4.7f, -2.1f, 4));
			Audio(go);
			dynamic micro = go.AddComponent(kinds.microwave);
			micro.myAnim = go.AddComponent<Animation>();
			GameObject trigger = Obj("MicroTrigger", go.transform);
			micro.myTrigger = trigger;
			Box(trigger, new Vector3(3, 1.5f, 3), true);
			trigger.AddComponent<MicroTrigger>();
			micro.nukeButtonAnim = Add<PackedSprite>("NukeButton", go.transform);
			micro.fruitPos = Point("FruitPosition", go.transform, Vector3.zero);
			micro.openLength = 10f;
			// Only Zen's microwave gets a per-speed table: 1, 2, 3.
			if (kinds.zen) micro.myScoreBasedOnConfig = new[] { 1, 2, 3 };
			// Each field name is also the clip name.
			foreach (string clip in new[] { "sfx_MicroButton_Inactive", "sfx_MicroButton_Activated", "sfx_MicroBeep", "sfx_MicroCooking", "sfx_Nuke", "sfx_DoorOpen", "sfx_DoorClose" })
				kinds.microwave.GetField(clip).SetValue(micro, Clip(clip));
			FieldScore(micro, go.transform, new Vector3(0, 1, 0));
			// This HUD button calls OpenDoor on the microwave script, not on the manager.
			Button("btn_OpenDoor", hud, (MonoBehaviour)micro, "OpenDoor");
			GameObject blastObject = Obj("NukeBlast", null);
			micro.blast = blastObject;
			Renderer(blastObject);
			dynamic blast = blastObject.AddComponent(kinds.blast);
			blast.objWithRenderer = blastObject;
			blast.alphaBuffer = 0.05f;
			blast.fadeInTime = 0.5f;
			blast.fadeOutTime = 0.5f;
			// Two power cells over the counter; each gives the microwave one charge when hit.
			PowerCell("PowerCell1", new Vector3(0, -0.5f, 8), go);
			PowerCell("PowerCell2", new Vector3(-3, -0.5f, 8), go);
			return go;
		}

		static void PowerCell(string name, Vector3 position, GameObject micro)
		{
			GameObject cell = Obj(name, null, position);
			Box(cell, new Vector3(1.5f, 1, 1), true);
			cell.AddComponent<NukePowerTrigger>().micro = micro;
		}

		/// <summary>
		/// The lime sits under a holder parked at y -40 and keeps the holder's transform in
		/// myParentTrans. Both of its rows span x -3 to 3 at z 7.75.
		/// </summary>
		static Component MakeLime(GameObject micro)
		{
			GameObject holder = Obj("LimeHolder", null, new Vector3(0, -40, 0));
			GameObject go = Obj("Lime", holder.transform);
			Audio(go);
			go.AddComponent<SphereCollider>().radius = 0.6f;
			go.GetComponent<SphereCollider>().isTrigger = true;
			dynamic lime = go.AddComponent(kinds.lime);
			lime.myParentTrans = holder.transform;
			lime.micro = micro;
			lime.middleRowXStart = new Vector2(-3, 3);
			lime.backRowXStart = new Vector2(-3, 3);
			lime.middleRowZPos = 7.75f;
			lime.backRowZPos = 7.75f;
			return lime;
		}

		static GameObject MakeBalloon()
		{
			// Starts at height 50. Both rows span x -12 to 12 at z 8.
			GameObject go = Obj("Balloon", null, new Vector3(0, 50, 8));
			Audio(go);
			dynamic balloon = go.AddComponent(kinds.balloon);
			balloon.frontRowXStart = new Vector2(-12, 12);
			balloon.middleRowXStart = new Vector2(-12, 12);
			balloon.frontRowZPos = 8f;
			balloon.middleRowZPos = 8f;
			if (kinds.zen)
			{
				// Zen scales speed and both scores by speed index, for example 2.5, 6000 and 1000
				// at index 1.
				balloon.configSpeeds = new[] { 2f, 2.5f, 3f };
				balloon.scoreBasedOnConfig = new[] { 3000, 6000, 9000 };
				balloon.balloonHitScoreBasedOnConfig = new[] { 500, 1000, 1500 };
				FieldScore(balloon, go.transform, new Vector3(0, 1.5f, 0));
			}
			else
			{
				// Classic gets eight entries: speed 2 and score 300.
				balloon.lvlSpeeds = Fill(Levels + 1, 2f);
				balloon.lvlScores = Fill(Levels + 1, 300);
			}
			GameObject trigger = Obj("BalloonTrigger", go.transform);
			Box(trigger, new Vector3(2, 2, 1), true);
			trigger.AddComponent<BalloonTrigger>();
			// The bust is a separate object 50 below the origin, not a child of the balloon.
			GameObject bust = Obj("BalloonBust", null, new Vector3(0, -50, 0));
			bust.AddComponent<ParticleEmitter>();
			balloon.balloonBust = bust.transform;
			// The rider is tagged Special, hangs 2.5 below the balloon and is left inactive by
			// MakeFruit.
			GameObject rider = MakeFruit("BalloonRider", go.transform, "Special");
			rider.transform.localPosition = new Vector3(0, -2.5f, 0);
			balloon.myRider = rider;
			return go;
		}

		static Transform MakeMistletoeAndStocking()
		{
			// The stocking's spots are on the path of a long fling, the mistletoe hangs above them.
			Vector3[] spots = { new Vector3(-4, 5.66f, 12), new Vector3(4, 5.66f, 12), new Vector3(-2, 5.66f, 12), new Vector3(2, 5.66f, 12) };
			Transform root = Obj("Holiday", null).transform;
			// Stocking and mistletoe both start at height 1000, under one Holiday root.
			GameObject stockingObject = Obj("Stocking", root, new Vector3(0, 1000, 0));
			Audio(stockingObject);
			dynamic stocking = stockingObject.AddComponent(kinds.stocking);
			// Both fields take the same array instance, so a change through one shows in the
			// other. The mistletoe's pair below shares its own array in the same way.
			stocking.spawnPositions = spots;
			stocking.poofParticlePositions = spots;
			stocking.meshRenderer = Renderer(stockingObject);
			stocking.poof = Poof("StockingPoof", root);
			stocking.myFruitTarget = Point("FruitTarget", stockingObject.transform, Vector3.zero);
			stocking.sfx_FruitCatch = Clip("sfx_FruitCatch");
			stocking.sfx_CupHit = Clip("sfx_CupHit");
			stocking.fruitCatchLength = 2f;
			stocking.multValue = 5;
			FieldScore(stocking, stockingObject.transform, new Vector3(0, 1, 0));
			// One inactive trigger box per spot, four in all, each with a BlenderTrigger,
			// collected into fruitTriggers.
			var triggers = new Collider[spots.Length];
			for (int i = 0; i < spots.Length; i++)
			{
				GameObject trigger = Obj("StockingTrigger" + i, stockingObject.transform);
				triggers[i] = Box(trigger, new Vector3(2, 2, 2), true);
				trigger.AddComponent<BlenderTrigger>();
				trigger.active = false;
			}
			stocking.fruitTriggers = triggers;
			GameObject mistletoeObject = Obj("Mistletoe", root, new Vector3(0, 1000, 0));
			Audio(mistletoeObject);
			dynamic mistletoe = mistletoeObject.AddComponent(kinds.mistletoe);
			mistletoe.mySprite = mistletoeObject.AddComponent<PackedSprite>();
			mistletoe.meshRenderer = Renderer(mistletoeObject);
			mistletoe.poof = Poof("MistletoePoof", root);
			mistletoe.stocking = stocking;
			var above = new Vector3[spots.Length];
			// Each mistletoe spot is 3 above the stocking spot with the same index, for example
			// (-4, 8.66, 12) over (-4, 5.66, 12).
			for (int i = 0; i < spots.Length; i++) above[i] = spots[i] + new Vector3(0, 3, 0);
			mistletoe.spawnPositions = above;
			mistletoe.poofParticlePositions = above;
			mistletoe.voOrangeInteraction = Clips("vo_Mistletoe_Convo", 4);
			mistletoe.voBehold = Clips("vo_Mistletoe_Behold", 2);
			return root;
		}

		/// <summary>
		/// Returns the particle system, with the sfx_Poof clip set on the same object's audio.
		/// </summary>
		static ParticleSystem Poof(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			Audio(go).clip = Clip("sfx_Poof");
			return go.AddComponent<ParticleSystem>();
		}

		/// <summary>
		/// A wall is an unparented trigger box with a WallCollider; both scenes build their walls
		/// through it.
		/// </summary>
		internal static void Wall(string name, Vector3 position, Vector3 size)
		{
			GameObject wall = Obj(name, null, position);
			Box(wall, size, true);
			wall.AddComponent<WallCollider>();
		}
	}
}
