/*
 * Plays whole games through the scene and checks dealing, card selection, the placing rule,
 * waiting for moving cards, row taking, settings, the end of a game and returning to the title.
 * Each test starts a game through the GameTest helpers, drives it with scripted clicks, swipes and
 * waits, and reads the game controller, the manager and on-screen objects. PlayCheckedTurn is the
 * shared checker: it records the rows, the scores and each CPU's chosen lead before a turn, and
 * watches the turn through the PlayTurn callback. It then replays the rule on its own copy of the
 * rows and requires the scene to agree. Most tests end by checking the logged errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.PlayState;

public class GameTests : GameTest
{
    /// <summary>
    /// Player 0 is you and player n is the CPU at index n - 1, so indices run from 0 to the number
    /// of CPUs. PlayCheckedTurn's score array uses the same indices.
    /// </summary>
    static int Score(int player) => player == 0 ? Game.m_player.GetScore() : Game.m_playerCpuList[player - 1].Score;
    /// <summary>
    /// Text of the last UINotation found under fCanvas. Tests compare it with banners such as
    /// Turn:1 and Game End.
    /// </summary>
    static string Notation => GameObject.Find("fCanvas").GetComponentsInChildren<UINotation>().Last().GetComponentInChildren<Text>().text;

    /// <summary>
    /// Leads the card, then checks the turn against the rule: lowest card first, each behind the
    /// row whose last card is the closest below it; a sixth card, or a card below every row (on the
    /// row given, or the cheapest for a CPU), takes the row and starts it anew.
    /// </summary>
    void PlayCheckedTurn(int card, int row = 0)
    {
        // The rows and scores as they stand before the turn are where the replay below starts, and
        // it must end where the scene ends.
        var rows = Enumerable.Range(0, 4).Select(Row).ToList();
        var scores = Enumerable.Range(0, Game.m_playerCpuList.Count + 1).Select(Score).ToArray();
        // Each CPU is asked for its lead before the turn, against the rows it will see. The cards
        // the CPUs really play can then be checked against this list in CPU order.
        var cpuLeads = Game.m_playerCpuList.Select(cpu => cpu.m_cardList[cpu.SelectLeadCard(Rows)]).ToList();
        var shown = new HashSet<string>();
        bool faceUp = false, asked = false;
        var leads = new SortedList<int, int>();
        // The callback records what the turn shows while it plays. The asserts after PlayTurn use
        // only what it gathered.
        PlayTurn(card, row, () =>
        {
            // Keeps the last non-empty lead list, keyed by card number and sorted ascending. Value
            // 0 is your card and value n is CPU n, matching the score array.
            if (Game.m_playerLeadCardsList.Count > 0) leads = new SortedList<int, int>(Game.m_playerLeadCardsList);
            // Collects every score popup text seen at any moment, so a popup shown only briefly
            // still counts.
            foreach (var text in GameObject.Find("fCanvas").GetComponentsInChildren<UIAddScore>()) shown.Add(text.GetComponent<Text>().text);
            asked |= Game.m_state == State.SelectQueue;
            // Lead cards count as face up when each one's y rotation is within one degree of 0,
            // allowing for the wrap at 360.
            if (Game.m_state == State.Waiting || Game.m_state == State.SelectQueue)
                faceUp |= Game.m_playerLeadCardsObjList.All(c => c.transform.eulerAngles.y < 1 || c.transform.eulerAngles.y > 359);
        });
        // The CPU cards that were led, ordered by owner, must be the ones each CPU chose before
        // the turn.
        Assert.Equal(cpuLeads, leads.Where(l => l.Value > 0).OrderBy(l => l.Value).Select(l => l.Key));
        Assert.True(faceUp);
        // You are asked for a row exactly when the lowest lead is yours and lies below the last
        // card of every row.
        Assert.Equal(leads.Values[0] == 0 && rows.All(r => r.Last() > leads.Keys[0]), asked);
        // Leads are replayed lowest first, the order the game places them in.
        foreach (var lead in leads)
        {
            // These are the rows whose last card is below the lead, and the closest of them takes
            // it. Example: row ends 40, 25, 60 and 33 with card 39 give fits 1 and 3 with gaps 14
            // and 6, so row 3.
            var fits = Enumerable.Range(0, 4).Where(i => rows[i].Last() < lead.Key).ToList();
            int to = fits.Count > 0 ? fits.OrderBy(i => lead.Key - rows[i].Last()).First()
                : lead.Value == 0 ? row : Enumerable.Range(0, 4).Single(i => Row(i).Contains(lead.Key));
            // A CPU whose card is below every row must have taken a row with the fewest points.
            if (fits.Count == 0 && lead.Value > 0) Assert.Equal(rows.Min(r => Points(r)), Points(rows[to]));
            // A card below every row, or a sixth card on a row of five, takes the row. The owner
            // loses the row's points, a '-points' popup must have shown, and the card starts the
            // row alone.
            if (fits.Count == 0 || rows[to].Count == 5)
            {
                scores[lead.Value] -= Points(rows[to]);
                Assert.Contains("-" + Points(rows[to]), shown);
                rows[to].Clear();
            }
            rows[to].Add(lead.Key);
        }
        // The replayed rows and scores must match the scene after the turn.
        Assert.Equal(rows, Enumerable.Range(0, 4).Select(Row));
        Assert.Equal(scores, Enumerable.Range(0, scores.Length).Select(Score));
    }

    [Fact]
    public void StartDealsTheCards()
    {
        StartGame();
        Assert.Equal(10, GameObject.Find("Players/You/MyCards").transform.childCount);
        // Your cards are children of MyCards named by their numbers. Sorting the names as numbers
        // must give Hand, so Hand is in ascending order.
        Assert.Equal(Hand.Select(n => n.ToString()), Enumerable.Range(0, 10).Select(i => GameObject.Find("Players/You/MyCards").transform.GetChild(i).name).OrderBy(int.Parse));
        Assert.Equal(3, Game.m_playerCpuList.Count);
        Assert.All(Game.m_playerCpuList, cpu => Assert.Equal(10, cpu.m_cardList.Count));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Single(Row(i)));
        var dealt = Hand.Concat(Game.m_playerCpuList.SelectMany(cpu => cpu.m_cardList)).Concat(Enumerable.Range(0, 4).Select(i => Row(i)[0])).ToList();
        // Ten cards for you, ten for each of three CPUs and one per row make 44, all distinct and
        // within 1 to 104.
        Assert.Equal(44, dealt.Distinct().Count(n => n >= 1 && n <= 104));
        var face = GameObject.Find("Players/You/MyCards/" + Hand[0]).transform.FindChild("front");
        // The background sprite is bg followed by the card's point value.
        Assert.Equal("bg" + (int)Constants.GetPoint(Hand[0]), face.GetComponent<SpriteRenderer>().sprite.name);
        Assert.All(face.FindChild("center").GetComponentsInChildren<SpriteRenderer>(), digit => Assert.NotNull(digit.sprite));
        // Each CPU panel is tinted with the colour the manager holds for that opponent.
        for (int i = 0; i < 3; i++)
            Assert.Equal(SceneManager.getColor(Manager.m_opponentsColor[i]), GameObject.Find("bCanvas/CPUs/CPU" + i + "/Image").GetComponent<Image>().color);
        Assert.Equal("Turn:1", Notation);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TapsSelectAndUnselectACard()
    {
        StartGame();
        var myCards = Game.m_player.GetComponentInChildren<MyCards>();
        Run("click Players/You/MyCards/" + Hand[0], "wait 1");
        Assert.Equal(Hand[0].ToString(), myCards.m_selectedCard.name);
        // The selected card rises to local y 1.5, checked to two decimals. Selecting another card
        // lowers the first back to 0.
        Assert.Equal(1.5f, myCards.m_selectedCard.transform.localPosition.y, 2);
        Run("click Players/You/MyCards/" + Hand[1], "wait 1");
        Assert.Equal(Hand[1].ToString(), myCards.m_selectedCard.name);
        Assert.Equal(0f, GameObject.Find("Players/You/MyCards/" + Hand[0]).transform.localPosition.y, 2);
        // Tapping the background clears the selection.
        Run("click Players/You/TouchBg");
        Assert.Null(myCards.m_selectedCard);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LeadingPlacesEveryCardByTheRule()
    {
        StartGame(4, 2);
        // A short slow drag of the selected card, ten moves of a hundredth of the screen, does not lead it.
        Run("click Players/You/MyCards/" + Hand.Last());
        Engine.Swipe(GameObject.Find("Players/You/MyCards/" + Hand.Last()), 1 / 10f);
        Run("wait 1");
        Assert.Equal(State.SelectLeadCard, Game.m_state);
        // Leads the same card for real and checks the whole turn.
        PlayCheckedTurn(Hand.Last());
        Assert.Equal(9, Hand.Count);
        Assert.Equal("Turn:2", Notation);
        // Rows fill up: play on until a sixth card has taken a row.
        while (Game.m_state != State.GameEnd && Enumerable.Range(0, 5).All(p => Score(p) == 0)) PlayCheckedTurn(Hand.Last());
        // Range(0, 5) asks Score for five players, which needs four CPUs in the list. At least one
        // score must now be below zero.
        Assert.Contains(Enumerable.Range(0, 5), p => Score(p) < 0);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTurnWaitsUntilEveryLeadCardHasStopped()
    {
        StartGame();
        Run("click Players/You/MyCards/" + Hand[0], "swipe Players/You/MyCards/" + Hand[0]);
        foreach (var wait in new[] { State.WaitLeadCard, State.WaitOpenCard })
        {
            // For each waiting state, the turn is caught while the first lead card is still
            // moving.
            WaitFor(() => Game.m_state == wait && Game.m_playerLeadCardsObjList[0].isTween());
            // The last card stops before the others: the turn still waits for them.
            Game.m_playerLeadCardsObjList.Last().endTween();
            // One frame after the last card stops, the state must not have moved on, because the
            // other cards are still moving.
            Engine.Step();
            Assert.Equal(wait, Game.m_state);
        }
        // Once every card stops, the turn either finishes or asks you for a row.
        WaitFor(() => TurnOver || Game.m_state == State.SelectQueue);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ACardBelowEveryRowTakesARow()
    {
        StartGame(1);
        // A CPU's card below every row: it takes the cheapest row.
        int low = Enumerable.Range(1, Enumerable.Range(0, 4).Min(i => Row(i)[0]) - 1).FirstOrDefault(n => !Hand.Contains(n));
        if (low > 0)
        {
            Game.m_playerCpuList[0].m_cardList[0] = low;
            // The CPU's first card becomes that low number and its level 0. Level 1 is set back
            // after the turn.
            Game.m_playerCpuList[0].m_level = 0;
            PlayCheckedTurn(Hand.Last());
            Assert.Equal(State.SelectLeadCard, Game.m_state);
            Game.m_playerCpuList[0].m_level = 1;
        }
        // Your card below every row and below the CPU's: the rows open, and the one you tap is yours.
        while (!(Game.m_state == State.SelectLeadCard && Hand[0] < Enumerable.Range(0, 4).Min(i => Row(i).Last())
            && Game.m_playerCpuList.All(cpu => cpu.m_cardList[cpu.SelectLeadCard(Rows)] > Hand[0])))
        {
            // If a game ends before this case comes up, the test restarts and keeps playing.
            if (Game.m_state == State.GameEnd) Run("wait 5", "click Canvas/ReStart", "wait 2");
            else PlayCheckedTurn(Hand.Last());
        }
        int card = Hand[0], score = Game.m_player.GetScore();
        Run("click Players/You/MyCards/" + card, "swipe Players/You/MyCards/" + card);
        WaitFor(() => Game.m_state == State.SelectQueue);
        // Row 2 is read while the game waits for your choice, so its points are the ones you lose.
        var row = Row(2);
        Run("wait 2");
        // Two seconds into the wait, the row-select icon must be showing.
        Assert.True(Rows.transform.FindChild("IconSelectQueue").GetComponent<MyCardsIcon>().m_isShow);
        Run("click Layout/CardQueue2/Touch");
        WaitFor(() => TurnOver);
        // The tapped row now starts with your card, and your score has dropped by that row's
        // points.
        Assert.Equal(card, Row(2)[0]);
        Assert.Equal(score - Points(row), Game.m_player.GetScore());
        Assert.Empty(Errors);
    }

    [Fact]
    public void SettingsChangeTheSpeedAndGoHome()
    {
        StartGame();
        Assert.Null(GameObject.Find("Settings/SettingsBg"));
        Run("click Settings/OpenSettings");
        var icons = Get<Transform>("Settings/SettingsBg/Panel/SpeedBt/LevelList").GetComponentsInChildren<Image>();
        foreach (var speed in new[] { 2, 3 })
        {
            Run("click Settings/SettingsBg/Panel/SpeedBt");
            // Each press steps the speed, to 2 and then 3 here, and lights as many icons as the
            // speed.
            Assert.Equal(speed, Manager.m_playSpeed);
            Assert.Equal(speed, icons.Count(i => i.color.a == 1f));
        }
        Run("click Settings/SettingsBg/Panel/CloseBt");
        Assert.Null(GameObject.Find("Settings/SettingsBg"));
        // At speed 3 a card reaches its row in a third of the time: 1.5 s becomes 0.5 s.
        float start = 0, end = 0;
        // Timing starts on the first frame any lead card animates and stops on the first frame
        // none does. The range allows for frame steps around 0.5 s.
        PlayTurn(Hand.Last(), 0, () =>
        {
            bool moving = Game.m_playerLeadCardsObjList.Any(c => c && c.IsAnimating());
            if (moving && start == 0) start = Time.time;
            if (!moving && start > 0 && end == 0) end = Time.time;
        });
        Assert.InRange(end - start, 0.45f, 0.6f);
        Run("click Settings/OpenSettings", "click Settings/SettingsBg/Panel/SpeedBt");
        // A further press wraps the speed from 3 back to 1.
        Assert.Equal(1, Manager.m_playSpeed);
        Run("click Settings/SettingsBg/Panel/SpeedBt", "click Settings/SettingsBg/Panel/HomeBt", "wait 1");
        Assert.Equal((int)SceneManager.Scene.Title, Engine.loadedLevel);
        NextRun();
        // The speed of 2, set by the press just before going home, is still in effect after
        // NextRun.
        Assert.Equal(2, Manager.m_playSpeed);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTenthTurnEndsTheGameWithTheResults()
    {
        StartGame(2);
        // Ten turns use up the ten cards dealt, and the tenth ends the game.
        for (int turn = 1; turn < 10; turn++) PlayTurn(Hand.Last());
        PlayTurn(Hand.Last());
        Assert.Equal(State.GameEnd, Game.m_state);
        Assert.Equal("Game End", Notation);
        // Scores are paired with the names the results should show and captured before the End
        // scene loads.
        var scores = new[] { ("プレイヤー", Game.m_player.GetScore()), ("CPU1", Game.m_playerCpuList[0].Score), ("CPU2", Game.m_playerCpuList[1].Score) };
        WaitFor(() => Engine.loadedLevel == (int)SceneManager.Scene.End);
        Run("wait 3");
        var list = Get<UIScoreList>("Canvas/ScoreList").m_scoreList;
        // The results list scores from highest to lowest. Names are compared sorted, so their
        // order in the list is not checked.
        Assert.Equal(scores.OrderByDescending(s => s.Item2).Select(s => s.Item2.ToString()), list.Select(r => r.transform.FindChild("PlayerScore").GetComponent<Text>().text));
        Assert.Equal(scores.Select(s => s.Item1).OrderBy(n => n), list.Select(r => r.transform.FindChild("PlayerName").GetComponent<Text>().text).OrderBy(n => n));
        int top = scores.Max(s => s.Item2);
        // The rank icon is enabled on exactly the rows whose score equals the top score, ties
        // included.
        Assert.All(list, r => Assert.Equal(r.transform.FindChild("PlayerScore").GetComponent<Text>().text == top.ToString(), r.transform.FindChild("RankIcon").GetComponent<Image>().enabled));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AWinAtTheEndReportsItsAchievements()
    {
        // ClearedCount starts at 9, so this win brings it to 10.
        PlayerPrefsHolds("ClearedCount", 9);
        StartGame(1, 3);
        while (Game.m_state != State.GameEnd) PlayTurn(Hand.Last());
        // Between the scores' copy and the results, the player is put at the top.
        WaitFor(() => Manager.m_scene == SceneManager.Scene.End);
        Manager.m_playerScore = 1;
        WaitFor(() => Engine.loadedLevel == (int)SceneManager.Scene.End);
        // No achievement may be reported before 2.9 s after the results load, and all must be
        // reported by 3.1 s.
        Run("wait 2.9");
        Assert.DoesNotContain(Log, l => l.StartsWith("Achievement reported"));
        Run("wait 0.2");
        // The third space-separated word of each log line is the ID, compared with its shared
        // prefix removed.
        Assert.Equal(new[] { "CLEARED_FIRST", "WINNING_THE_GAME", "WINNING_THE_HARD_GAME", "CLEARED_10_TIMES" },
            Log.Where(l => l.StartsWith("Achievement reported")).Select(l => l.Split(' ')[2].Replace("YOUR_ACHIEVEMENT_ID_", "")));
        // The count reached 10, matching the CLEARED_10_TIMES report.
        Assert.Equal(10, PlayerPrefs.GetInt("ClearedCount", 0));
        Assert.Empty(Errors);
    }

    static void PlayerPrefsHolds(string key, int value)
    {
        // Set and saved so the stored value is in place before the game starts.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    [Fact]
    public void RestartAndBackToTheTitle()
    {
        StartGame();
        PlayToResults();
        var colors = Manager.m_opponentsColor;
        Run("click Canvas/ReStart", "wait 2");
        Assert.Equal((int)SceneManager.Scene.Game, Engine.loadedLevel);
        // A restart picks the opponents' colours again as a new list object and zeroes their
        // scores.
        Assert.NotSame(colors, Manager.m_opponentsColor);
        Assert.Equal(new[] { 0, 0, 0 }, Manager.m_opponentsScore);
        Assert.Equal(10, Hand.Count);
        PlayToResults();
        Run("click Canvas/BackTitle", "wait 1");
        Assert.Equal((int)SceneManager.Scene.Title, Engine.loadedLevel);
        Run("click Canvas/Config1/ColorSelect");
        // One press moves the player colour from the default blue to green.
        Assert.Equal(SceneManager.PlayerColor.Green, Manager.m_playerColor);
        Run("click Canvas/Config1/Start", "wait 2");
        Assert.Equal(10, Hand.Count);
        // The new game shows your panel in the chosen colour.
        Assert.Equal(SceneManager.getColor(SceneManager.PlayerColor.Green), GameObject.Find("bCanvas/Player/You/Image").GetComponent<Image>().color);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheGameSceneStartsDirectly()
    {
        // Boots straight into the Game scene without passing through the title.
        Scenes.Boot((int)SceneManager.Scene.Game);
        Run("wait 2");
        // A manager named SceneManager is present even when the game scene is booted first.
        Assert.Equal("SceneManager", Manager.name);
        Assert.Equal(10, Hand.Count);
        PlayTurn(Hand.Last());
        Assert.Equal(9, Hand.Count);
        // Each error is compared after removing the text up to its first colon and the space after
        // it.
        Assert.Equal(new[] { "Object reference not set to an instance of an object." }, Errors.Select(e => e.Substring(e.IndexOf(':') + 2)));
    }
}
