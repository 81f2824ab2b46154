// The engine's part of the start: the four scenes of the game, built in code with the objects,
// components and fields that the game's scripts read (the engine would load them from its scene
// files). Art and sound are blank placeholders: sprites have names and sizes, clips names and lengths.
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

/// <summary>
/// Each private scene builder is handed to Host.RegisterScene and creates that scene's objects when
/// the host loads it. The helpers each create one object laid out the way the game's scripts read
/// it and return the component that the caller then wires into other fields.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Reused as the app id of PluginScript, the promo package name, the base of the remove-ads
	/// identifier and the package that AppOfTheDay ignores.
	/// </summary>
	public const string PACKAGE = "com.renrivan.game.IceCream";

	/// <summary>
	/// Clip names beginning with "music_" or "loop_" are given 30 s lengths in Common, all the
	/// others 1 s.
	/// </summary>
	private static readonly string[] CLIPS = {
		"music_icecream_menu", "music_icecream_ingame", "loop_ingame_newingredient", "sfx_ingame_timer",
		"sfx_ingame_bell", "sfx_ingame_wrong", "sfx_menu_pause", "sfx_menu_wave", "sfx_ingame_jinglevictory",
		"sfx_jingle_defeat"
	};

	/// <summary>Registers the scenes in build order: 0 Intro, 1 Loading, 2 Menus, 3 Game.</summary>
	public static void Register()
	{
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("Loading", Loading);
		Host.RegisterScene("Menus", Menus);
		Host.RegisterScene("Game", Game);
	}

	// ------------------------------------------------------------------ helpers

	private static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
	{
		// Every object starts at local position (x, y, 0); a null parent leaves it a root object
		// of the scene.
		GameObject go = new GameObject(name);
		// The parent is set before the position so that the position is taken relative to the
		// parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private static UILabel Label(string name, GameObject parent, string text = "", float y = 0)
	{
		UILabel label = Obj(name, parent, 0, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The sprite name equals the object name, so a sprite's art is looked up by the same name the
	/// object carries.
	/// </summary>
	private static UISprite Sprite(string name, GameObject parent, int width, int height, float x = 0, float y = 0)
	{
		UISprite sprite = Obj(name, parent, x, y).AddComponent<UISprite>();
		sprite.spriteName = name;
		sprite.width = width;
		sprite.height = height;
		return sprite;
	}

	/// <summary>
	/// The BoxCollider makes the button clickable, and the label is a child named after the button,
	/// e.g. "Play" gets "PlayLabel". Every button starts 300x90; the home options row narrows its
	/// widths afterwards.
	/// </summary>
	private static T Button<T>(string name, GameObject parent, MenuButton.buttonType type, float x, float y) where T : MenuButton
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.width = 300;
		sprite.height = 90;
		T button = go.AddComponent<T>();
		button.type = type;
		button.sprite = sprite;
		button.label = Label(name + "Label", go);
		return button;
	}

	/// <summary>
	/// Full-width buttons are centred at x = 0 and placed only by height.
	/// </summary>
	private static ButtonLabel Button(string name, GameObject parent, MenuButton.buttonType type, float y)
	{
		return Button<ButtonLabel>(name, parent, type, 0, y);
	}

	/// <summary>
	/// Moves the object by dy along y when it shows or hides, at speed 2 both ways; -700 slides it
	/// in from below.
	/// </summary>
	private static Transitions Slide(GameObject go, float dy)
	{
		Transitions t = go.AddComponent<Transitions>();
		t.position = true;
		t.translation = new Vector3(0, dy, 0);
		t.showSpeed = 2f;
		t.hideSpeed = 2f;
		return t;
	}

	/// <summary>
	/// A 640x960 black sprite; alpha 1 with active true starts the stage covered, alpha 0 with
	/// active false leaves it hidden until used.
	/// </summary>
	private static Fader Fader(string name, GameObject parent, float alpha, bool active)
	{
		UISprite sprite = Sprite(name, parent, 640, 960);
		sprite.color = new Color(0, 0, 0, alpha);
		sprite.gameObject.SetActive(active);
		return sprite.gameObject.AddComponent<Fader>();
	}

	/// <summary>
	/// The Transitions added by Slide is the one Dress looks up on the title, so a title always
	/// brings its own slide of 400 upward.
	/// </summary>
	private static TitleLabel Title(string name, GameObject parent, float y)
	{
		GameObject go = Obj(name, parent, 0, y);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.width = 560;
		sprite.height = 120;
		TitleLabel title = go.AddComponent<TitleLabel>();
		title.label = Label(name + "Text", go);
		title.label.fontSize = 48;
		Slide(go, 400);
		return title;
	}

	/// <summary>
	/// The stage's camera is stored at cameras[index], where index is the StageManager constant for
	/// that stage, so the manager later finds each camera by stage. The object is deactivated only
	/// after every component is added.
	/// </summary>
	private static T Stage<T>(string name, bool active, Camera[] cameras, int index) where T : Stages
	{
		GameObject go = Obj(name, null);
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<CameraFade>();
		T stage = go.AddComponent<T>();
		stage.cam = cam;
		cameras[index] = cam;
		go.SetActive(active);
		return stage;
	}

	/// <summary>A dialog with the given buttons as its children; the stage lists them in its buttons too.</summary>
	private static DialogBox Dialog(string name, GameObject parent, params (string name, MenuButton.buttonType type)[] buttons)
	{
		// The dialog holds its title at y 200, its text at 0 and its buttons below.
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>();
		DialogBox dial = go.AddComponent<DialogBox>();
		dial.title = Label(name + "Title", go, "", 200);
		dial.content = Label(name + "Text", go);
		dial.buttons = new MenuButton[buttons.Length];
		// Buttons are stacked 100 apart from y -200: three buttons land at -200, -300 and -400.
		for (int i = 0; i < buttons.Length; i++) dial.buttons[i] = Button(buttons[i].name, go, buttons[i].type, -200 - 100 * i);
		// Dialogs start hidden; the stage that owns one shows it.
		go.SetActive(false);
		return dial;
	}

	/// <summary>
	/// Gives a stage its title, fader and clickable buttons; its transitions list holds only the
	/// title's Transitions, which is also its lastTransitionIn, or is empty with null when there is
	/// no title.
	/// </summary>
	private static void Dress(Stages stage, TitleLabel title, Fader fader, bool menuStage, params MenuButton[] buttons)
	{
		stage.title = title;
		stage.fader = fader;
		// Callers put dialog and panel buttons in this list too, even though those start hidden.
		stage.buttons = buttons;
		List<Transitions> transitions = new List<Transitions>();
		if (title != null) transitions.Add(title.GetComponent<Transitions>());
		stage.transitions = transitions.ToArray();
		stage.lastTransitionIn = transitions.Count > 0 ? transitions[0] : null;
		// Menu stages leave when their elements are out; round stages leave through their fader.
		stage.lastTransitionOut = menuStage ? stage.lastTransitionIn : null;
	}

	/// <summary>Objects every scene holds: the plug-ins, sound and the promo plug-in (the first of each stays).</summary>
	private static void Common()
	{
		// Built by Intro, Menus and Game, but not by Loading.
		GameObject plugin = Obj("PluginScript", null);
		PluginScript ps = plugin.AddComponent<PluginScript>();
		// The chained assignment switches all six features on.
		ps.zalrivia = ps.inApp = ps.tracker = ps.gameCenter = ps.pub = ps.cloud = true;
		ps.idApp = PACKAGE;
		ps.idenTrackerAndroid = "UA-STANDIN";
		// The same identifier is given to Wp8InAppManager in the Game scene.
		ps.listInApp.Add(new PluginProps.InApp { identifier = PACKAGE + ".RemoveAds" });
		ps.listPubAndroid.Add(new PluginProps.PubAndroid { identifier = "banner", type = PluginProps.AdType.BANNER, posY = PluginProps.AdPos.BOTTOM, posX = PluginProps.AdPos.CENTER_HORIZONTAL });
		ps.listPubAndroid.Add(new PluginProps.PubAndroid { identifier = "square", type = PluginProps.AdType.SQUARE, posY = PluginProps.AdPos.CENTER_VERTICAL, posX = PluginProps.AdPos.CENTER_HORIZONTAL });
		string[] achievements = { "joker", "facebook", "social", "day5", "day10", "day20", "perfect", "newitem" };
		// Ids are built as "ach_" plus the name, e.g. "ach_day5", eight entries in the order
		// listed.
		foreach (string a in achievements) ps.listAchievements.Add(new PluginProps.Achievement { idAndroid = "ach_" + a });
		ps.listLeaderboards.Add(new PluginProps.Leaderboard { idAndroid = "lb_days" });

		SoundManager sound = Obj("SoundManager", null).AddComponent<SoundManager>();
		// E.g. "music_icecream_menu" gets 30 s and "sfx_ingame_bell" 1 s.
		foreach (string clip in CLIPS) sound.toLoad.Add(AudioClip.Create(clip, clip.StartsWith("music_") || clip.StartsWith("loop_") ? 30f : 1f));
		sound.MAX_SOUND_ONESHOT = 8;
		sound.updateSounds = true;

		Obj("ZALRIVIAImgCacheManager", null).AddComponent<ZALRIVIAImgCacheManager>();
		FontManager fonts = Obj("FontManager", null).AddComponent<FontManager>();
		fonts.AlternativeFont = new Font("Alternative");
		fonts.SystemFont = new Font("System");

		GameObject z = Obj("zalrivia", null);
		zalrivia promo = z.AddComponent<zalrivia>();
		promo.PackageName = PACKAGE;
		// The promo object gets the root built by PromoPrefabs, which in turn holds every promo
		// screen and row.
		promo.uiRootPrefab = PromoPrefabs();
		// Sits under the promo object at (200, 400); the Menus scene adds its own AppOfTheDay
		// object at (-200, 400).
		GameObject appOfDay = Obj("ZALRIVIAAppOfDay", z, 200, 400);
		appOfDay.AddComponent<BoxCollider>();
		appOfDay.AddComponent<UITexture>();
		appOfDay.AddComponent<ZALRIVIAButton>().ZALRIVIAButtonType = ZALRIVIAButton.enumZALRIVIAButonType.AppOfDay;
		// One object carries both the ZALRIVIAButton and the ZALRIVIAAppOfDayBase that the promo
		// object references.
		promo.MMUSIAappOfDay = appOfDay.AddComponent<ZALRIVIAAppOfDayBase>();
	}

	/// <summary>
	/// A clickable promo object whose type chooses what it does; it has a sprite but no label.
	/// </summary>
	private static ZALRIVIAButton PromoButton(string name, GameObject parent, ZALRIVIAButton.enumZALRIVIAButonType type, float y)
	{
		GameObject go = Obj(name, parent, 0, y);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		ZALRIVIAButton button = go.AddComponent<ZALRIVIAButton>();
		button.ZALRIVIAButtonType = type;
		return button;
	}

	/// <summary>
	/// Each screen is made from a Host.Prefab template, and the root keeps a reference to each of
	/// them and to the two row templates.
	/// </summary>
	private static UIRootZALRIVIABase PromoPrefabs()
	{
		UIRootZALRIVIABase root = Host.Prefab("UIRootZALRIVIABase").AddComponent<UIRootZALRIVIABase>();
		root.CameraRoot = Obj("CameraRoot", root.gameObject);
		root.CameraRoot.AddComponent<Camera>();

		GameObject more = Host.Prefab("ZALRIVIAMoreGames");
		ZALRIVIAMoreGamesBase moreBase = more.AddComponent<ZALRIVIAMoreGamesBase>();
		// ListParts fills all five out fields of the screen in one call.
		ListParts(more, "MoreGames", out moreBase.PanelItems, out moreBase.PanelUI, out moreBase.ScrollBarBackGround, out moreBase.ScrollBarForeGround, out moreBase.LoadingObj);
		// Only the more-games screen has the "more games from" label and the logo button at the
		// top.
		Label("MoreGamesFrom", more, "", 420).gameObject.AddComponent<MoreGamesFromLabel>();
		PromoButton("RenriVanLogo", more, ZALRIVIAButton.enumZALRIVIAButonType.RenriVanLogo, 380);
		root.moreGamesPrefab = moreBase;

		GameObject news = Host.Prefab("ZALRIVIANews");
		ZALRIVIANewsBase newsBase = news.AddComponent<ZALRIVIANewsBase>();
		ListParts(news, "News", out newsBase.PanelItems, out newsBase.PanelUI, out newsBase.ScrollBarBackGround, out newsBase.ScrollBarForeGround, out newsBase.LoadingObj);
		root.newsPrefab = newsBase;

		// The promo dialog has its own layout: panels, title at 200, description, icon at 100,
		// download at -200 and close at -300.
		GameObject promo = Host.Prefab("ZALRIVIAPromoDialog");
		ZALRIVIAPromoDialogBase dialog = promo.AddComponent<ZALRIVIAPromoDialogBase>();
		dialog.PanelItems = Obj("PromoItems", promo).AddComponent<UIPanel>();
		dialog.PanelUI = Obj("PromoUI", promo).AddComponent<UIPanel>();
		dialog.Title = Label("PromoTitle", promo, "", 200);
		dialog.Description = Label("PromoDescription", promo);
		dialog.Icon = Obj("PromoIcon", promo, 0, 100).AddComponent<UITexture>();
		PromoButton("PromoDownload", promo, ZALRIVIAButton.enumZALRIVIAButonType.OpenFromPromoDialog, -200);
		PromoButton("PromoClose", promo, ZALRIVIAButton.enumZALRIVIAButonType.Close, -300);
		root.promoDialogPrefab = dialog;

		// Each row template gets a collider from Row and its title, description, date and icon
		// children from Fill.
		root.moreGameItemPrefab = Row("ZALRIVIAMoreGameItem").AddComponent<ZALRIVIAMoreGameItem>();
		Fill(root.moreGameItemPrefab);
		root.newsItemPrefab = Row("ZALRIVIANewsItem").AddComponent<ZALRIVIANewsItem>();
		Fill(root.newsItemPrefab);
		return root;
	}

	/// <summary>
	/// The more-games and news screens share this layout, with every part name prefixed, e.g.
	/// "MoreGamesItems" or "NewsClose"; the close button sits at y -420.
	/// </summary>
	private static void ListParts(GameObject screen, string name, out UIPanel items, out UIPanel ui, out GameObject scrollBack, out GameObject scrollFore, out GameObject loading)
	{
		GameObject itemsObj = Obj(name + "Items", screen);
		items = itemsObj.AddComponent<UIPanel>();
		itemsObj.AddComponent<UIScrollView>();
		ui = Obj(name + "UI", screen).AddComponent<UIPanel>();
		// The scroll bar is a 14x300 back sprite under a 16x302 front sprite.
		scrollBack = Sprite(name + "ScrollBack", screen, 14, 300).gameObject;
		scrollFore = Sprite(name + "ScrollFore", screen, 16, 302).gameObject;
		// The loading text comes from ZALRIVIAStrings at build time, so it is fixed when the scene
		// is built.
		loading = Label(name + "Loading", screen, ZALRIVIAStrings.Instance.getWord("Loading...")).gameObject;
		PromoButton(name + "Close", screen, ZALRIVIAButton.enumZALRIVIAButonType.Close, -420);
	}

	private static GameObject Row(string name)
	{
		GameObject row = Host.Prefab(name);
		row.AddComponent<BoxCollider>();
		return row;
	}

	/// <summary>
	/// The two Fill overloads have the same body because the row types are different classes.
	/// </summary>
	private static void Fill(ZALRIVIAMoreGameItem item)
	{
		item.title = Label("Title", item.gameObject);
		item.descr = Label("Descr", item.gameObject);
		item.date = Label("Date", item.gameObject);
		item.icone = Obj("Icon", item.gameObject).AddComponent<UITexture>();
	}

	private static void Fill(ZALRIVIANewsItem item)
	{
		item.title = Label("Title", item.gameObject);
		item.descr = Label("Descr", item.gameObject);
		item.date = Label("Date", item.gameObject);
		item.icone = Obj("Icon", item.gameObject).AddComponent<UITexture>();
	}

	/// <summary>The background camera, its colours, bubbles and jumping items, and the stage manager.</summary>
	private static StageManager Background(Camera[] cameras)
	{
		// The background camera always takes cameras[0]; the stage cameras fill the other slots by
		// their StageManager constants.
		GameObject bgObj = Obj("Background", null);
		Camera cam = bgObj.AddComponent<Camera>();
		cameras[0] = cam;
		Background bg = bgObj.AddComponent<Background>();
		bg.cam = cam;
		GameObject root = Obj("BackgroundRoot", bgObj);
		bg.root = root.AddComponent<UIRoot>();
		bg.cols = new[] { Obj("Strips1", root).AddComponent<UITexture>(), Obj("Strips2", root).AddComponent<UITexture>() };
		bg.sunny = Obj("Sunny", root);
		bg.sun = Obj("Sun", bg.sunny);
		// The sunny group starts hidden.
		bg.sunny.SetActive(false);
		bg.gradient = Obj("Gradient", root).AddComponent<UITexture>();

		// The bubble template pairs a Bubble with its own sprite; the panel is given a count of 6.
		GameObject bubble = Host.Prefab("Bubble");
		bubble.AddComponent<Bubble>().sprite = bubble.AddComponent<UISprite>();
		bg.bubbles = Obj("Bubbles", root).AddComponent<BubblesPanel>();
		bg.bubbles.bubble = bubble;
		bg.bubbles.count = 6;

		GameObject jumper = Host.Prefab("Jumper");
		jumper.AddComponent<UISprite>();
		bg.jumpItems = Obj("JumpItems", root).AddComponent<JumpPanel>();
		bg.jumpItems.jumper = jumper;

		// The manager's cameras are assigned only at the end of Menus and Game, once every stage
		// has filled its slot.
		StageManager manager = Obj("StageManager", null).AddComponent<StageManager>();
		manager.background = bg;
		return manager;
	}

	// ------------------------------------------------------------------ scenes

	private static void Intro()
	{
		Common();
		Obj("IntroScreenImageCacheManager", null).AddComponent<IntroScreenImageCacheManager>();
		Obj("KillMeIfNecessary", null).AddComponent<KillMeIfNecessary>().KillMeIfIOS = true;

		GameObject screen = Obj("IntroScreen", null);
		MagmaIntroScreen intro = screen.AddComponent<MagmaIntroScreen>();
		intro.PackageName = PACKAGE;

		// This template is the row of the intro list; the PlayNow button below is a separate
		// object of the same component type.
		GameObject prefab = Host.Prefab("IntroButton");
		prefab.AddComponent<BoxCollider>();
		IntroScreenButton item = prefab.AddComponent<IntroScreenButton>();
		item.introScreenButtonType = IntroScreenButton.IntroScreenButtonType.ListItem;
		item.label = Label("Name", prefab);
		item.texture = Obj("Icon", prefab).AddComponent<UITexture>();
		intro.prefabButtonForList = prefab;

		GameObject scroll = Obj("IntroScrollView", screen, 0, 100);
		intro.uiScrollView = scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<IntroScreenPositionScrollView>();
		intro.wrapContent = Obj("IntroList", scroll).AddComponent<UIWrapContent>();
		intro.uiSlider = Obj("LoadingBar", screen, 0, -300).AddComponent<UISlider>();
		intro.labelProgress = Label("LoadingPercent", screen, "0%", -350);

		GameObject play = Obj("PlayNow", screen, 0, -420);
		play.AddComponent<BoxCollider>();
		play.AddComponent<IntroScreenButton>().introScreenButtonType = IntroScreenButton.IntroScreenButtonType.PlayNow;
		// The label starts as "Play", and its LabelTranslation key is GText.RES_PLAY.
		Label("PlayNowLabel", play, "Play").gameObject.AddComponent<LabelTranslation>().key = GText.RES_PLAY;
	}

	private static void Loading()
	{
		// Loading has no common objects, only the label and three dots inside one container.
		LoadingStage loading = Obj("LoadingStage", null).AddComponent<LoadingStage>();
		loading.contener = Obj("LoadingContener", loading.gameObject);
		loading.label = Label("LoadingLabel", loading.contener);
		loading.dotsContener = Obj("Dots", loading.contener);
		loading.dots = new[] { Obj("Dot1", loading.dotsContener), Obj("Dot2", loading.dotsContener), Obj("Dot3", loading.dotsContener) };
	}

	private static void Menus()
	{
		Common();
		// Four slots: the background plus the home, quit and settings stages.
		Camera[] cameras = new Camera[4];
		StageManager manager = Background(cameras);

		// Home
		HomeStage home = Stage<HomeStage>("HomeStage", true, cameras, StageManager.STAGE_HOME);
		GameObject h = home.gameObject;
		home.logo = Sprite("Logo", h, 500, 300, 0, 250).gameObject;
		// HomeTitle is the logo's only child, so GetChild(0) on the next line reaches this same
		// label.
		Label("HomeTitle", home.logo).gameObject.AddComponent<LabelTranslation>().key = GText.APP_NAME;
		home.logo.transform.GetChild(0).gameObject.AddComponent<ResizeFontTranslation>();
		ButtonLabel play = Button("Play", h, MenuButton.buttonType.HOME_PLAY, 0);
		ButtonLabel more = Button("MoreGames", h, MenuButton.buttonType.HOME_MOREGAME, -120);
		MenuButton google = Button<MenuButton>("GooglePlay", h, MenuButton.buttonType.HOME_GAMECENTER, -250, -300);
		// The home stage keeps the sprite of the GooglePlay button, not the button itself.
		home.gameCenter = google.sprite;
		MenuButton[] options = {
			google,
			Button<MenuButton>("Leaderboard", h, MenuButton.buttonType.SOCIAL_LEADERBOARD, -150, -300),
			Button<MenuButton>("Facebook", h, MenuButton.buttonType.HOME_FACEBOOK, -50, -300),
			Button<MenuButton>("Share", h, MenuButton.buttonType.HOME_SHARE, 50, -300),
			Button<MenuButton>("Newsletter", h, MenuButton.buttonType.HOME_NEWS_LETTER, 150, -300),
			Button<MenuButton>("Settings", h, MenuButton.buttonType.HOME_SETTINGS, 250, -300)
		};
		foreach (MenuButton o in options) o.sprite.width = 80;
		// The home fader starts opaque and active.
		home.fader = Fader("HomeFader", h, 1f, true);
		home.dial = Dialog("HomeDialog", h, ("HomeDialogClose", MenuButton.buttonType.DIALOGUE_CLOSE));
		GameObject socialObj = Obj("SocialConnect", h);
		SocialConnect social = socialObj.AddComponent<SocialConnect>();
		social.panel = Obj("SocialPanel", socialObj);
		social.connect = Button("Connect", social.panel, MenuButton.buttonType.SOCIAL_CONNECT, 100);
		social.leaderboard = Button("SocialLeaderboard", social.panel, MenuButton.buttonType.SOCIAL_LEADERBOARD, 0);
		social.achievement = Button("SocialAchievements", social.panel, MenuButton.buttonType.SOCIAL_ACHIEVEMENT, -100);
		social.panel.SetActive(false);
		home.social = home.socialConnect = social;
		List<MenuButton> homeButtons = new List<MenuButton> { play, more };
		homeButtons.AddRange(options);
		// The dialog's close button and the three social buttons are listed even though they start
		// hidden.
		homeButtons.AddRange(new MenuButton[] { home.dial.buttons[0], social.connect, social.leaderboard, social.achievement });
		// With no title, Dress leaves an empty transitions list, so the next lines replace it with
		// the slides of Play and MoreGames.
		Dress(home, null, home.fader, true, homeButtons.ToArray());
		Transitions playIn = Slide(play.gameObject, -700);
		home.transitions = new[] { playIn, Slide(more.gameObject, -700) };
		// Both the last transition in and out are the MoreGames slide.
		home.lastTransitionIn = home.lastTransitionOut = home.transitions[1];

		// Quit
		QuitStage quit = Stage<QuitStage>("QuitStage", false, cameras, StageManager.STAGE_QUIT);
		GameObject q = quit.gameObject;
		// Laid out around the quit ad's square, which pushes the title and the buttons down.
		Dress(quit, Title("QuitTitle", q, 480), Fader("QuitFader", q, 0f, false), true,
			Button("QuitYes", q, MenuButton.buttonType.QUIT_YES, 0),
			Button("QuitNo", q, MenuButton.buttonType.QUIT_NO, -150),
			Button("QuitOtherGames", q, MenuButton.buttonType.QUIT_OTHERGAMES, -300));

		// Settings
		SettingsStage settings = Stage<SettingsStage>("SettingsStage", false, cameras, StageManager.STAGE_SETTINGS);
		GameObject s = settings.gameObject;
		// Both checks are ButtonCheck buttons; each gets a 40x40 check sprite as a child.
		settings.soundCheck = Button<ButtonCheck>("Sound", s, MenuButton.buttonType.SETTINGS_SOUND, 0, 200);
		settings.musicCheck = Button<ButtonCheck>("Music", s, MenuButton.buttonType.SETTINGS_MUSIC, 0, 80);
		settings.soundCheck.check = Sprite("SoundCheck", settings.soundCheck.gameObject, 40, 40);
		settings.musicCheck.check = Sprite("MusicCheck", settings.musicCheck.gameObject, 40, 40);
		ButtonLabel about = Button("About", s, MenuButton.buttonType.SETTINGS_ABOUT, -40);
		ButtonLabel reset = Button("Reset", s, MenuButton.buttonType.SETTINGS_RESET, -160);
		ButtonLabel restore = Button("Restore", s, MenuButton.buttonType.SETTINGS_RESTORE, -280);
		// The back button sits apart from the column, at (-250, -400).
		MenuButton back = Button<MenuButton>("SettingsBack", s, MenuButton.buttonType.BACK, -250, -400);
		// Five dialog buttons, stacked from y -200 down to -600.
		settings.dial = Dialog("SettingsDialog", s, ("SettingsYes", MenuButton.buttonType.DIALOGUE_YES), ("SettingsNo", MenuButton.buttonType.DIALOGUE_NO),
			("SettingsValid", MenuButton.buttonType.DIALOGUE_VALID), ("SettingsClose", MenuButton.buttonType.DIALOGUE_CLOSE), ("SettingsNews", MenuButton.buttonType.DIALOGUE_NEWS));
		List<MenuButton> settingsButtons = new List<MenuButton> { settings.soundCheck, settings.musicCheck, about, reset, restore, back };
		settingsButtons.AddRange(settings.dial.buttons);
		Dress(settings, Title("SettingsTitle", s, 380), Fader("SettingsFader", s, 0f, false), true, settingsButtons.ToArray());
		// Keeps the title's slide from Dress and adds a slide of the Reset button;
		// lastTransitionIn and lastTransitionOut stay on the title's.
		settings.transitions = new[] { settings.transitions[0], Slide(reset.gameObject, -700) };

		// Assigned after all three stages have stored their cameras.
		manager.cameras = cameras;

		AppOfTheDay app = Obj("NGUIButtonAppOfTheDayAndroid", null, -200, 400).AddComponent<AppOfTheDay>();
		app.gameObject.AddComponent<BoxCollider>();
		app.spriteButton = app.gameObject.AddComponent<UITexture>();
		// The app-of-the-day button is told to skip this game's own package.
		app.listIgnorePackageName.Add(PACKAGE);
	}

	private static void Game()
	{
		Common();
		Obj("Wp8InAppManager", null).AddComponent<Wp8InAppManager>().inAppName = PACKAGE + ".RemoveAds";
		// Seven slots: the background plus six stages.
		Camera[] cameras = new Camera[7];
		StageManager manager = Background(cameras);

		// The round
		GameStage game = Stage<GameStage>("GameStage", true, cameras, StageManager.STAGE_GAME);
		GameObject g = game.gameObject;
		// One Part template serves both the items panel and the parts panel.
		GameObject partPrefab = Host.Prefab("Part");
		partPrefab.AddComponent<BoxCollider>();
		partPrefab.AddComponent<Part>().sprite = partPrefab.AddComponent<UISprite>();
		game.items = Obj("Items", g, 0, -300).AddComponent<ItemsPanel>();
		game.items.partPrefab = partPrefab;
		game.parts = Obj("Parts", g, 0, -100).AddComponent<PartsPanel>();
		game.parts.partPrefab = partPrefab;
		game.items.parts = game.parts;
		// The tutorial hand lives under the items panel as a 60x60 sprite and is given the items
		// panel too.
		game.parts.tutoHand = Sprite("TutoHand", game.items.gameObject, 60, 60).gameObject.AddComponent<TutoHand>();
		game.parts.tutoHand.items = game.items;
		GameObject command = Obj("Command", g, 0, 300);
		command.AddComponent<UIAnchor>();
		game.command = command.AddComponent<CommandPanel>();
		game.command.orderLabel = Label("Order", command);
		game.command.timerLabel = Label("Timer", command, "", -60);
		game.counter = Obj("Counter", g, 0, 440).AddComponent<CounterPanel>();
		game.counter.sent = Label("Sent", game.counter.gameObject);
		game.counter.missed = Label("Missed", game.counter.gameObject, "", -40);
		game.message = Obj("Message", g).AddComponent<MessageGame>();
		game.message.label = Label("MessageText", game.message.gameObject);
		game.buddy = Obj("Buddy", g, 0, 150).AddComponent<BuddyContener>();
		game.buddy.buddy = Sprite("Customer", game.buddy.gameObject, 200, 300);
		// The round's only button is the pause button at (260, 440); as a round stage its
		// lastTransitionOut is null, so it leaves through its opaque fader.
		Dress(game, null, Fader("GameFader", g, 1f, true), false, Button<MenuButton>("PauseButton", g, MenuButton.buttonType.GAME_PAUSE, 260, 440));

		// Pause
		PauseStage pause = Stage<PauseStage>("PauseStage", false, cameras, StageManager.STAGE_PAUSE);
		GameObject p = pause.gameObject;
		pause.game = game;
		Dress(pause, Title("PauseTitle", p, 300), Fader("PauseFader", p, 1f, true), false,
			Button("PauseContinue", p, MenuButton.buttonType.PAUSE_CONTINUE, 100),
			Button("PauseRetry", p, MenuButton.buttonType.PAUSE_RETRY, -20),
			Button("PauseHome", p, MenuButton.buttonType.PAUSE_HOME, -140),
			Button("PauseOtherGames", p, MenuButton.buttonType.PAUSE_OTHERGAMES, -260));

		// Good job
		GoodJobStage good = Stage<GoodJobStage>("GoodJobStage", false, cameras, StageManager.STAGE_GOODJOB);
		GameObject gj = good.gameObject;
		// ButtonBanner looks up its Transitions on first use, so the slide added afterwards is
		// still found.
		good.dayLeft = Sprite("DayLeft", gj, 400, 80, 0, 150).gameObject.AddComponent<ButtonBanner>();
		good.dayLeft.label = Label("DayLeftText", good.dayLeft.gameObject);
		Slide(good.dayLeft.gameObject, -700);
		good.dial = Dialog("RateDialog", gj, ("RateYes", MenuButton.buttonType.DIALOGUE_YES), ("RateNo", MenuButton.buttonType.DIALOGUE_NO), ("RateNever", MenuButton.buttonType.DIALOGUE_ASK));
		// The rate dialog has its own fader, transparent and inactive at start.
		good.faderDial = Fader("RateFader", gj, 0f, false);
		List<MenuButton> goodButtons = new List<MenuButton> {
			Button("GoodJobContinue", gj, MenuButton.buttonType.GOODJOB_CONTINUE, 0),
			Button("GoodJobHome", gj, MenuButton.buttonType.GOODJOB_HOME, -120),
			Button("GoodJobRemoveAds", gj, MenuButton.buttonType.GOODJOB_REMOVEADS, -240)
		};
		goodButtons.AddRange(good.dial.buttons);
		Dress(good, Title("GoodJobTitle", gj, 300), Fader("GoodJobFader", gj, 1f, true), false, goodButtons.ToArray());

		// Bad job
		BadJobStage bad = Stage<BadJobStage>("BadJobStage", false, cameras, StageManager.STAGE_BADJOB);
		GameObject b = bad.gameObject;
		Dress(bad, Title("BadJobTitle", b, 300), Fader("BadJobFader", b, 1f, true), false,
			Button("BadJobRetry", b, MenuButton.buttonType.BADJOB_RETRY, 0),
			Button("BadJobHome", b, MenuButton.buttonType.BADJOB_HOME, -120));

		// New item
		NewItemStage item = Stage<NewItemStage>("NewItemStage", false, cameras, StageManager.STAGE_NEWITEM);
		GameObject ni = item.gameObject;
		// The new item is a Part with a sprite on one object, with no collider, so it is never
		// listed as clickable.
		item.newItem = Obj("NewItem", ni, 0, 100).AddComponent<Part>();
		item.newItem.sprite = item.newItem.gameObject.AddComponent<UISprite>();
		// This banner gets no Slide, so ButtonBanner finds no Transitions and its show and hide do
		// nothing.
		item.description = Sprite("NewItemName", ni, 400, 80, 0, -100).gameObject.AddComponent<ButtonBanner>();
		item.description.label = Label("NewItemNameText", item.description.gameObject);
		Dress(item, Title("NewItemTitle", ni, 300), Fader("NewItemFader", ni, 1f, true), false,
			Button("NewItemContinue", ni, MenuButton.buttonType.NEWITEM_CONTINUE, -250));

		// The ads continue offer
		UnityAdsStage ads = Stage<UnityAdsStage>("UnityAdsStage", false, cameras, StageManager.STAGE_UNITYADS);
		GameObject a = ads.gameObject;
		Dress(ads, Title("UnityAdsTitle", a, 300), Fader("UnityAdsFader", a, 1f, true), false,
			Button("UnityAdsYes", a, MenuButton.buttonType.UNITY_ADS_YES, 0),
			Button("UnityAdsNo", a, MenuButton.buttonType.UNITY_ADS_NO, -120));

		// Set once all six stages have stored their cameras.
		manager.cameras = cameras;
	}
}
