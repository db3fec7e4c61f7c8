using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Helpers;
using Assets.Packs;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The tests share the engine's, the stores' and the helpers' static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from cleared stores and helpers, and gathers what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        ObscuredPrefs.DeleteAll();
        GoogleIAB.ResetForTest();
        Social.Active = null;
        PackManager.CurentPackId = 0;
        Screen.SetResolution(800, 600, false);
        VungleHelper.LastViewTime = DateTime.MinValue;
        ResetStatics(typeof(InAppHelper), "_isConnected", "_isError", "_purchases");
        ResetStatics(typeof(MascotHelper), "_prevMascot", "_mascotsTransform", "_mascots");
        ResetStatics(typeof(GameCenterHelper), "_prevShowAd", "_notShowdCount");
        ResetStatics(typeof(AdHelper), "_loaded");
        Console.SetOut(Log);
    }

    /// <summary>How often the line was logged.</summary>
    protected int Logged(string line)
    {
        return Regex.Matches(Log.ToString(), Regex.Escape(line)).Count;
    }

    /// <summary>Empties the named private static fields: collections are cleared, the rest set to default.</summary>
    protected static void ResetStatics(Type type, params string[] names)
    {
        foreach (var name in names)
        {
            var field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
            if (field.GetValue(null) is IDictionary dictionary)
                dictionary.Clear();
            else
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }
}
