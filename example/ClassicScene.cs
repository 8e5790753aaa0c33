// The Mode_Classic scene: mgr_Game and every object its inspector fields name, laid out so that a
// fling from the bottom centre of the screen reaches each target as the fruit's forces send it.
// World units: the fruit is served at (0, -5.5, 0) and flies into the kitchen along +z; the
// blenders stand at z 13, the cutting board and the microwave low at z 4, the balloon and the
// lime cross at z 8 and 7.75, the cabinets' buddies and the vent are high on the back wall.
using UnityEngine;
using static Example.Make;

namespace Example
{
	public static class ClassicScene
	{
		public static readonly string[] FruitNames = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };
		static readonly Fruit.Type[] FruitTypes = { Fruit.Type.Apple, Fruit.Type.Banana, Fruit.Type.Tomato, Fruit.Type.Cantaloupe, Fruit.Type.Pineapple, Fruit.Type.Strawberry, Fruit.Type.Figglecorn };
		public const int Levels = 7;
		/// <summary>The score of each fruit kind, the same at every level.</summary>
		public const int FruitScore = 100;
		/// <summary>The blenders' x and their score multipliers, left to right.</summary>
		public static readonly float[] BlenderX = { -5.6f, 0f, 5.6f };
		public static readonly int[] BlenderMult = { 1, 2, 3 };

