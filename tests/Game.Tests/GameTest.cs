using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the game's tests: a fresh player and a temporary persistent data folder per test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "hillgame-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Player.Reset();
    }

    /// <summary>Loads SCENE alone, or Main (build index 0) when null, as the start command does.</summary>
    protected void Start(string scene = null)
    {
        Player.Start(scene, DataPath);
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    protected string Do(string command)
    {
        return Player.Command(command);
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(DataPath, true);
    }
}
