/*
 * Shared helpers for the test classes: Load clears global state and loads a scene, Key and Move
 * feed Input, and State reports which movement behaviour is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes afresh and drives them as a player would.
/// </summary>
static class Play
{
    public static PlayerMoveController Load(string scene = "Level1")
    {
        // PlayerPrefs, held input and timeScale persist between tests, so they are reset before
        // every load.
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Input.ReleaseAll();
        Time.timeScale = 1;
        LevelManager.currentLevel = Scenes.Levels[0];
        SceneManager.LoadScene(scene);
        // One step lets the loaded scene run before Instance is read.
        Engine.Step();
        return PlayerMoveController.Instance;
    }

    /// <summary>Down one frame, up the next.</summary>
    public static void Key(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Input.Press(key);
            Engine.Run(0.04f);
        }
    }

    public static void Move(float horizontal, float vertical)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
    }

    public static EnemyController Guard(string name) => GameObject.Find(name).GetComponent<EnemyController>();

    /// <summary>
    /// Single throws unless exactly one movement state is enabled, so every State call also checks
    /// that no two are on at once.
    /// </summary>
    public static string State(Component c) =>
        c.GetComponents<MonoBehaviour>().Single(m => m.enabled && (m is PlayerMoveType || m is EnemyMoveType)).GetType().Name;

    public static string Selected => GagdetInventory.Instance.selectedItem.gName.text;

    public static void Near(float expected, float actual, float tolerance = 0.15f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
}