		public static void Build()
		{
			GameObject cameraObject = Obj("Main Camera", null, new Vector3(0, 0, -10));
			Camera camera = cameraObject.AddComponent<Camera>();
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<CameraShake>();

			GameObject managerObject = Obj("mgr_Game", null);
			Audio(managerObject);
			mgr_Game game = managerObject.AddComponent<mgr_Game>();
			game.myCam = camera;
			game.totLevels = Levels;
			game.lvlPointGates = new float[] { 0, 600, 800, 1000, 1200, 1400, 1600, 1800 };
			game.levelBonusTime = Fill(Levels + 1, 10f);
			game.buddyBonusTime = Fill(Levels + 1, 5f);
			game.killCounts = new int[7];
			game.minSwipeDist = 100;
			game.maxSwipeDist = 245;
			game.maxSwipeTime = 0.5f;
			game.swipeSound = Clip("sfx_Swipe");
			game.runMistletoeGameSystem = true;
			game.mistletoeSystemTimer = Add<UltimateTimer>("MistletoeTimer", null);
			game.mistletoeSystemTimer.seconds = 20;

			Add<PropMaterialManagerPlus>("PropMaterialManager", null);

			GameObject audioObject = Obj("mgr_Audio", null);
			Audio(audioObject).loop = true;
			mgr_Audio gameAudio = audioObject.AddComponent<mgr_Audio>();

			// The HUD and the panels.
			game.gameMenu = Add<UIPanelManager>("UI", null);
			Transform ui = game.gameMenu.transform;
			Transform hud = Panel("pnl_Game", ui).transform;
			game.gameMenu.initialPanel = hud.GetComponent<UIPanel>();
			game.pauseButton = Button("btn_Pause", hud, game, "PauseGame");
			Button("btn_CabinetLeft", hud, game, "CabinetTapLeft");
			Button("btn_CabinetRight", hud, game, "CabinetTapRight");
			game.progBar = Obj("ProgressBar", hud);
			game.lvlProgressDisplay = Add<UIProgressBar>("bar_Level", game.progBar.transform);
			game.scoreDisplay = Text("txt_Score", hud);
			game.timeDisplay = Text("txt_Time", hud);
			game.timerMat = new Material { name = "mat_Timer" };
			GameObject timerObject = Obj("Timer", hud);
			Audio(timerObject);
			Timer timer = timerObject.AddComponent<Timer>();
			timer.gameTimeHUD = game.timeDisplay;
			timer.timerMat = game.timerMat;
			game.gameTimer = timer;
			game.cdObj = Obj("Countdown", hud);
			game.cdSprite = game.cdObj.AddComponent<PackedSprite>();
			game.cdSprite.animations = new[] { "ani_Ready", "ani_Set", "ani_Go" };
			game.cdObj.active = false;
			game.messages = Obj("Messages", hud);
			game.messageSprite = game.messages.AddComponent<PackedSprite>();
			game.messageSprite.animations = new[] { "ani_LevelUp", "ani_BuddyBonus", "ani_BoardKill", "ani_BankShot", "ani_MegaBonus", "ani_GameOver", "ani_Knock", "ani_BalloonBonus", "ani_HolidayBonus" };
			game.messages.active = false;
			game.titleKitchen = Obj("titleKitchen", hud);
			game.titleCarnage = Obj("titleCarnage", hud);
			game.titleSplat = Obj("titleSplat", hud);
			game.fruitDisplay = Add<PackedSprite>("FruitDisplay", hud);
			game.IAP_ZeroAddsGO = Button("btn_PauseRemoveAds", Panel("pnl_Pause", ui).transform, game, "PurchaseAdRemovalFromPause").gameObject;
			Transform pause = ui.Find("pnl_Pause");
			Button("btn_Resume", pause, game, "ResumeGame");
			Button("btn_PauseRestart", pause, game, "RestartGame");
			Button("btn_PauseMainMenu", pause, game, "MainMenu");
			game.pauseLoadingTxtGO = Text("txt_PauseLoading", pause).gameObject;
			game.pauseLoadingTxtGO.active = false;
			game.blackScreen = Obj("BlackScreen", pause);
			Renderer(game.blackScreen);
			game.IAP_PauseAlertPopup = Popup("IAP_PausePopup", pause, game, "PurchasePauseAlert");

			Transform resultsPanel = Panel("pnl_Results", ui).transform;
			game.results = Obj("Results", resultsPanel);
			Results results = game.results.AddComponent<Results>();
			foreach (string field in new[] { "gameScore", "highScore", "appleKills", "bananaKills", "tomatoKills", "cantaloupeKills", "pineappleKills", "strawberryKills", "figglecornKills", "accuracy", "overallKills", "level", "prompt" })
				typeof(Results).GetField(field).SetValue(results, Text("txt_Result_" + field, game.results.transform));
			results.postButtons = Obj("PostButtons", game.results.transform);
			results.twitterButton = Button("btn_Twitter", results.postButtons.transform, results, "TwitterButton").gameObject;
			results.fbButton = Button("btn_Facebook", results.postButtons.transform, results, "FBButton").gameObject;
			results.twitterButtonLite = Button("btn_TwitterLite", results.postButtons.transform, results, "TwitterButton").gameObject;
			results.fbButtonLite = Button("btn_FacebookLite", results.postButtons.transform, results, "FBButton").gameObject;
			results.gcButton = Obj("btn_GameCenter", results.postButtons.transform);
			results.IAPOrangeResults = Button("btn_ResultsRemoveAds", game.results.transform, game, "PurchaseAdRemovalFromResults").gameObject;
			Button("btn_ResultsRestart", game.results.transform, results, "RestartGame");
			Button("btn_ResultsMainMenu", game.results.transform, results, "MainMenu");
			game.blackScreenRes = Obj("BlackScreenResults", resultsPanel);
			Renderer(game.blackScreenRes);
			game.IAP_ResultsAlertPopup = Popup("IAP_ResultsPopup", resultsPanel, game, "PurchaseResultsAlert");
			game.IAP_OrangeBtn = Button("btn_ResultsOrange", resultsPanel, game, "PurchaseAdRemovalFromResults").gameObject;

			// The host.
			GameObject orangeObject = Obj("Orange", null, new Vector3(-9, -8, 2));
			Audio(orangeObject);
			Orange orange = orangeObject.AddComponent<Orange>();
			orange.mySprite = orangeObject.AddComponent<PackedSprite>();
			orange.voRSG = Clips("vo_Orange_RSG", 3);
			orange.voFruitWelcome = Clips("vo_Orange_Welcome", 10);
			orange.voBlenderEnter = Clips("vo_Orange_Blender", 2);
			orange.voStockingEnter = Clips("vo_Orange_Stocking", 2);
			orange.voBuddyTalk = Clips("vo_Orange_Buddy", Levels);
			orange.voGameOver = Clips("vo_Orange_GameOver", 3);
			orange.voMistletoeInteraction = Clips("vo_Orange_Mistletoe", 4);
			foreach (string clip in new[] { "voBuddyHit", "voBankShot", "voBoardEnter", "voMegaBonus", "voLevelUp", "voNewHS", "voBalloonEnter", "voBalloonBonus", "voHolidayBonus", "voMicroOpen" })
				typeof(Orange).GetField(clip).SetValue(orange, Clip(clip));

			// The fruit, a set for each level, waiting out of sight.
			game.fruitParent = Obj("Fruit", null, new Vector3(0, -30, 0)).transform;
			game.lvlParents = new Transform[Levels];
			var levelFruits = new GameObject[Levels][];
			for (int level = 0; level < Levels; level++)
			{
				game.lvlParents[level] = Obj("lvl" + (level + 1), game.fruitParent).transform;
				int kinds = System.Math.Min(level + 2, FruitNames.Length);
				levelFruits[level] = new GameObject[4];
				for (int i = 0; i < 4; i++)
					levelFruits[level][i] = MakeFruit(FruitNames[i % kinds] + "_" + (level + 1) + "_" + i, game.lvlParents[level], FruitNames[i % kinds], FruitTypes[i % kinds]);
			}
			game.lvl1Fruits = levelFruits[0];
			game.lvl2Fruits = levelFruits[1];
			game.lvl3Fruits = levelFruits[2];
			game.lvl4Fruits = levelFruits[3];
			game.lvl5Fruits = levelFruits[4];
			game.lvl6Fruits = levelFruits[5];
			game.lvl7Fruits = levelFruits[6];
			game.holidayFruit = MakeFruit("Holiday", game.fruitParent, "Holiday", Fruit.Type.Holiday);
			gameAudio.fruitParent = game.fruitParent.gameObject;

			GameObject board = Obj("ServingBoard", null);
			ServingBoard serving = board.AddComponent<ServingBoard>();
			serving.myLoadPos = new Vector3(0, -9, 0);
			serving.myServePos = new Vector3(0, -6, 0);
			serving.serveTime = 0.5f;
			Vector3 onBoard = new Vector3(0, 0.5f, 0);
			foreach (string field in new[] { "appleOffset", "bananaOffset", "cantaloupeOffset", "pineappleOffset", "strawberryOffset", "tomatoOffset", "holidayOffset", "figglecornOffset", "specialOffset" })
				typeof(ServingBoard).GetField(field).SetValue(serving, onBoard);
			game.servingBoard = board;

			// The blenders on the back counter.
			Transform blenders = Obj("Blenders", null).transform;
			game.blenderParent = blenders;
			gameAudio.blenderParent = blenders.gameObject;
			string[] sides = { "Left", "Centre", "Right" };
			for (int i = 0; i < 3; i++) MakeBlender("Blender_" + sides[i], blenders, i);

			Kitchen kitchen = MakeKitchen(cameraObject);
			game.kitchen = kitchen.gameObject;
			game.theKitchen = kitchen;

			game.cuttingBoard = MakeCuttingBoard().transform;
			orange.cuttingBoard = game.cuttingBoard.gameObject;

			game.microwave = MakeMicrowave(game, hud);
			game.lime = MakeLime(game.microwave);
			game.balloon = MakeBalloon();
			game.stocking = MakeMistletoeAndStocking();

			// The walls: a fruit that leaves the kitchen is reset.
			Wall("WallBack", new Vector3(0, 0, 22), new Vector3(40, 40, 1));
			Wall("WallLeft", new Vector3(-13, 0, 10), new Vector3(1, 40, 30));
			Wall("WallRight", new Vector3(13, 0, 10), new Vector3(1, 40, 30));
			Wall("Floor", new Vector3(0, -14, 10), new Vector3(40, 2, 30));
		}

