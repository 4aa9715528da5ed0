using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameController.PlayState;

/// <summary>
/// Starts the example's scenes afresh, touches them through the example's typed commands, steps
/// frames and keeps what the game logs. Saved settings go to a file of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly List<string> Errors = new List<string>();
    string m_prefs = Path.GetTempFileName();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", m_prefs);
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string message, string stackTrace, LogType type)
    {
        Log.Add(message);
        if (type != LogType.Log) Errors.Add(message);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        File.Delete(m_prefs);
    }

    /// <summary>What a later run of the game finds: the saved settings' file alone.</summary>
    protected void NextRun()
    {
        var next = Path.GetTempFileName();
        File.Copy(m_prefs, next, true);
        File.Delete(m_prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", m_prefs = next);
        Scenes.Boot(0);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    protected static SceneManager Manager => SceneManager.Instance;
    protected static GameController Game => (GameController)UnityEngine.Object.FindObjectOfType(typeof(GameController));
    protected static Layout Rows => Game.m_layout;
    protected static List<int> Hand => Game.m_player.GetComponentInChildren<MyCards>().m_cardList.Keys.ToList();
    protected static int Points(IEnumerable<int> cards) => cards.Sum(c => (int)Constants.GetPoint(c));
    protected static List<int> Row(int index) => Rows.m_cardQueues[index].m_cardQueue.Select(c => c.ID).ToList();

    /// <summary>Steps frames until the condition holds, calling each after every frame.</summary>
    protected static void WaitFor(Func<bool> condition, Action each = null)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < 60 * 60, "waited a minute of game time");
            Engine.Step();
            each?.Invoke();
        }
    }

    /// <summary>From the title, with that many opponents and that difficulty, to the dealt game.</summary>
    protected static void StartGame(int opponents = 3, int difficulty = 1)
    {
        Scenes.Boot(0);
        while (Manager.OpponentsNum != opponents) Run("click Canvas/Config1/OpponentsSelect");
        while (Manager.m_difficulty != difficulty) Run("click Canvas/Config1/DifficultySelect");
        Run("click Canvas/Config1/Start", "wait 2");
    }

    protected static bool TurnOver => Game.m_state == State.SelectLeadCard || Game.m_state == State.GameEnd;

    /// <summary>Selects and leads a card; when asked for a row, waits for the rows to open and taps that one.</summary>
    protected static void PlayTurn(int card, int row = 0, Action each = null)
    {
        Run("click Players/You/MyCards/" + card, "swipe Players/You/MyCards/" + card);
        WaitFor(() => TurnOver || Game.m_state == State.SelectQueue, each);
        if (Game.m_state != State.SelectQueue) return;
        WaitFor(() => Rows.m_cardQueues[row].GetComponentInChildren<BoxCollider2D>().enabled, each);
        Run("click Layout/CardQueue" + row + "/Touch");
        WaitFor(() => TurnOver, each);
    }

    /// <summary>Plays the highest card each turn until the game ends, then reads the results for 3 seconds.</summary>
    protected static void PlayToResults()
    {
        while (Game.m_state != State.GameEnd) PlayTurn(Hand.Last());
        WaitFor(() => Engine.loadedLevel == (int)SceneManager.Scene.End);
        Run("wait 3");
    }
}
