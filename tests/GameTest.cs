using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test begins from cleared PlayerPrefs and a freshly loaded scene,
// built by the example's builders and driven by its commands.
public abstract class GameTest
{
    static GameTest()
    {
        // Keeps the player's own saved game out of the tests.
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests")).FullName;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        Scenes.Register();
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
    }

    protected static CharacterData Knight => Scenes.Characters[0];

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Run(params string[] commands) => Array.ForEach(commands, Commands.Run);

    protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    // What an enemy keeps in its private fields, which nothing on screen shows.
    protected static T EnemyField<T>(string enemy, string field) => (T)typeof(EnemyScript)
        .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<EnemyScript>(enemy));

    protected static float Life(string enemy) => EnemyField<float>(enemy, "_life");

    // Picks the squad and confirms it for the level that LevelsStats names (0 Tuturial, 1 Level1).
    protected static void StartLevel(int level, params string[] picks)
    {
        Scenes.Levels._currentLevel = level;
        Load("CharacterSelectionScene");
        Run(picks.Select(pick => "click " + pick).Append("click Confirm").Append("wait 0.02").ToArray());
    }

    protected static void EnterPortal() => Run("axis Vertical 1", "wait 2", "axis Vertical 0");
}