		static AlertPopup Popup(string name, Transform parent, mgr_Game game, string methods)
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

		static GameObject MakeFruit(string name, Transform parent, string tag, Fruit.Type type)
		{
			GameObject go = Obj(name, parent);
			go.tag = tag;
			Audio(go);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			go.AddComponent<SphereCollider>().radius = 0.5f;
			Fruit fruit = go.AddComponent<Fruit>();
			fruit.myType = type;
			fruit.mySprite = go.AddComponent<PackedSprite>();
			fruit.mySprite.animations = new[] { "ani_Idle", "ani_Scream", "ani_Talk", "ani_Fried", "ani_Balloon" };
			fruit.maxXForce = 6;
			fruit.maxYForce = 16;
			fruit.maxZForce = 10;
			fruit.maxZRot = 2;
			fruit.killTime = 10;
			fruit.vo_myScream = Clip("vo_" + tag + "_Scream");
			fruit.voBalloonEnter = new[] { "vo_" + tag + "_Balloon" };
			fruit.voWelcomeResponse = new[] { "vo_" + tag + "_Welcome" };
			fruit.myScoreBasedOnLevel = Fill(Levels + 1, FruitScore);
			go.active = false;
			return go;
		}

		static void MakeBlender(string name, Transform parent, int index)
		{
			float x = BlenderX[index];
			GameObject go = Obj(name, parent, new Vector3(x, 2.9f, 13));
			Audio(go);
			Blender blender = go.AddComponent<Blender>();
			blender.blenderID = index;
			blender.multValue = BlenderMult[index];
			blender.myAnim = go.AddComponent<Animation>();
			blender.myFruitTarget = Point("FruitTarget", go.transform, new Vector3(0, 1, 0));
			blender.levelActive = Fill(Levels + 1, true);
			blender.startHPos = x;
			blender.restHPos = new[] { x };
			blender.moveSpeeds = new float[Levels + 1];
			blender.hMoveRange = new[] { x - 1, x + 1 };
			blender.bitDispenserEmit = Add<ParticleEmitter>("BitDispenser", go.transform);
			blender.bitDispenserRender = blender.bitDispenserEmit.gameObject.AddComponent<ParticleRenderer>();
			blender.groundSplatterMat = new Material { name = "mat_GroundSplatter" };
			blender.groundSplatterAnim = Add<Animation>("GroundSplatter", go.transform);
			foreach (string field in new[] { "appleSplatter", "bananaSplatter", "pineappleSplatter", "cantaloupeSplatter", "strawberrySplatter", "tomatoSplatter", "holidaySplatter", "figglecornSplatter" })
				typeof(Blender).GetField(field).SetValue(blender, Textures(2));
			blender.specialSplatter = new Texture();
			blender.sfx_FruitCatch = Clip("sfx_FruitCatch");
			blender.sfx_CupHit = Clip("sfx_CupHit");
			blender.blendLength = 2;
			blender.fieldScoreGO = Obj("FieldScore", go.transform, new Vector3(0, 2, 0));
			blender.fieldScoreTrans = blender.fieldScoreGO.transform;
			blender.fieldScore = blender.fieldScoreGO.AddComponent<SpriteText>();
			GameObject trigger = Obj("Trigger", go.transform);
			Box(trigger, new Vector3(3, 2, 2), true);
			trigger.AddComponent<BlenderTrigger>();
			GameObject cup = Obj("Cup", go.transform, new Vector3(0, -2.5f, 0));
			Box(cup, new Vector3(2.5f, 3, 2), false);
			cup.AddComponent<BlenderCollider>();
		}

