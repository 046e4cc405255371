using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the program through the host, on saved data of the test's own.</summary>
public class Session
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;
    public readonly string Started;

    /// <summary>seed writes saved data before the start; keepData starts again on the last test's file.</summary>
    public Session(Action seed = null, bool keepData = false)
    {
        if (!keepData) PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        seed?.Invoke();
        (GameData.currentMission, Menu.countSBig, BigAd2017.showInvalid) = (null, 0, false);
        host = new Host(output);
        Started = output.ToString();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) host.Run(c);
        return output.ToString();
    }

    public string Show(string name) => Do("show " + name);

    /// <summary>How many fish the sea holds.</summary>
    public static int Fish() => System.Linq.Enumerable.Count(Engine.Objects, g => g.GetComponent<FishAI>() != null);

    /// <summary>The fill that show gives for an image.</summary>
    public static float Fill(string shown) => float.Parse(shown.Split(" fill=")[1].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>From the title page to whale selection through a mission button.</summary>
    public string Choose(int mission) => Do("wait 1.5", "click Mission" + mission, "wait 1");

    /// <summary>Plays a mission with a whale from the menu, declining the size offer unless told.</summary>
    public string Play(int mission = 1, int whale = 1, bool decline = true)
    {
        string printed = Choose(mission);
        for (int n = 1; n < whale; n++) printed += Do("call OnNextPS", "wait 0.4");
        return printed + Do("call OnPlayAtPS", "wait 3.5") + (decline ? Do("call NotInterestedToIncreaseWhaleSize") : "");
    }

    public static void Unlock(int mission, int whale = 1)
    {
        GameData.SetMissionUnlockTo("true", mission);
        GameData.SetPlayerUnlockTo("true", whale);
    }
}
