using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the host anew with no saved preferences and keeps what it prints. A test fails when its
/// run printed an error.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter printed = new StringWriter();

    protected HostTest()
    {
        File.Delete("playerprefs.txt");
        Console.SetOut(printed);
        // Made anew from the cleared preferences when MainScene starts.
        DataManager.Instance = null;
        Host.start(1);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.True(Engine.errors == 0, printed.ToString());
    }

    protected static void run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.command(command);
        }
    }

    /// <summary>
    /// Loads the scene as the game does and lets its objects start.
    /// </summary>
    protected static void load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        run("wait 0.1");
    }

    protected static string scene => SceneManager.GetActiveScene().name;

    protected static T find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string text(string name) => find<Text>(name).text;
}
