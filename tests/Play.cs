using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, in a fresh save folder, and plays typed commands.</summary>
static class Play
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Restart();
        return dir;
    }

    public static void Restart()
    {
        UnityEngine.Random.InitState(7);
        Game.Boot();
        NoErrors();
    }

    /// <summary>Runs commands; each must leave no exception behind.</summary>
    public static string Do(params string[] commands)
    {
        string reply = "";
        foreach (string command in commands) reply = Game.Execute(command);
        NoErrors();
        return reply;
    }

    public static void NoErrors()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions.Select(e => e.ToString())));
    }
}
