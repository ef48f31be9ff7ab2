using System;
using System.Collections.Generic;
using System.IO;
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

    static void LevelWithCoin()
    {
        do
        {
            SceneManager.LoadScene("Level");
            Program.Play("- 2");
        } while (Find("Coin(Clone)") == null);
    }

    static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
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

    [Fact]
    public void WalkMovesAndTurnsThePlayer()
    {
        Level();
        var player = Find("Player");
        Program.Play("right 50");
        Assert.Equal(1, X(player), 2);
        Assert.True(Flag(player, "walk"));
        Program.Play("-");
        Assert.False(Flag(player, "walk"));
        Program.Play("left 50");
        Assert.Equal(0, X(player), 2);
        Program.Play("right 50");
        Program.Play("d 50");
        Assert.Equal(2, X(player), 2);
        Program.Play("a 50");
        Assert.Equal(1, X(player), 2);
    }

    [Fact]
    public void JumpRisesOnceAndLands()
    {
        Level();
        var player = Find("Player");
        Program.Play("space");
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Program.Play("- 10");
        Assert.True(Flag(player, "jump"));
        float rising = player.GetComponent<Rigidbody2D>().velocity.y;
        Program.Play("space");
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < rising);
        Program.Play("- 60");
        Assert.Equal(0.5f, player.transform.position.y, 2);
        Assert.False(Flag(player, "jump"));
    }

    [Fact]
    public void HidingStopsEnemiesAndTimedSpawns()
    {
        Level();
        Program.Play("left 100");
        Assert.True(Player_control.Is_Hidden);
        UntilWave(true);
        Program.Play("- 2");
        var enemy = Enemies[0];
        float x = X(enemy);
        Program.Play("- 150");
        Assert.Single(Enemies);
        Assert.Equal(x, X(enemy));
        Assert.True(Flag(enemy, "idle"));
        Program.Play("right 50");
        Assert.False(Player_control.Is_Hidden);
        Assert.False(Flag(enemy, "idle"));
        Assert.True(X(enemy) < x);
    }

    [Fact]
    public void WalkingIntoAnEnemyRestartsTheLevel()
    {
        var log = Log();
        LevelWithCoin();
        Program.Play("right 90");
        Assert.Equal(1, Player_control.score);
        UntilWave(true);
        while (!log.ToString().Contains("GAME OVER")) Program.Play("right");
        Assert.Equal(0, X(Find("Player")));
        Assert.Empty(Enemies);
        Assert.False(WaveController.enemy_wave);
        Assert.Contains("\"Score: 0\"", Program.Play("-"));
        Assert.InRange(Fill("PowerBar"), 0.99f, 1f);
    }

    [Fact]
    public void PowerDrainsStartsTheWaveAndRefillsToEndIt()
    {
        Level();
        Program.Play("- 50");
        Assert.Equal(0.75f, Fill("PowerBar"), 2);
        UntilWave(true);
        Assert.Equal(0, Fill("PowerBar"), 2);
        Program.Play("- 50");
        Assert.Equal(0.25f, Fill("PowerBar"), 2);
        UntilWave(false);
        Program.Play("- 50");
        Assert.Equal(0.75f, Fill("PowerBar"), 2);
    }

    [Fact]
    public void AWaveSpawnsAtOnceThenEverySpawnSpeed()
    {
        Level();
        UntilWave(true);
        Program.Play("-");
        Assert.Single(Enemies);
        Assert.Equal(7, X(Enemies[0]), 1);
        Program.Play("- 143");
        Assert.Single(Enemies);
        Program.Play("- 2");
        Assert.Equal(2, Enemies.Count);
    }

    [Fact]
    public void EnemiesChaseThePlayer()
    {
        Level();
        UntilWave(true);
        Program.Play("right 100");
        var enemy = Enemies[0];
        Assert.Equal(5, X(enemy), 1);
        Assert.False(Flag(enemy, "walk_right"));
        Program.Play("right 50");
        Program.Play("right+space");
        Program.Play("right 60");
        Assert.True(Flag(enemy, "walk_right"));
        Assert.True(X(enemy) < X(Find("Player")));
    }

    [Fact]
    public void LandingOnAnEnemyKillsIt()
    {
        var log = Log();
        Level();
        UntilWave(true);
        Program.Play("right 145");
        var enemy = Enemies[0];
        Program.Play("space");
        Program.Play("- 45");
        Assert.Contains("Hit", log.ToString());
        Assert.Equal("Untagged", enemy.tag);
        Assert.True(Flag(enemy, "dead"));
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
        Program.Play("- 15");
        Assert.DoesNotContain(enemy, Engine.objects);
        Assert.Equal(0, Player_control.score);
        Assert.DoesNotContain("GAME OVER", log.ToString());
    }

    [Fact]
    public void AWavesEndKillsEveryEnemyWithinTwoSeconds()
    {
        Level();
        UntilWave(true);
        UntilWave(false);
        Program.Play("-");
        var enemies = Enemies;
        Assert.Equal(2, enemies.Count);
        Assert.All(enemies, e => Assert.True(Flag(e, "dead")));
        Program.Play("- 45");
        Assert.Equal(2, Enemies.Count);
        Program.Play("- 60");
        Assert.Empty(Enemies);
    }

    [Fact]
    public void EachBreakRollsOneCoinThreeTimesInFive()
    {
        int coins = 0;
        for (int i = 0; i < 1000; i++)
        {
            SceneManager.LoadScene("Level");
            Program.Play("- 2");
            if (Find("Coin(Clone)") != null) coins++;
        }
        Assert.InRange(coins, 540, 660);
        UntilWave(true);
        UntilWave(false);
        Program.Play("- 100");
        Assert.False(Find("CoinSpawner").GetComponent<CoinSpawner>().please_spawn);
        Assert.True(Engine.objects.FindAll(g => g.name == "Coin(Clone)").Count <= 1);
    }

    [Fact]
    public void ACoinScoresOnceAndGoesAway()
    {
        LevelWithCoin();
        var coin = Find("Coin(Clone)");
        Assert.Contains("\"Score: 1\"", Program.Play("right 85"));
        Assert.True(coin.GetComponent<AudioSource>().isPlaying);
        Program.Play("- 15");
        Assert.Null(Find("Coin(Clone)"));
        Assert.Equal(1, Player_control.score);
        LevelWithCoin();
        UntilWave(true);
        Assert.NotNull(Find("Coin(Clone)"));
        Program.Play("- 16");
        Assert.Null(Find("Coin(Clone)"));
    }

    [Fact]
    public void DayMusicPlaysBetweenWavesAndNightMusicDuringThem()
    {
        Level();
        AudioSource day = Find("Music_Day").GetComponent<AudioSource>(), night = Find("Music_Night").GetComponent<AudioSource>();
        Assert.True(day.isPlaying && night.isPlaying);
        Assert.True(!day.mute && night.mute);
        UntilWave(true);
        Program.Play("-");
        Assert.True(day.mute && !night.mute);
    }

    [Fact]
    public void BarFillsByATenthACall()
    {
        Level();
        Assert.Equal(0.01f, Fill("Bar"), 3);
        Bar.PlusOne();
        Program.Play("-");
        Assert.Equal(0.11f, Fill("Bar"), 3);
        for (int i = 0; i < 9; i++) Bar.PlusOne();
        Program.Play("-");
        Assert.Equal(1, Fill("Bar"));
    }

    [Fact]
    public void PowerBarPlusOneAddsATenthUpToFull()
    {
        Level();
        Program.Play("- 50");
        PowerBar.PlusOne();
        Program.Play("-");
        Assert.Equal(0.84f, Fill("PowerBar"), 3);
        PowerBar.PlusOne();
        PowerBar.PlusOne();
        Program.Play("-");
        Assert.Equal(1, Fill("PowerBar"));
    }

    [Fact]
    public void BackgroundHidesForAWaveAndComesBack()
    {
        Level();
        Assert.DoesNotContain("hidden", Program.Play("-"));
        UntilWave(true);
        Assert.Contains("Background (0.00, 2.00) hidden", Program.Play("-"));
        UntilWave(false);
        Assert.DoesNotContain("hidden", Program.Play("-"));
    }
}
