/*
 * Checks the game's rules one at a time: card points and card art, how a row fills and scores,
 * where a card is placed, the CPU's scoring of candidate plays and its choices by level, turn
 * order, opponent colours, result ranking, achievements and logged misuse. Most tests start a game
 * to get live rows and cards, then replace them with chosen numbers through SetRows and NewCard so
 * each outcome can be worked out by hand. The CPU's candidate scoring is reached by reflection on
 * a non-public nested type. The assembly attribute turns off parallel test runs, so tests sharing
 * the scene, PlayerPrefs and the log never run together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Constants;
using Lang = LocalizationData.Lang;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests : GameTest
{
    /// <summary>
    /// Builds a card from the game's prefab, so a game must be loaded first.
    /// </summary>
    static Card NewCard(int id)
    {
        var card = UnityEngine.Object.Instantiate(Game.m_cardObjPrefab).GetComponent<Card>();
        card.Initialize(id);
        return card;
    }

    /// <summary>Puts these cards on the four rows in place of the dealt ones.</summary>
    static void SetRows(params int[][] rows)
    {
        for (int i = 0; i < 4; i++)
        {
            // Each queue is emptied before its new cards go in. The rows argument must hold at
            // least four arrays.
            Rows.m_cardQueues[i].DeleteAllCards();
            Rows.m_cardQueues[i].m_cardQueue.AddRange(rows[i].Select(NewCard));
        }
    }

    /// <summary>
    /// Sprite names of the digit renderers under one named place on the card's front, in child
    /// order.
    /// </summary>
    static string[] Glyphs(Card card, string place) =>
        card.transform.FindChild("front").FindChild(place).GetComponentsInChildren<SpriteRenderer>().Select(s => s.sprite.name).ToArray();

    [Fact]
    public void CardPointsFollowTheNumber()
    {
        // 55 is worth 7. Among the numbers sampled, the doubles are worth 5, the tens 3, the odd
        // multiples of five 2, and the rest 1.
        Assert.Equal(CardPoint.Point7, GetPoint(55));
        foreach (var n in new[] { 11, 22, 33, 44, 66, 77, 88, 99 }) Assert.Equal(CardPoint.Point5, GetPoint(n));
        foreach (var n in new[] { 10, 50, 100 }) Assert.Equal(CardPoint.Point3, GetPoint(n));
        foreach (var n in new[] { 5, 45, 95 }) Assert.Equal(CardPoint.Point2, GetPoint(n));
        foreach (var n in new[] { 1, 12, 104 }) Assert.Equal(CardPoint.Point1, GetPoint(n));
    }

    [Fact]
    public void CardFacesShowTheirDigitsInTheArtOfTheirPoints()
    {
        StartGame();
        // Glyph sprite names start with the card's point value, num5 for 66 and num1 for 6. The
        // cards 6, 9, 66 and 99 carry an extra _d glyph that 68 and 55 lack.
        Assert.Equal(new[] { "num5_6", "num5_6", "num5_d" }, Glyphs(NewCard(66), "center"));
        Assert.Equal(new[] { "num5_9", "num5_9", "num5_d" }, Glyphs(NewCard(99), "ltop"));
        Assert.Equal(new[] { "num1_6", "num1_d" }, Glyphs(NewCard(6), "rbtm"));
        Assert.Equal(new[] { "num1_9", "num1_d" }, Glyphs(NewCard(9), "center"));
        Assert.Equal(new[] { "num1_6", "num1_8" }, Glyphs(NewCard(68), "center"));
        Assert.Equal(new[] { "num3_1", "num3_0", "num3_0" }, Glyphs(NewCard(100), "lbtm"));
        var card = NewCard(55);
        Assert.Equal(new[] { "num7_5", "num7_5" }, Glyphs(card, "rtop"));
        Assert.Equal("bg7", card.transform.FindChild("front").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ARowScoresItsFiveCardsOnlyWhenASixthComes()
    {
        StartGame();
        var queue = Rows.m_cardQueues[0];
        var line = queue.transform.FindChild("Line").GetComponent<SpriteRenderer>();
        queue.DeleteAllCards();
        // An empty queue reports -1 as its last card.
        Assert.Equal(-1, queue.GetLastCardId());
        foreach (var id in new[] { 20, 30, 55, 66, 70 })
        {
            // The line stays hidden while the row has fewer than five cards, and each of the first
            // five cards scores 0.
            queue.ShowLine();
            Assert.False(line.enabled);
            Assert.Equal(0, queue.AddCard(NewCard(id).gameObject, Vector3.zero, CardAnimation.CardAnimState.LayoutAnimating));
        }
        queue.ShowLine();
        // With five cards in the row, the line shows.
        Assert.True(line.enabled);
        Assert.Equal(70, queue.GetLastCardId());
        // The sixth card takes the row. The cards 20, 30, 55, 66 and 70 are worth 3, 3, 7, 5 and
        // 3, 21 in all, and 80 starts the row alone, hiding the line again.
        Assert.Equal(3 + 3 + 7 + 5 + 3, queue.AddCard(NewCard(80).gameObject, Vector3.zero, CardAnimation.CardAnimState.LayoutAnimating));
        Assert.Equal(new[] { 80 }, Row(0));
        queue.ShowLine();
        Assert.False(line.enabled);
    }

    [Fact]
    public void ACardGoesBehindTheClosestLowerRowEnd()
    {
        StartGame();
        SetRows(new[] { 40 }, new[] { 10, 25 }, new[] { 60 }, new[] { 33 });
        // The row ends are 40, 25, 60 and 33. For 39 the closest lower end is 33, with a gap of 6,
        // so row 3 is chosen.
        Assert.Equal(3, Rows.GetQueueIndexToAdd(39, out int diff, out int last));
        Assert.Equal((6, 33), (diff, last));
        // No end lies below 25, since an equal end does not count, so -1 comes back with last -1.
        Assert.Equal(-1, Rows.GetQueueIndexToAdd(25, out diff, out last));
        Assert.Equal(-1, last);
        // The lowest row end is 25, on row 1.
        Rows.GetMinCardId(out int minCard, out int minQueue);
        Assert.Equal((25, 1), (minCard, minQueue));
        // 41 goes behind 40 with a gap of 1 and takes nothing, so AddCard returns false.
        Assert.False(Rows.AddCard(NewCard(41).gameObject, Vector3.zero, out int point));
        Assert.Equal(new[] { 40, 41 }, Row(0));
    }

    static int Candidate(bool replace, int points, int last = 50, int diff = 12, int length = 4)
    {
        // CandidateInfo is non-public, so its fields are set and CalcCandidateScore is run by
        // reflection. The defaults are last card 50, gap 12 and a row of four.
        var type = typeof(PlayerCPU).GetNestedType("CandidateInfo", BindingFlags.NonPublic);
        object info = Activator.CreateInstance(type);
        foreach (var (name, value) in new (string, object)[] { ("isReplace", replace), ("queuePoint", points), ("lastCardId", last), ("diff", diff), ("queueLength", length) })
            type.GetField(name).SetValue(info, value);
        type.GetMethod("CalcCandidateScore").Invoke(info, null);
        return (int)type.GetField("candidateScore").GetValue(info);
    }

    [Fact]
    public void CandidatesScoreByRowAndGap()
    {
        // A play that takes a row scores 5, 3, 1 and 0 for rows worth 1 to 4 points.
        Assert.Equal(new[] { 5, 3, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(p => Candidate(true, p)));
        // The row end matters: 104 scores 10, 100 scores 2, 95 scores -4, and 99 and 94 score 0.
        Assert.Equal(new[] { 10, 2, 0, -4, 0 }, new[] { 104, 100, 99, 95, 94 }.Select(l => Candidate(false, 0, last: l)));
        // Smaller gaps score higher, from 50 at gap 1 down to -15 at gap 25.
        Assert.Equal(new[] { 50, 25, 10, 10, 5, 1, 0, 0, -1, -15 }, new[] { 1, 2, 3, 4, 5, 9, 10, 15, 16, 25 }.Select(d => Candidate(false, 0, diff: d)));
        // A card onto a row of five scores -1000, even at gap 1.
        Assert.Equal(-1000, Candidate(false, 0, diff: 1, length: 5));
        // At the default gap, an empty row scores 40 and a row of three scores 10.
        Assert.Equal(new[] { 40, 10 }, new[] { 0, 3 }.Select(n => Candidate(false, 0, length: n)));
        // With gap 4 onto three cards, a row worth 5 points scores 20 and one worth 6 scores 2.
        Assert.Equal(new[] { 20, 2 }, new[] { 5, 6 }.Select(p => Candidate(false, p, diff: 4, length: 3)));
    }

    [Fact]
    public void CpusChooseByTheirLevel()
    {
        StartGame();
        var cpu = Game.m_playerCpuList[0];
        // Gives the CPU this level and hand, and returns the card it would lead.
        int Choose(int level, params int[] hand)
        {
            cpu.m_level = level;
            cpu.m_cardList = hand.ToList();
            return hand[cpu.SelectLeadCard(Rows)];
        }
        SetRows(new[] { 10 }, new[] { 30 }, new[] { 50 }, new[] { 70 });
        // The rows end at 10, 30, 50 and 70. At level 1, 52 sits two behind 50 and is chosen over
        // 90 and 5. When every card in the hand is below every row, 1 is chosen.
        Assert.Equal(52, Choose(1, 90, 5, 52));
        Assert.Equal(1, Choose(1, 3, 1, 7));
        // From the same hand, level 2 picks 31 and level 4 picks 72.
        Assert.Equal(31, Choose(2, 72, 31, 11));
        Assert.Equal(72, Choose(4, 72, 31, 11));
        SetRows(new[] { 8, 12, 13, 14 }, new[] { 17, 18, 19, 24 }, new[] { 27, 28, 29, 34 }, new[] { 37, 38, 39, 41 });
        // Every row holds four cards, ending at 14, 24, 34 and 41. 52 would be a fifth card behind
        // 41, while 9 is below every row. Level 2 picks 52 and level 3 picks 9.
        Assert.Equal(52, Choose(2, 52, 9));
        Assert.Equal(9, Choose(3, 52, 9));
        SetRows(new[] { 8, 12, 13, 14 }, new[] { 17, 18, 19, 24 }, new[] { 27, 28, 29, 34 }, new[] { 101, 102 });
        // Row 3 now ends at 102, so 38 would be a fifth card behind 34. Level 2 picks it and level
        // 3 picks 5.
        Assert.Equal(38, Choose(2, 38, 5));
        Assert.Equal(5, Choose(3, 38, 5));
        SetRows(Enumerable.Range(1, 5).ToArray(), Enumerable.Range(11, 5).ToArray(), Enumerable.Range(21, 5).ToArray(), Enumerable.Range(31, 5).ToArray());
        // Every row is full at five, and a lone 104 is still played.
        Assert.Equal(104, Choose(1, 104));
        // 40 and 36 would both be a sixth card behind 35. Levels 2 and 3 both pick 36.
        Assert.Equal(new[] { 36, 36 }, new[] { 2, 3 }.Select(level => Choose(level, 40, 36)));
        SetRows(new[] { 20, 30 }, new[] { 1 }, new[] { 55 }, new[] { 11 });
        // The rows are worth 6, 1, 7 and 5 points, and the CPU takes row 1.
        Assert.Equal(1, cpu.SelectQueue(Rows));
    }

    [Fact]
    public void TheLowestCardGoesFirstAndAsksForARowOnlyBelowEveryRow()
    {
        StartGame(1);
        var cpu = Game.m_playerCpuList[0];
        cpu.m_level = 0;
        bool asked = false;
        // The CPU's card is one below yours, so it is placed first.
        int mine = Hand.Last(), theirs = mine - 1;
        cpu.m_cardList[0] = theirs;
        // Row 0 holds five cards ending at mine - 4, and the other rows end at 1. Their card is
        // the sixth on row 0 and takes it, yours then goes behind it, and no one is asked.
        SetRows(Enumerable.Range(mine - 8, 5).ToArray(), new[] { 1 }, new[] { 1 }, new[] { 1 });
        PlayTurn(mine, 0, () => asked |= Game.m_state == GameController.PlayState.SelectQueue);
        Assert.False(asked);
        Assert.Equal(new[] { theirs, mine }, Row(0));
        // You lose nothing, and the CPU loses the five cards' points.
        Assert.Equal((0, -Points(Enumerable.Range(mine - 8, 5))), (Game.m_player.GetScore(), cpu.Score));
        // Your card below every row, theirs above them: you are asked.
        mine = Hand[0];
        // Every row ends one above your lowest card and the CPU's card is two above it, so only
        // yours is below every row.
        cpu.m_cardList[0] = mine + 2;
        SetRows(new[] { mine + 1 }, new[] { mine + 1 }, new[] { mine + 1 }, new[] { mine + 1 });
        PlayTurn(mine, 0, () => asked |= Game.m_state == GameController.PlayState.SelectQueue);
        Assert.True(asked);
    }

    void ShowResults(int player, params int[] cpus)
    {
        // Fills in the manager's opponent count, names, colours and scores and the player's score,
        // then changes to the End scene.
        Manager.OpponentsNum = cpus.Length;
        Manager.m_opponentsName = cpus.Select((_, i) => "CPU" + (i + 1)).ToList();
        Manager.m_opponentsColor = Manager.GetOpponentsColorList();
        Manager.m_opponentsScore = cpus.ToList();
        Manager.m_playerScore = player;
        Manager.ChangeScene(SceneManager.Scene.End);
        Run("wait 1");
    }

    [Fact]
    public void OpponentsGetColoursOtherThanThePlayers()
    {
        Scenes.Boot(0);
        Manager.OpponentsNum = 5;
        // For each of the six player colours, the five opponent colours are distinct and never the
        // player's.
        foreach (var player in Enumerable.Range(0, 6).Select(c => (SceneManager.PlayerColor)c))
        {
            Manager.m_playerColor = player;
            var colors = Manager.GetOpponentsColorList();
            Assert.Equal(5, colors.Distinct().Count());
            Assert.DoesNotContain(player, colors);
        }
        ShowResults(0, -1, -2);
        // With two opponents, index 2 lies past the list and gives white.
        Assert.Equal(Color.white, Manager.getOpponentsColor(2));
        // Writing at index 2 changes nothing, and index 1 replaces the second score.
        Manager.setOpponentsScore(-5, 2);
        Manager.setOpponentsScore(-3, 1);
        Assert.Equal(new[] { -1, -3 }, Manager.m_opponentsScore);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ResultsRankTiesAtTheTopTogether()
    {
        Scenes.Boot(0);
        ShowResults(-4, -9, -4, -6);
        var list = Get<UIScoreList>("Canvas/ScoreList");
        // The scores -4, -9, -4 and -6 rank as -4, -4, -6, -9, and both -4 rows get the rank icon.
        Assert.Equal(new[] { "-4", "-4", "-6", "-9" }, list.m_scoreList.Select(r => r.transform.FindChild("PlayerScore").GetComponent<Text>().text));
        Assert.Equal(new[] { true, true, false, false }, list.m_scoreList.Select(r => r.transform.FindChild("RankIcon").GetComponent<Image>().enabled));
        Assert.True(list.m_isTopPlayer);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AchievementsFollowTheDifficultyAndTheWins()
    {
        Scenes.Boot(0);
        // The count starts at 8 and each CheckAchivement call adds one. CLEARED_10_TIMES first
        // appears on the second call, at 10, and four calls leave 12.
        Manager.m_clearedCount = 8;
        ShowResults(0, -3);
        string[] Reported(int difficulty)
        {
            Log.Clear();
            Manager.m_difficulty = difficulty;
            Manager.CheckAchivement();
            // Each log line has its shared prefix and trailing 100 removed.
            return Log.Select(l => l.Replace("Achievement reported: YOUR_ACHIEVEMENT_ID_", "").Replace(" 100", "")).ToArray();
        }
        Assert.Equal(new[] { "CLEARED_FIRST", "WINNING_THE_GAME", "WINNING_THE_EASY_GAME" }, Reported(1));
        Assert.Equal(new[] { "CLEARED_FIRST", "WINNING_THE_GAME", "WINNING_THE_NORMAL_GAME", "CLEARED_10_TIMES" }, Reported(2));
        Assert.Equal(new[] { "CLEARED_FIRST", "WINNING_THE_GAME", "WINNING_THE_HARD_GAME", "CLEARED_10_TIMES" }, Reported(3));
        // Difficulty 4 reports no achievement tied to difficulty.
        Assert.Equal(new[] { "CLEARED_FIRST", "WINNING_THE_GAME", "CLEARED_10_TIMES" }, Reported(4));
        Assert.Equal(12, PlayerPrefs.GetInt("ClearedCount", 0));
        ShowResults(-3, 0);
        // Losing to a CPU that scored 0 reports only CLEARED_FIRST.
        Assert.Equal(new[] { "CLEARED_FIRST" }, Reported(1));
        Assert.Empty(Errors);
    }

    [Fact]
    public void MisusesAreLoggedAndChangeNothing()
    {
        StartGame();
        // Leading with nothing selected returns null and logs an error.
        Assert.Null(Game.m_player.Lead());
        Assert.Equal("[Player] not selected card.", Errors.Last());
        // Removing a fresh card object that is not in the hand logs an error and leaves all ten
        // cards.
        Game.m_player.GetComponentInChildren<MyCards>().RemoveCard(NewCard(Hand[0]).gameObject);
        Assert.Equal("[MyCards] no target in myCards.", Errors.Last());
        Assert.Equal(10, Hand.Count);
        // SelectQueue outside its state logs an error and keeps SelectLeadCard.
        Game.SelectQueue();
        Assert.Equal("[Script]GameController::SelectQueue unexpected state.", Errors.Last());
        Assert.Equal(GameController.PlayState.SelectLeadCard, Game.m_state);
        // Adding 0 points leaves the score text at 0 and shows no popup.
        Get<UIPlayer>("bCanvas/Player/You").AddPoint(0, 2f);
        Run("wait 0");
        Assert.Equal("0", Get<Text>("bCanvas/Player/You/Score").text);
        Assert.Empty(GameObject.Find("fCanvas").GetComponentsInChildren<UIAddScore>());
        // The TextNum label gives placeholder texts in both languages without logging an error.
        Assert.Equal(("初期テキスト", "Text"), (LocalizationConstants.GetText(Lang.Jp, LocalizationConstants.TextLabel.TextNum), LocalizationConstants.GetText(Lang.En, LocalizationConstants.TextLabel.TextNum)));
        // Only the three misuses above logged errors.
        Assert.Equal(3, Errors.Count);
    }
}
