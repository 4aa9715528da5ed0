/*
 * Checks the title scene. It signs in, shows English or Japanese labels and logo according to the
 * system UI culture, and cycles the colour, difficulty and opponent buttons with their icons. It
 * also pages through the how-to-play panel, reports and lists achievements, and runs the touch
 * test scene. Each test boots a scene through the GameTest helpers, clicks by object path and
 * reads labels, images and the manager.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Color = SceneManager.PlayerColor;

public class TitleTests : GameTest
{
    /// <summary>
    /// Text of the Text component at the given path.
    /// </summary>
    static string Label(string path) => Get<Text>(path).text;

    [Fact]
    public void TitleSignsInAndShowsTheLanguageOfTheSystem()
    {
        Scenes.Boot(0);
        // Booting signs in and logs the result.
        Assert.Contains("login:True", Log);
        Assert.Equal("Player color", Label("Canvas/Config1/PlayerColor"));
        Assert.Equal("Difficulty", Label("Canvas/Config1/EnemyLevel"));
        Assert.Equal("mm", Label("Canvas/Title/Title2"));
        Assert.True(Get<Image>("Canvas/Logo/Logo_en").enabled);
        Assert.False(Get<Image>("Canvas/Logo/Logo_jp").enabled);

        var culture = CultureInfo.CurrentUICulture;
        // The second boot runs under ja-JP, and the finally block restores the culture so later
        // tests keep the original one.
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        try { Scenes.Boot(0); }
        finally { CultureInfo.CurrentUICulture = culture; }
        Assert.Equal("敵の数", Label("Canvas/Config1/EnemyNum"));
        Assert.True(Get<Image>("Canvas/Logo/Logo_jp").enabled);
        Assert.False(Get<Image>("Canvas/Logo/Logo_en").enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ColourButtonCyclesTheColours()
    {
        Scenes.Boot(0);
        var icon = Get<Image>("Canvas/Config1/ColorSelect/Icon");
        // The colour starts at blue, and six presses go through green, pink, red, yellow and
        // purple back to blue.
        Assert.Equal(SceneManager.getColor(Color.Blue), icon.color);
        foreach (var color in new[] { Color.Green, Color.Pink, Color.Red, Color.Yellow, Color.Purple, Color.Blue })
        {
            Run("click Canvas/Config1/ColorSelect");
            Assert.Equal(color, Manager.m_playerColor);
            Assert.Equal(SceneManager.getColor(color), icon.color);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void DifficultyButtonCyclesAndLightsItsIcons()
    {
        Scenes.Boot(0);
        var icons = Get<Transform>("Canvas/Config1/DifficultySelect/LevelList").GetComponentsInChildren<Image>();
        var lit = new[] { new UnityEngine.Color(0f, 1f, 0.17254902f), new UnityEngine.Color(1f, 0.8156863f, 0.21176471f), new UnityEngine.Color(1f, 0.27058825f, 0f) };
        // Presses give levels 2 and 3, then wrap to 1.
        foreach (var level in new[] { 2, 3, 1 })
        {
            Run("click Canvas/Config1/DifficultySelect");
            Assert.Equal(level, Manager.m_difficulty);
            // Icons below the level take that icon's lit colour, and the rest are white at half
            // alpha.
            for (int i = 0; i < 3; i++) Assert.Equal(i < level ? lit[i] : new UnityEngine.Color(1, 1, 1, 0.5f), icons[i].color);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void OpponentsButtonCyclesAndLightsItsIcons()
    {
        Scenes.Boot(0);
        var icons = Get<Transform>("Canvas/Config1/OpponentsSelect/OpponentsList").GetComponentsInChildren<Image>();
        // Presses give 4, then wrap to 1, 2 and 3.
        foreach (var count in new[] { 4, 1, 2, 3 })
        {
            Run("click Canvas/Config1/OpponentsSelect");
            Assert.Equal(count, Manager.OpponentsNum);
            // Icons up to the count are opaque and the rest are at half alpha, while the first
            // icon keeps one fixed colour.
            for (int i = 0; i < 4; i++) Assert.Equal(i < count ? 1f : 0.5f, icons[i].color.a);
            Assert.Equal(new UnityEngine.Color(1f, 0.56078434f, 0f), icons[0].color);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void HowToPlayTurnsItsPages()
    {
        Scenes.Boot(0);
        var background = Get<Image>("Canvas/Instruction");
        Assert.False(background.enabled);
        Run("click Canvas/Config1/HowToPlayBt");
        Assert.True(background.enabled);
        Assert.Equal("How to play", Label("Canvas/Instruction/Page1/HowToPlay"));
        Assert.Equal("page1_en", Get<Image>("Canvas/Instruction/Page1/Picture").sprite.name);
        // Next moves to page 2 and removes page 1 from the scene.
        Run("click Canvas/Instruction/Page1/BtnNext");
        Assert.Equal("Rule of order", Label("Canvas/Instruction/Page2/HowToOrder"));
        Assert.Null(GameObject.Find("Canvas/Instruction/Page1"));
        // Next on page 3 wraps back to page 1.
        Run("click Canvas/Instruction/Page2/BtnNext", "click Canvas/Instruction/Page3/BtnNext");
        Assert.NotNull(GameObject.Find("Canvas/Instruction/Page1"));
        // Back on page 1 stays on page 1.
        Run("click Canvas/Instruction/Page1/BtnBack");
        Assert.NotNull(GameObject.Find("Canvas/Instruction/Page1"));
        // Home closes the panel, removing the Instruction object and disabling its background.
        Run("click Canvas/Instruction/Page1/BtnHome");
        Assert.Null(GameObject.Find("Canvas/Instruction"));
        Assert.False(background.enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void WatchingAnAdReportsItsAchievement()
    {
        Scenes.Boot(0);
        Run("click Canvas/Config1/Advertise");
        Assert.Contains("Achievement reported: YOUR_ACHIEVEMENT_ID_WATCH_AD 100", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AchievementsButtonListsWhatWasReported()
    {
        Scenes.Boot(0);
        // The list is logged before and after the ad, so only the second one shows the new report.
        Run("click Canvas/Config1/Achivement", "click Canvas/Config1/Advertise", "click Canvas/Config1/Achivement");
        Assert.Equal(new[] { "Achievements: none", "Achievements: YOUR_ACHIEVEMENT_ID_WATCH_AD 100" },
            Log.Where(l => l.StartsWith("Achievements:")));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TouchTestShowsDragsAndDrops()
    {
        Scenes.Boot(Scenes.TouchTest);
        // A swipe on the TouchTest object writes the drop position and OnDrop to the text, and
        // Clear empties it.
        Run("swipe TouchTest");
        Assert.Equal("(0.0, 480.0)OnDrop\n", Label("Canvas/Text"));
        Run("click Canvas/Clear");
        Assert.Equal("", Label("Canvas/Text"));
        Assert.Empty(Errors);
    }
}
