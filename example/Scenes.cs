// The host's part of the game: the scenes and prefabs that the scripts look up, built in code, by
// the names they look up, with the values and button wiring that Unity's inspector would hold.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Label = LocalizationConstants.TextLabel;

public static class Scenes
{
    /// <summary>
    /// Build index of the touch test scene, registered beside the three scene values of
    /// SceneManager.Scene.
    /// </summary>
    public const int TouchTest = 3;
    /// <summary>
    /// Templates filled by BuildPrefabs and read by the scene builders, so they must be set before
    /// any scene is opened.
    /// </summary>
    static GameObject s_card, s_cpu, s_uiPlayer, s_notation, s_cardQueue, s_scoreRow, s_sceneManager;

    /// <summary>Starts the game afresh in the scene with that build index, as the editor opens a scene.</summary>
    public static void Boot(int buildIndex)
    {
        Engine.Reset();
        // The prefabs are built first. MakePrefab takes each one out of the scene inside the
        // build, so the wake-up that Build runs afterwards reaches none of them, and their scripts
        // wake only in the copies made from them.
        Engine.Build(BuildPrefabs);
        Engine.RegisterScene((int)SceneManager.Scene.Title, BuildTitle);
        Engine.RegisterScene((int)SceneManager.Scene.Game, BuildGame);
        Engine.RegisterScene((int)SceneManager.Scene.End, BuildResults);
        Engine.RegisterScene(TouchTest, BuildTouchTest);
        // Open sends no OnLevelWasLoaded, and the Step after it runs the first frame, so Start has
        // run before the first command is read.
        Engine.Open(buildIndex);
        Engine.Step();
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Both the script and the listener are optional; a button made with neither has a Button but
    /// no click listener.
    /// </summary>
    static GameObject MakeButton(string name, Transform parent, UnityAction onClick = null, Type script = null)
    {
        var go = Make(name, parent, typeof(RectTransform), typeof(Button));
        if (script != null) go.AddComponent(script);
        if (onClick != null) go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>A choice button wired to its script's SelectNext, as the inspector would wire it.</summary>
    static Transform MakeChoice<T>(string name, Transform parent, Func<T, UnityAction> selectNext) where T : Component
    {
        // The script is added before the listener so that GetComponent<T> finds it. selectNext
        // turns that component into the delegate, so b => b.SelectNext binds the button to its own
        // script's SelectNext.
        var go = MakeButton(name, parent, null, typeof(T));
        go.GetComponent<Button>().onClick.AddListener(selectNext(go.GetComponent<T>()));
        return go.transform;
    }

    /// <summary>
    /// The object is named after the label, so Label.PlayerColor gives an object named
    /// "PlayerColor" that the scripts can look up by name.
    /// </summary>
    static void MakeLabel(Transform parent, Label label) =>
        Make(label.ToString(), parent, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>().m_label = label;

    /// <summary>
    /// Makes a holder with count Image children named from Icon0: a count of 3 gives Icon0, Icon1
    /// and Icon2.
    /// </summary>
    static void MakeImages(string name, Transform parent, int count)
    {
        var list = Make(name, parent, typeof(RectTransform));
        for (int i = 0; i < count; i++) Make("Icon" + i, list.transform, typeof(Image));
    }

    static void MakeIcon(string name, Transform parent, string fileName) =>
        Make(name, parent, typeof(MyCardsIcon)).GetComponent<MyCardsIcon>().iconImgFileName = fileName;

    static void BuildTitle()
    {
        Make("SceneManager", null, typeof(SceneManager));
        var canvas = Make("Canvas", null, typeof(Canvas)).transform;
        var config = Make("Config1", canvas, typeof(RectTransform)).transform;
        // Start, Advertise and Achivement get no listener here.
        MakeButton("Start", config);
        MakeButton("Advertise", config);
        MakeButton("Achivement", config);
        MakeLabel(config, Label.PlayerColor);
        Make("Icon", MakeChoice<BtColorSelect>("ColorSelect", config, b => b.SelectNext), typeof(Image));
        MakeLabel(config, Label.EnemyNum);
        MakeImages("OpponentsList", MakeChoice<BtOpponentsSelect>("OpponentsSelect", config, b => b.SelectNext), SceneConstants.MAX_OPPONENTS_NUM);
        MakeLabel(config, Label.EnemyLevel);
        MakeImages("LevelList", MakeChoice<BtDifficultySelect>("DifficultySelect", config, b => b.SelectNext), SceneConstants.MAX_LEVEL_NUM);

        var title = Make("Title", canvas, typeof(RectTransform)).transform;
        MakeLabel(title, Label.Title1);
        MakeLabel(title, Label.Title2);
        MakeLabel(title, Label.Title3);
        var logo = Make("Logo", canvas, typeof(RectTransform), typeof(UITitle)).transform;
        Make("Logo_jp", logo, typeof(Image));
        Make("Logo_en", logo, typeof(Image));

        // The Instruction object is made before HowToPlayBt so that its StartInstruction can be
        // bound; the button itself sits under Config1, not under Instruction.
        var instruction = Make("Instruction", canvas, typeof(Instruction)).GetComponent<Instruction>();
        MakeLabel(MakeButton("HowToPlayBt", config, instruction.StartInstruction).transform, Label.HowToPlay);
        // Three pages, each holding every label from the first given to the last.
        MakePage(instruction, 1, Label.HowToPlay, Label.Inst1_6);
        MakePage(instruction, 2, Label.HowToOrder, Label.Inst2_7);
        MakePage(instruction, 3, Label.Inst3_1, Label.Inst3_4);
    }

    /// <summary>
    /// Builds one instruction page under the Instruction object, named Page1, Page2 and so on after
    /// its number.
    /// </summary>
    static void MakePage(Instruction instruction, int number, Label first, Label last)
    {
        var page = Make("Page" + number, instruction.transform, typeof(RectTransform), typeof(InstructionPage));
        // The page is made inactive at once, so the wake-up after the build skips it and
        // everything beneath it.
        page.SetActive(false);
        // Back and Next move the page by one each way; Home calls BackHome.
        MakeButton("BtnBack", page.transform, () => instruction.ChangePage(-1));
        MakeButton("BtnNext", page.transform, () => instruction.ChangePage(1));
        MakeButton("BtnHome", page.transform, instruction.BackHome);
        // The loop steps through the enum's underlying values, so every Label value between first
        // and last, both included, gets a label.
        for (var label = first; label <= last; label++) MakeLabel(page.transform, label);
        Make("Picture", page.transform, typeof(LocalizedImage)).GetComponent<LocalizedImage>().m_imgFilePath = "Instruction/page" + number;
    }

    static void BuildGame()
    {
        var players = Make("Players", null).transform;
        var player = Make("Player", players, typeof(Player));
        player.transform.localPosition = new Vector3(0, -25, 0);
        // The player's UI comes from the UIPlayer template made in BuildPrefabs, the same one the
        // CPU template holds.
        player.GetComponent<Player>().m_uiPlayerPrefab = s_uiPlayer;
        Make("MyCards", player.transform, typeof(MyCards)).transform.localPosition = new Vector3(0, -5, 0);
        MakeIcon("IconTouch", player.transform, "touch");
        MakeIcon("IconSwipe", player.transform, "swipe");
        Make("TouchBg", player.transform, typeof(SpriteRenderer), typeof(TouchBg));

        var deck = Make("Deck", null, typeof(Deck)).GetComponent<Deck>();
        var layout = Make("Layout", null, typeof(Layout)).GetComponent<Layout>();
        layout.m_cardQueuePrefab = s_cardQueue;
        MakeIcon("IconSelectQueue", layout.transform, "selectQueue");
        // Two canvases: bCanvas only holds the empty Player and CPUs holders, while fCanvas is
        // handed to the GameController as its front canvas.
        var back = Make("bCanvas", null, typeof(Canvas)).transform;
        Make("Player", back, typeof(RectTransform));
        Make("CPUs", back, typeof(RectTransform));
        var front = Make("fCanvas", null, typeof(Canvas));

        var game = Make("GameController", null, typeof(GameController)).GetComponent<GameController>();
        game.m_deck = deck;
        game.m_layout = layout;
        game.m_player = player.GetComponent<Player>();
        game.m_frontCanvas = front;
        game.m_playerCpuPrefab = s_cpu;
        game.m_cardObjPrefab = s_card;
        game.m_notationPrefab = s_notation;
        game.m_sceneManagerPrefab = s_sceneManager;

        // Made after the GameController, whose Start makes the SceneManager when the scene is opened directly.
        var settings = Make("Settings", null, typeof(Canvas)).transform;
        MakeButton("OpenSettings", settings, null, typeof(BtOpenSettings));
        var panel = Make("Panel", Make("SettingsBg", settings, typeof(RectTransform)).transform, typeof(RectTransform), typeof(BtSettings)).transform;
        MakeImages("LevelList", MakeButton("SpeedBt", panel).transform, SceneConstants.MAX_SPEED_NUM);
        MakeButton("HomeBt", panel);
        MakeButton("CloseBt", panel);
        MakeLabel(panel, Label.Settings);
        MakeLabel(panel, Label.PlaySpeed);
        MakeLabel(panel, Label.BackHome);
    }

    static void BuildResults()
    {
        var canvas = Make("Canvas", null, typeof(Canvas)).transform;
        // The score list is given the ScoreRow template.
        Make("ScoreList", canvas, typeof(RectTransform), typeof(UIScoreList)).GetComponent<UIScoreList>().m_scoreObjPrefab = s_scoreRow;
        // BackTitle and ReStart get no listener here.
        MakeButton("BackTitle", canvas);
        MakeButton("ReStart", canvas);
        MakeLabel(canvas, Label.Result);
    }

    static void BuildTouchTest()
    {
        var canvas = Make("Canvas", null, typeof(Canvas)).transform;
        // TouchTest is its own root object, outside the canvas; its m_text points at the Text
        // inside the canvas, and Clear calls its ClearText.
        var touch = Make("TouchTest", null, typeof(TouchTest)).GetComponent<TouchTest>();
        touch.m_text = Make("Text", canvas, typeof(Text)).GetComponent<Text>();
        MakeButton("Clear", canvas, touch.ClearText);
    }

    static void BuildPrefabs()
    {
        // Digit is made a template first so that CardSprite can hold it.
        var digit = Engine.MakePrefab(Make("Digit", null, typeof(SpriteRenderer)));
        var card = Make("Card", null, typeof(SpriteRenderer), typeof(Card), typeof(TouchCard));
        var face = Make("front", card.transform, typeof(SpriteRenderer), typeof(CardSprite));
        face.GetComponent<CardSprite>().m_spritePrefab = digit;
        foreach (var place in new[] { "ltop", "rtop", "lbtm", "rbtm", "center" }) Make(place, face.transform);
        Make("back", card.transform, typeof(SpriteRenderer));
        // MakePrefab takes out the whole tree: the card with its front, its back and the five
        // markers.
        s_card = Engine.MakePrefab(card);

        var uiPlayer = Make("UIPlayer", null, typeof(RectTransform), typeof(UIPlayer));
        // AddedScore becomes a template of its own and is held only by the UIPlayer template.
        uiPlayer.GetComponent<UIPlayer>().m_uiAddedScorePrefab = Engine.MakePrefab(Make("AddedScore", null, typeof(UIAddScore)));
        Make("Score", uiPlayer.transform, typeof(Text));
        Make("Image", uiPlayer.transform, typeof(Image));
        s_uiPlayer = Engine.MakePrefab(uiPlayer);
        s_cpu = Engine.MakePrefab(Make("PlayerCPU", null, typeof(PlayerCPU)));
        // Set after MakePrefab, which returns the same object, so the template itself still
        // carries the field.
        s_cpu.GetComponent<PlayerCPU>().m_uiPlayerPrefab = s_uiPlayer;

        var notation = Make("Notation", null, typeof(RectTransform), typeof(UINotation));
        // The anchors span the whole width and the band from 45% to 55% of the parent's height: a
        // strip a tenth as tall, centred vertically.
        notation.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.45f);
        notation.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.55f);
        Make("Text", notation.transform, typeof(Text));
        s_notation = Engine.MakePrefab(notation);

        var queue = Make("CardQueue", null, typeof(CardQueue));
        Make("Line", queue.transform, typeof(SpriteRenderer));
        Make("Touch", queue.transform, typeof(CardQueueTouch));
        s_cardQueue = Engine.MakePrefab(queue);

        var row = Make("ScoreRow", null, typeof(RectTransform), typeof(UIMove));
        Make("RankIcon", row.transform, typeof(Image)).GetComponent<Image>().enabled = false;
        Make("PlayerName", row.transform, typeof(Text));
        Make("PlayerIcon", row.transform, typeof(Image));
        Make("PlayerScore", row.transform, typeof(Text));
        s_scoreRow = Engine.MakePrefab(row);
        // A second SceneManager template, apart from the one placed directly in the title scene.
        s_sceneManager = Engine.MakePrefab(Make("SceneManager", null, typeof(SceneManager)));
    }
}
