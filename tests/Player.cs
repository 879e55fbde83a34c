using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Fillwords.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh from the host's scenes with empty saved values and plays it as a player
/// does; a test fails if the game logged an exception.
/// </summary>
public abstract class Player : IDisposable
{
    readonly StringWriter output = new StringWriter();
    int printed;

    protected Player()
    {
        Console.SetOut(output);
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        UnityPurchasing.SetStoreAnswersPaid(false);
        Program.Setup();
        PlayerLoop.Start("Splash");
    }

    public void Dispose() => Assert.Null(output.ToString().Split('\n').FirstOrDefault(line => line.StartsWith("Exception")));

    protected static LoadSaveManager Saved => LoadSaveManager.GetInstance();

    protected void Act(string line) => Assert.True(PlayerLoop.Act(line), line);

    protected static string Look() => PlayerLoop.Look();

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        var text = output.ToString().Substring(printed);
        printed += text.Length;
        return text;
    }

    /// <summary>Opens a level as the map's level buttons do.</summary>
    protected static void Open(int level)
    {
        GameController.numberLevel = level;
        SceneController.Instance.LoadGameScene();
        PlayerLoop.Wait(2);
    }

    /// <summary>Opens a board written for the test.</summary>
    protected void OpenBoard(string json)
    {
        var levels = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"));
        File.WriteAllText(Path.Combine(levels.FullName, "level_99.json"), json);
        Saved.isRateUs = 1;
        Open(99);
    }

    /// <summary>Whether the screen shows the text within the next 3 s.</summary>
    protected static bool Sees(string text)
    {
        for (int i = 0; i < 30; i++, PlayerLoop.Wait(0.1f))
            if (Look().Contains(text)) return true;
        return false;
    }

    static Block[,] Grid => (Block[,])typeof(GameController).GetField("arrayObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameController.instance);

    /// <summary>The block in a cell of the level (the grid has an empty column on each side).</summary>
    protected static Block Cell(int x, int y) => Grid[x + 1, y];

    protected void Swipe(int x, int y, string direction) => Act($"swipe {Cell(x, y).name} {direction}");

    /// <summary>The grid's rows from the top, a letter a block ('.' for an empty cell).</summary>
    protected static string Board()
    {
        var grid = Grid;
        return string.Join("/", Enumerable.Range(0, grid.GetLength(1)).Reverse().Select(y =>
            new string(Enumerable.Range(0, grid.GetLength(0)).Select(x => grid[x, y].type == Block.EBlockType.Empty ? '.' : grid[x, y].type.ToString()[0]).ToArray())));
    }

    protected void PlaySolution()
    {
        foreach (var step in Parcer.Instance().modelJson.solutions) Swipe(step.x, step.y, step.direction);
    }
}