		static Kitchen MakeKitchen(GameObject cameraObject)
		{
			GameObject go = Obj("Kitchen", null, new Vector3(0, -8, 14));
			Audio(go);
			Kitchen kitchen = go.AddComponent<Kitchen>();
			kitchen.myAnim = go.AddComponent<Animation>();
			kitchen.myAnim.clip = new AnimationClip { name = "idle" };
			kitchen.myCam = cameraObject;
			kitchen.myBuddy = Obj("Buddy", go.transform, new Vector3(0, 100, 0));
			kitchen.myBuddyAnim = kitchen.myBuddy.AddComponent<PackedSprite>();
			GameObject buddyTrigger = Obj("BuddyTrigger", kitchen.myBuddy.transform);
			Box(buddyTrigger, new Vector3(2, 2, 1), true);
			buddyTrigger.AddComponent<BuddyTrigger>();
			kitchen.buddyLeftCabPos = new[] { new Vector2(-8.8f, 14) };
			kitchen.buddyRightCabPos = new[] { new Vector2(8.8f, 14) };
			kitchen.aniBuddyNormal = new string[Levels + 1];
			kitchen.aniBuddyTalk = new string[Levels + 1];
			for (int i = 0; i <= Levels; i++) { kitchen.aniBuddyNormal[i] = "ani_Buddy" + i; kitchen.aniBuddyTalk[i] = "ani_BuddyTalk" + i; }
			foreach (string field in new[] { "voPearTalk", "voMarshmallowTalk", "voGPawLemmonTalk", "voPassionTalk", "voMidgetAppleTalk", "voGrapefruitTalk" })
				typeof(Kitchen).GetField(field).SetValue(kitchen, new[] { "vo_" + field + "1", "vo_" + field + "2" });
			kitchen.dishes = Obj("Dishes", go.transform, new Vector3(0, 100, 0));
			Box(kitchen.dishes, new Vector3(1, 0.5f, 1), false);
			kitchen.dishes.AddComponent<DishCollider>();
			kitchen.ventTrigger = Obj("VentTrigger", go.transform, new Vector3(0, 15.3f, -0.15f));
			Box(kitchen.ventTrigger, new Vector3(2.5f, 2, 2), true);
			kitchen.ventTrigger.AddComponent<VentTrigger>();
			kitchen.ventTrigger.active = false;
			kitchen.ventFruitTarget = Point("VentFruitTarget", go.transform, new Vector3(0, 15.3f, 1));
			GameObject vent = Obj("Vent", go.transform, new Vector3(3.5f, 17.5f, 0));
			GameObject grate = Obj("VentGrate", vent.transform);
			Box(grate, new Vector3(2, 1, 1), false);
			grate.AddComponent<VentCollider>().myCam = cameraObject;
			kitchen.ventSplatterColors = Fill(7, Color.white);
			kitchen.ventSplatterLeft = Add<ParticleEmitter>("VentSplatterLeft", go.transform);
			kitchen.ventSplatterRight = Add<ParticleEmitter>("VentSplatterRight", go.transform);
			kitchen.fieldScoreGO = Obj("FieldScore", go.transform, new Vector3(0, 12, 0));
			kitchen.fieldScoreTrans = kitchen.fieldScoreGO.transform;
			kitchen.fieldScore = kitchen.fieldScoreGO.AddComponent<SpriteText>();
			// The cabinet door on the right: a fruit that strikes it banks into the right blender.
			GameObject door = Obj("Door", go.transform, new Vector3(8, 9.25f, -2));
			GameObject doorPanel = Obj("DoorPanel", door.transform);
			Box(doorPanel, new Vector3(1, 6.5f, 8), false);
			doorPanel.AddComponent<DoorCollider>();
			return kitchen;
		}

