// The Menu scene: mgr_Menu and every object its inspector fields name, the panel manager with its
// panels, and the buttons and toggles named so that `press NAME` reaches each method the menu offers.
using UnityEngine;
using static Example.Make;

namespace Example
{
	public static class MenuScene
	{
		/// <summary>
		/// The order here matters three ways. It builds each button name ("btn_Parade" + fruit),
		/// each method name (index 0 gives PlayAppleVO) and the index-based assignment of
		/// appleButton through figglecornButton below.
		/// </summary>
		static readonly string[] Fruits = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };

		public static void Build()
		{
			GameObject camera = Obj("Main Camera", null);
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";

			GameObject managerObject = Obj("mgr_Menu", null);
			Audio(managerObject);
			mgr_Menu menu = managerObject.AddComponent<mgr_Menu>();

			GameObject music = Obj("mgr_Music", null);
			// Only the music source is set to loop. The manager's own source keeps its defaults.
			Audio(music).loop = true;
			music.AddComponent<mgr_Music>();

			mgr_GameCenter gameCenter = Add<mgr_GameCenter>("mgr_GameCenter", null);
			// The alias text is a child of the game-center object, not of any panel.
			gameCenter.GCAliasTxt = Text("txt_GCAlias", gameCenter.transform);

			menu.blackScreen = Obj("BlackScreen", null);
			Renderer(menu.blackScreen);

			// Titles and the marks they move between.
			Transform marks = Obj("TitleMarks", null).transform;
			menu.titlePresents = Obj("titlePresents", null);
			menu.titleKitchen = Obj("titleKitchen", null);
			menu.titleCarnage = Obj("titleCarnage", null);
			menu.titleSplat = Obj("titleSplat", null);
			// Marks builds numbered points stacked downward. presentsPos gets presentsPos0 and
			// presentsPos1 at y 2 and 1. The other three get four marks each, at y 2, 1, 0 and -1.
			menu.presentsPos = Marks("presentsPos", marks, 2);
			menu.titleKitchenPos = Marks("titleKitchenPos", marks, 4);
			menu.titleCarnagePos = Marks("titleCarnagePos", marks, 4);
			menu.titleSplatPos = Marks("titleSplatPos", marks, 4);
			menu.sfx_Swish = (AudioClip)Resources.Load("sfx_Swish");
			menu.sfx_Knife = (AudioClip)Resources.Load("sfx_Knife");

			// Both oranges are built identically by Orange, with their own AudioSource, sprite and
			// voice line.
			menu.menuOrange = Orange("MenuOrange");
			menu.loadingOrange = Orange("LoadingOrange");

			// The fruit parade: each fruit is a button that plays its voice.
			menu.fruitParent = Obj("FruitParade", null);
			menu.fruitParade = new GameObject[Fruits.Length];
			menu.paradeStartPos = new Vector3(-10, -3, 0);
			UIButton[] fruitButtons = new UIButton[Fruits.Length];
			for (int i = 0; i < Fruits.Length; i++)
			{
				// Each button is named from its fruit and calls that fruit's method on the menu.
				// For example, i = 2 gives btn_ParadeTomato, which calls PlayTomatoVO.
				UIButton button = Button("btn_Parade" + Fruits[i], menu.fruitParent.transform, menu, "Play" + Fruits[i] + "VO");
				button.tag = Fruits[i];
				// This sets the world position, so every fruit starts at the same point (-10, -3,
				// 0) before the parade moves it.
				button.transform.position = menu.paradeStartPos;
				Audio(button.gameObject);
				ParadeFruit fruit = button.gameObject.AddComponent<ParadeFruit>();
				fruit.mySprite = button;
				// Each fruit gets two voice lines. Apple, for example, gets vo_Apple_Menu1 and
				// vo_Apple_Menu2.
				fruit.voMyTalk = new[] { "vo_" + Fruits[i] + "_Menu1", "vo_" + Fruits[i] + "_Menu2" };
				menu.fruitParade[i] = button.gameObject;
				fruitButtons[i] = button;
			}
			// These fields follow the Fruits order, so reordering that array rewires every named
			// button.
			menu.appleButton = fruitButtons[0];
			menu.bananaButton = fruitButtons[1];
			menu.tomatoButton = fruitButtons[2];
			menu.cantaloupeButton = fruitButtons[3];
			menu.pineappleButton = fruitButtons[4];
			menu.strawberryButton = fruitButtons[5];
			menu.figglecornButton = fruitButtons[6];

			// The panels.
			menu.mainMenu = Add<UIPanelManager>("UI", null);
			Transform ui = menu.mainMenu.transform;
			UIPanel splash = Panel("pnl_Splash", ui);
			// The splash panel is the manager's initial panel. Until the manager changes panel,
			// only controls outside every managed panel pass the shown-panel check in Press.
			menu.mainMenu.initialPanel = splash;
			menu.pnlSplash = splash.gameObject;

			Transform main = Panel("pnl_MainMenu", ui).transform;
			// The parade walks on the main menu: off the screen with it.
			menu.fruitParent.transform.parent = main;
			menu.pnlMenu = main.gameObject;
			// A panel button's target is a name string. It must match a panel object created
			// further down, here pnl_ModeSelect.
			PanelButton("btn_Play", main, "pnl_ModeSelect", menu, "LoadModeSelectMenu");
			PanelButton("btn_Options", main, "pnl_Options", menu, "LoadOptionsMenu");
			PanelButton("btn_About", main, "pnl_About", menu, "LoadAboutMenu");
			menu.menuTutBtnGO = PanelButton("btn_MenuTutorial", main, "pnl_Tutorial1", menu, "LoadTutorialMenuMainMenu").gameObject;
			menu.menuScoreSplats = Obj("ScoreSplats", main);
			menu.menuScoreTxt = Text("txt_HighScore", menu.menuScoreSplats.transform);
			menu.menuLvlTxt = Text("txt_HighLevel", menu.menuScoreSplats.transform);
			// Both What's New buttons pass null for script and method, so they only change panel.
			menu.whatsNewGO = PanelButton("btn_WhatsNew", main, "pnl_WhatsNew", null, null).gameObject;
			menu.whatsNewGOLite = PanelButton("btn_WhatsNewLite", main, "pnl_WhatsNew", null, null).gameObject;
			menu.YouTubeGO = Button("btn_YouTube", main, menu, "LaunchYouTube").gameObject;
			menu.YouTubeGOLite = Button("btn_YouTubeLite", main, menu, "LaunchYouTube").gameObject;
			// This button calls GCAuthenticate on mgr_GameCenter, not on the menu.
			menu.gameCenterGO = Button("btn_GameCenter", main, gameCenter, "GCAuthenticate").gameObject;
			menu.IAP_ZeroAdsGO = Obj("IAP_ZeroAds", main);
			Button("btn_RemoveAds", menu.IAP_ZeroAdsGO.transform, menu, "PurchaseAdRemoval");
			UIButton orangeButton = Button("btn_IAPOrange", menu.IAP_ZeroAdsGO.transform, menu, "PurchaseAdRemoval");
			Audio(orangeButton.gameObject);
			// The OrangeTalk component is added here and then fetched again on the next line to
			// set its three voice lines.
			orangeButton.gameObject.AddComponent<OrangeTalk>().mySprite = orangeButton;
			orangeButton.GetComponent<OrangeTalk>().voMyTalk = new[] { "vo_Orange_Upgrade1", "vo_Orange_Upgrade2", "vo_Orange_Upgrade3" };
			menu.IAP_OrangeBtn = orangeButton.gameObject;
			menu.iap_Orange_Timer = Add<UltimateTimer>("IAP_OrangeTimer", main);
			// The whole IAP_ZeroAds subtree starts inactive. Press looks up active objects only,
			// so neither purchase button can be pressed until something turns the subtree back on.
			menu.IAP_ZeroAdsGO.SetActiveRecursively(false);

			Transform modes = Panel("pnl_ModeSelect", ui).transform;
			Button("btn_Classic", modes, menu, "PlayClassic");
			Button("btn_Zen", modes, menu, "PlayZen");
			Button("btn_BalloonPop", modes, menu, "PlayBalloonPop");
			// Each back button is kept in a local variable so it can be placed in
			// changePanelButtons at the end.
			UIButton modesBack = PanelButton("btn_ModeSelectBack", modes, "pnl_MainMenu", menu, "BackFromModeSelect");

			Transform options = Panel("pnl_Options", ui).transform;
			menu.sfxButton = Toggle("tgl_SFX", options, menu, "ToggleSFX");
			menu.musButton = Toggle("tgl_Music", options, menu, "ToggleMUS");
			menu.fvoiceButton = Toggle("tgl_Voices", options, menu, "ToggleFV");
			menu.specFXBtn = Toggle("tgl_Special", options, menu, "ToggleSpecial");
			// Each Lite twin calls the same method as its full-version toggle.
			menu.specFXBtnLite = Toggle("tgl_SpecialLite", options, menu, "ToggleSpecial");
			menu.vibBtn = Toggle("tgl_Vibration", options, menu, "ToggleVibration");
			menu.vibBtnLite = Toggle("tgl_VibrationLite", options, menu, "ToggleVibration");
			PanelButton("btn_Reset", options, "pnl_Reset", menu, "LoadResetMenu");
			PanelButton("btn_OptionsTutorial", options, "pnl_Tutorial1", menu, "LoadTutorialMenuOptions");
			menu.RestorePurchasesButton = Button("btn_RestorePurchases", options, menu, "RestorePurchases").gameObject;
			// The restore button starts hidden, so Press cannot find it at first.
			menu.RestorePurchasesButton.active = false;
			UIButton optionsBack = PanelButton("btn_OptionsBack", options, "pnl_MainMenu", menu, "BackFromOptions");

			Transform reset = Panel("pnl_Reset", ui).transform;
			Button("btn_ResetConfirm", reset, menu, "ClearPrefs");
			menu.resetConfirmTxt = Text("txt_ResetConfirm", reset);
			// The reset panel holds three confirm texts and two Lite ones, and each set is stored
			// as an array.
			menu.resetConfirmTxts = new[] { Text("txt_Confirm1", reset), Text("txt_Confirm2", reset), Text("txt_Confirm3", reset) };
			menu.resetConfirmTxtsLite = new[] { Text("txt_Confirm1_Lite", reset), Text("txt_Confirm2_Lite", reset) };
			Text("txt_Confirm3_Android", reset);
			// The reset panel's back button returns to pnl_Options and reloads the options menu.
			// This matches its entry in the back-key table.
			UIButton resetBack = PanelButton("btn_ResetBack", reset, "pnl_Options", menu, "LoadOptionsMenu");

			Transform about = Panel("pnl_About", ui).transform;
			menu.aboutPnl = Obj("AboutContent", about);
			menu.aboutOrange = Obj("AboutOrange", about);
			menu.aboutTitle = Obj("AboutTitle", about);
			menu.aoPaidDescription = Text("txt_AboutPaid", about).gameObject;
			menu.aoLiteDescription = Text("txt_AboutLite", about).gameObject;
			// Each link's button calls a method of the same name. For example, btn_AboutAOWeb
			// calls AboutAOWeb.
			foreach (string link in new[] { "AboutAOFacebook", "AboutAOTwitter", "AboutAOWeb", "AboutAOYouTube", "AboutThrusterFacebook", "AboutThrusterTwitter", "AboutThrusterWeb", "AboutThrusterYouTube" })
				Button("btn_" + link, about, menu, link);
			UIButton aboutBack = PanelButton("btn_AboutBack", about, "pnl_MainMenu", menu, "BackFromAbout");

			Transform news = Panel("pnl_WhatsNew", ui).transform;
			Button("btn_VoteOne", news, menu, "NewOptionVoteOne");
			Button("btn_VoteTwo", news, menu, "NewOptionVoteTwo");
			Button("btn_VoteThree", news, menu, "NewOptionVoteThree");
			menu.whatsNewToMainMenuButton = PanelButton("btn_WhatsNewContinue", news, "pnl_MainMenu", menu, "MainMenuFromNew");

			Transform tutorial1 = Panel("pnl_Tutorial1", ui).transform;
			// With no script, this button only moves to the second tutorial page.
			PanelButton("btn_TutorialNext", tutorial1, "pnl_Tutorial2", null, null);
			UIButton tutorialBack = PanelButton("btn_TutorialBack", tutorial1, "pnl_MainMenu", menu, "BackFromHowToPlay");
			Transform tutorial2 = Panel("pnl_Tutorial2", ui).transform;
			UIButton tutorial2Back = PanelButton("btn_Tutorial2Back", tutorial2, "pnl_MainMenu", menu, "BackFromTutorial2");

			// The back key: each panel that has a back button, where it goes, and that button.
			menu.rootPanel = "pnl_MainMenu";
			// These three arrays are read index by index and must stay the same length, seven
			// here. Index 4, for example, pairs pnl_Reset with the target pnl_Options and with
			// resetBack.
			menu.panelsWithBackCapability = new[] { "pnl_Tutorial1", "pnl_Options", "pnl_ModeSelect", "pnl_About", "pnl_Reset", "pnl_WhatsNew", "pnl_Tutorial2" };
			menu.panelsTransitionedFromBackInput = new[] { "pnl_MainMenu", "pnl_MainMenu", "pnl_MainMenu", "pnl_MainMenu", "pnl_Options", "pnl_MainMenu", "pnl_MainMenu" };
			menu.changePanelButtons = new[] { tutorialBack, optionsBack, modesBack, aboutBack, resetBack, menu.whatsNewToMainMenuButton, tutorial2Back };

			// The remove-ads popup of the lite flavour.
			AlertPopup popup = Add<AlertPopup>("IAP_Popup", ui);
			// The popup's visible parts sit under a content child. Hiding that child at the end
			// leaves the AlertPopup object itself active.
			popup.alertPopup = Obj("IAP_PopupContent", popup.transform);
			Renderer(popup.alertPopup);
			popup.bg = Add<PackedSprite>("IAP_PopupBackground", popup.alertPopup.transform);
			popup.cancel = Button("btn_IAPCancel", popup.alertPopup.transform, menu, "PurchaseAlertCancel");
			popup.fullVersion = Button("btn_IAPFullVersion", popup.alertPopup.transform, menu, "PurchaseAlertFullVersion");
			// The remove-ads button is not stored in any popup field, unlike cancel and full
			// version.
			Button("btn_IAPRemoveAds", popup.alertPopup.transform, menu, "PurchaseAlertRemoveAds");
			popup.cancelTxt = Text("txt_IAPCancel", popup.alertPopup.transform);
			popup.fullVersionTxt = Text("txt_IAPFullVersion", popup.alertPopup.transform);
			popup.description1 = Text("txt_IAPDescription", popup.alertPopup.transform);
			popup.title = Text("txt_IAPTitle", popup.alertPopup.transform);
			popup.alertPopup.active = false;
			menu.IAP_MenuAlertPopup = popup;
		}

		static Transform[] Marks(string name, Transform parent, int count)
		{
			var marks = new Transform[count];
			// Mark i sits at y = 2 - i relative to its parent, so each mark is one unit below the
			// previous one.
			for (int i = 0; i < count; i++) marks[i] = Point(name + i, parent, new Vector3(0, 2 - i, 0));
			return marks;
		}

		static GameObject Orange(string name)
		{
			GameObject go = Obj(name, null);
			Audio(go);
			MenuOrange orange = go.AddComponent<MenuOrange>();
			// The orange's sprite is a PackedSprite added on the same object.
			orange.mySprite = go.AddComponent<PackedSprite>();
			orange.voMyTalk = new[] { "vo_Orange_Menu" };
			return go;
		}
	}
}
