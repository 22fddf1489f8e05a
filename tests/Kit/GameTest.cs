using System;
using System.IO;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Base of every test: starts from a reset engine and the sample player on the server stand-in.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.LogToConsole = false;
        EngineHost.Reset();
        GameSparksServer.LoadFile(Path.Combine(AppContext.BaseDirectory, "Data", "player.json"));
    }

    /// <summary>The player's document on the server, to read or change a section.</summary>
    protected static GSData Doc(string section)
    {
        return GameSparksServer.Document.GetGSData(section);
    }

    /// <summary>Runs frames until the server's answers (sent on a later frame) have arrived.</summary>
    protected static void Answer(int frames = 2)
    {
        EngineHost.RunFrames(frames);
    }

    /// <summary>Clicks a button as NGUI does.</summary>
    protected static void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick");
    }
}