		static CuttingBoard MakeCuttingBoard()
		{
			GameObject go = Obj("CuttingBoard", null, new Vector3(4.7f, -6, 4));
			Audio(go);
			Box(go, new Vector3(3, 1.5f, 3), true);
			CuttingBoard board = go.AddComponent<CuttingBoard>();
			board.startPositions = new[] { new Vector3(4.7f, -6, 4) };
			board.endPositions = new[] { new Vector3(4.7f, -2.1f, 4) };
			board.activeRows = Fill(Levels + 1, 1);
			board.mySpriteLeft = Add<PackedSprite>("BoardSpriteLeft", go.transform);
			board.mySpriteRight = Add<PackedSprite>("BoardSpriteRight", go.transform);
			board.myAnimLeft = Add<Animation>("KnifeAnimLeft", go.transform);
			board.myAnimRight = Add<Animation>("KnifeAnimRight", go.transform);
			board.myAnim = board.myAnimLeft;
			board.knifeArmLeft = Obj("KnifeArmLeft", go.transform);
			board.knifeArmRight = Obj("KnifeArmRight", go.transform);
			board.knifeArmLeft.active = board.knifeArmRight.active = false;
			board.SantaSquashSystem = Obj("SantaSquashSystem", go.transform);
			GameObject squashObject = Obj("Squash", go.transform);
			Audio(squashObject);
			board.squash = squashObject.AddComponent<Squash>();
			board.squash.mySprite = squashObject.AddComponent<PackedSprite>();
			board.squash.voAfterSmashDialog = Clips("vo_Squash_Smash", 2);
			board.squash.cuttingBoard = board;
			board.squash.leftBoardStartSmashPos = board.squash.rightBoardStartSmashPos = new Vector3(0, 4, 0);
			board.squash.leftBoardEndSmashPos = board.squash.rightBoardEndSmashPos = new Vector3(0, 0.5f, 0);
			board.killPosition = Point("KillPosition", go.transform, new Vector3(0, 0.5f, 0));
			board.fruitPos = Point("FruitPosition", go.transform, Vector3.zero);
			board.sfx_KnifeReveal = Clip("sfx_KnifeReveal");
			board.sfx_KnifeChop = Clip("sfx_KnifeChop");
			board.sfx_fallfromsky = Clip("sfx_FallFromSky");
			board.bitDispenserEmit = Add<ParticleEmitter>("BitDispenser", go.transform);
			board.squashParticleSystemLeft = Add<ParticleEmitter>("SquashParticlesLeft", go.transform);
			board.squashParticleSystemRight = Add<ParticleEmitter>("SquashParticlesRight", go.transform);
			board.deathSplatColors = Fill(7, Color.white);
			foreach (string chop in new[] { "apple", "banana", "cantaloupe", "figglecorn", "holiday", "pineapple", "tomato", "starfruit", "strawberry" })
				typeof(CuttingBoard).GetField(chop + "Chop").SetValue(board, MakeChop(chop + "Chop"));
			board.fieldScoreGO = Obj("FieldScore", go.transform, new Vector3(0, 1, 0));
			board.fieldScoreTrans = board.fieldScoreGO.transform;
			board.fieldScore = board.fieldScoreGO.AddComponent<SpriteText>();
			return board;
		}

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

