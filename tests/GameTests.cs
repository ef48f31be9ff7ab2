using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests, which share the scripts' statics, never run in parallel.
public class GameTests
{
    public GameTests()
    {
        // What a fresh start of the program has.
        WaveController.enemy_wave = false;
        Player_control.Is_Hidden = false;
        Program.Open();
    }

    static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);
    static List<GameObject> Enemies => Engine.objects.FindAll(g => g.name == "Enemy(Clone)");
    static float X(GameObject g) => g.transform.position.x;
    static bool Flag(GameObject g, string flag) => g.GetComponent<Animator>().GetBool(flag);
    static float Fill(string name) => Find(name).GetComponent<Image>().fillAmount;

    static void Level()
    {
        Program.Play("x");
        Program.Play("-");
    }

    static void UntilWave(bool on)
    {
        while (WaveController.enemy_wave != on) Program.Play("-");
    }

    [Fact]
    public void StartWaitsForAKeyThenOpensTheLevel()
    {
        Assert.Contains("Start\n  StarGame", Program.Play("-"));
        Program.Play("x");
        var screen = Program.Play("-");
        Assert.Contains("Level", screen);
        Assert.Contains("\"Score: 0\"", screen);
        Assert.InRange(Fill("PowerBar"), 0.99f, 1f);
    }
}
