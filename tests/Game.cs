/*
 * Sets up one test run: the current culture, a data path under the temp folder given to
 * Application.persistentDataPath, console output captured in Output, and a started Commands
 * session in Play. Run passes text commands to Play in order. Dispose restores the console and
 * fails the test if Host.Exceptions is not empty. Parallel runs are turned off because the culture
 * and the console are shared by all tests.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the example in its own data folder, with what it prints kept.</summary>
public class Game : IDisposable
{
    public readonly Commands Play;
    public readonly string Folder;
    public readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game(string culture = "en-US", string folder = null)
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        // A null folder gets a new Guid-named path, so the run starts with no saved files. Passing
        // an earlier Folder reopens what that run saved.
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = Folder;
        Console.SetOut(Output);
        Play = Commands.Start();
    }

    public Game Run(params string[] commands)
    {
        foreach (string command in commands) Play.Run(command);
        return this;
    }

    public string Show() => Play.Show();
    public static T Find<T>(string name) => Commands.Find(name).GetComponent<T>();
    public string SettingsFile => Path.Combine(Folder, "MotDePassePELSATO.txt");

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Host.Exceptions);
    }
}