		static GameObject MakeMicrowave(mgr_Game game, Transform hud)
		{
			GameObject go = Obj("Microwave", null, new Vector3(-4.7f, -2.1f, 4));
			Audio(go);
			Microwave micro = go.AddComponent<Microwave>();
			micro.myAnim = go.AddComponent<Animation>();
			micro.myTrigger = Obj("MicroTrigger", go.transform);
			Box(micro.myTrigger, new Vector3(3, 1.5f, 3), true);
			micro.myTrigger.AddComponent<MicroTrigger>();
			micro.nukeButtonAnim = Add<PackedSprite>("NukeButton", go.transform);
			micro.fruitPos = Point("FruitPosition", go.transform, Vector3.zero);
			micro.openLength = 10;
			foreach (string clip in new[] { "sfx_MicroButton_Inactive", "sfx_MicroButton_Activated", "sfx_MicroBeep", "sfx_MicroCooking", "sfx_Nuke", "sfx_DoorOpen", "sfx_DoorClose" })
				typeof(Microwave).GetField(clip).SetValue(micro, Clip(clip));
			micro.fieldScoreGO = Obj("FieldScore", go.transform, new Vector3(0, 1, 0));
			micro.fieldScoreTrans = micro.fieldScoreGO.transform;
			micro.fieldScore = micro.fieldScoreGO.AddComponent<SpriteText>();
			Button("btn_OpenDoor", hud, micro, "OpenDoor");
			micro.blast = Obj("NukeBlast", null);
			Renderer(micro.blast);
			NukeBlast blast = micro.blast.AddComponent<NukeBlast>();
			blast.objWithRenderer = micro.blast;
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

		static GameObject MakeLime(GameObject micro)
		{
			GameObject holder = Obj("LimeHolder", null, new Vector3(0, -40, 0));
			GameObject go = Obj("Lime", holder.transform);
			Audio(go);
			go.AddComponent<SphereCollider>().radius = 0.6f;
			go.GetComponent<SphereCollider>().isTrigger = true;
			Lime lime = go.AddComponent<Lime>();
			lime.myParentTrans = holder.transform;
			lime.micro = micro;
			lime.middleRowXStart = lime.backRowXStart = new Vector2(-3, 3);
			lime.middleRowZPos = lime.backRowZPos = 7.75f;
			return go;
		}

		static GameObject MakeBalloon()
		{
			GameObject go = Obj("Balloon", null, new Vector3(0, 50, 8));
			Audio(go);
			Balloon balloon = go.AddComponent<Balloon>();
			balloon.frontRowXStart = balloon.middleRowXStart = new Vector2(-12, 12);
			balloon.frontRowZPos = balloon.middleRowZPos = 8;
			balloon.lvlSpeeds = Fill(Levels + 1, 2f);
			balloon.lvlScores = Fill(Levels + 1, 300);
			GameObject trigger = Obj("BalloonTrigger", go.transform);
			Box(trigger, new Vector3(2, 2, 1), true);
			trigger.AddComponent<BalloonTrigger>();
			GameObject bust = Obj("BalloonBust", null, new Vector3(0, -50, 0));
			bust.AddComponent<ParticleEmitter>();
			balloon.balloonBust = bust.transform;
			GameObject rider = MakeFruit("BalloonRider", go.transform, "Special", Fruit.Type.Special);
			rider.transform.localPosition = new Vector3(0, -2.5f, 0);
			balloon.myRider = rider;
			return go;
		}

		static Transform MakeMistletoeAndStocking()
		{
			// The stocking's spots are on the path of a long fling, the mistletoe hangs above them.
			Vector3[] spots = { new Vector3(-4, 5.66f, 12), new Vector3(4, 5.66f, 12), new Vector3(-2, 5.66f, 12), new Vector3(2, 5.66f, 12) };
			Transform root = Obj("Holiday", null).transform;
			GameObject stockingObject = Obj("Stocking", root, new Vector3(0, 1000, 0));
			Audio(stockingObject);
			Stocking stocking = stockingObject.AddComponent<Stocking>();
			stocking.spawnPositions = spots;
			stocking.poofParticlePositions = spots;
			stocking.meshRenderer = Renderer(stockingObject);
			stocking.poof = Poof("StockingPoof", root);
			stocking.myFruitTarget = Point("FruitTarget", stockingObject.transform, Vector3.zero);
			stocking.sfx_FruitCatch = Clip("sfx_FruitCatch");
			stocking.sfx_CupHit = Clip("sfx_CupHit");
			stocking.fruitCatchLength = 2;
			stocking.multValue = 5;
			stocking.fieldScoreGO = Obj("FieldScore", stockingObject.transform, new Vector3(0, 1, 0));
			stocking.fieldScoreTrans = stocking.fieldScoreGO.transform;
			stocking.fieldScore = stocking.fieldScoreGO.AddComponent<SpriteText>();
			stocking.fruitTriggers = new Collider[spots.Length];
			for (int i = 0; i < spots.Length; i++)
			{
				GameObject trigger = Obj("StockingTrigger" + i, stockingObject.transform);
				stocking.fruitTriggers[i] = Box(trigger, new Vector3(2, 2, 2), true);
				trigger.AddComponent<BlenderTrigger>();
				trigger.active = false;
			}
			GameObject mistletoeObject = Obj("Mistletoe", root, new Vector3(0, 1000, 0));
			Audio(mistletoeObject);
			Mistletoe mistletoe = mistletoeObject.AddComponent<Mistletoe>();
			mistletoe.mySprite = mistletoeObject.AddComponent<PackedSprite>();
			mistletoe.meshRenderer = Renderer(mistletoeObject);
			mistletoe.poof = Poof("MistletoePoof", root);
			mistletoe.stocking = stocking;
			var above = new Vector3[spots.Length];
			for (int i = 0; i < spots.Length; i++) above[i] = spots[i] + new Vector3(0, 3, 0);
			mistletoe.spawnPositions = above;
			mistletoe.poofParticlePositions = above;
			mistletoe.voOrangeInteraction = Clips("vo_Mistletoe_Convo", 4);
			mistletoe.voBehold = Clips("vo_Mistletoe_Behold", 2);
			return root;
		}

		static ParticleSystem Poof(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			Audio(go).clip = Clip("sfx_Poof");
			return go.AddComponent<ParticleSystem>();
		}

		static void Wall(string name, Vector3 position, Vector3 size)
		{
			GameObject wall = Obj(name, null, position);
			Box(wall, size, true);
			wall.AddComponent<WallCollider>();
		}
	}
}
