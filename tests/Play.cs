using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the example starts it: the scene, a first frame, then the player's
/// commands. What the game prints is kept. A new run is a new process as far as the game's static
/// state goes.
/// </summary>
public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Play(bool keepPrefs = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        if (!keepPrefs) File.Delete("PlayerPrefs.txt");
        foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(Purchaser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // A new process starts with no AdBuddiz subscriber; the last run's ad manager is never destroyed.
        typeof(AdBuddizManager).GetField("didHideAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityPurchasing.testPays = false;
        Console.SetOut(output);
        EngineHost.Begin(platform);
        GameScene.Build();
        EngineHost.Frame();
    }

    public string Output
    {
        get { return output.ToString(); }
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string c in commands) Program.Execute(c);
        return Output.Substring(start);
    }

    public static T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    public static bool Active(string name)
    {
        try
        {
            return Program.Find(name) != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    public void Dispose()
    {
        EngineHost.End();
        Console.SetOut(console);
    }
}
