using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a first run: no saved prefs, the scripts' statics at their start
/// values, English, and the example host's scenes.</summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();
    private string scene;

    protected GameTest()
    {
        SceneManager.builder = null;
        SceneManager.LoadScene(string.Empty);
        Engine.Frame();
        Console.SetOut(output);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("sounds", 1);
        Fax.mision_finished = string.Empty;
        Fax.story = null;
        Fax.victory = false;
        Connection.rounds = 4;
        Core.RestartGameValues();
        Core.timeSpent = 0;
        AndroidJavaClass.statics.Clear();
        Language.SetLanguage("English");
        SceneManager.builder = name =>
        {
            scene = name;
            Scenes.Build(name);
        };
    }

    protected string Log => output.ToString();

    /// <summary>The scene loaded last.</summary>
    protected string Scene => scene;

    /// <summary>Loads the scene and runs the frame in which its scripts start.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static void Press(string method)
    {
        Assert.True(Scenes.Press(method), method);
        Engine.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Active(string name) => Find(name) != null;
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
}
