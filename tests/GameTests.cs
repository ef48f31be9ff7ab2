using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

// One class, so that the tests, which share the scripts' statics, never run in parallel.
public class GameTests
{
    /// <summary>
    /// Debug.Log writes to Console here, so messages such as "Hit" and "GAME OVER" end up in this
    /// writer for the tests to search.
    /// </summary>
    StringWriter log = new StringWriter();

    public GameTests()
    {
        // What a fresh start of the program has.
        WaveController.enemy_wave = Player_control.Is_Hidden = false;
        // Set before Open so nothing the first scene writes reaches the real console.
        Console.SetOut(log);
        Open();
    }

    static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);
    /// <summary>
    /// Copies made by Instantiate carry "(Clone)" after the name; the prefab itself is not in
    /// Engine.objects.
    /// </summary>
    static List<GameObject> Enemies => Engine.objects.FindAll(g => g.name == "Enemy(Clone)");
    static GameObject Player => Find("Player");
    static float X(GameObject g) => g.transform.position.x;
    static bool Flag(GameObject g, string flag) => g.GetComponent<Animator>().GetBool(flag);
    static float Fill(string name) => Find(name).GetComponent<Image>().fillAmount;

    /// <summary>
    /// The key press on the Start scene loads Level at the end of that frame, since LoadScene only
    /// sets Engine.next; the empty frame that follows runs the Level scripts' Start and first
    /// Update.
    /// </summary>
    static void Level()
    {
        Play("x");
        Play("-");
    }

    /// <summary>
    /// A coin is not certain on every load, so this reloads the level, two frames per try, until
    /// one is found.
    /// </summary>
    static void LevelWithCoin()
    {
        do
        {
            SceneManager.LoadScene("Level");
            Play("- 2");
        } while (Find("Coin(Clone)") == null);
    }

    /// <summary>
    /// Steps one empty frame at a time and never returns if the flag does not change.
    /// </summary>
    static void UntilWave(bool on)
    {
        while (WaveController.enemy_wave != on) Play("-");
    }

    [Fact]
    public void StartWaitsForAKeyThenOpensTheLevel()
    {
        Assert.Contains("Start\n  StarGame", Play("-"));
        Play("x");
        Assert.Contains("Level", Play("-"));
        Assert.Equal("Score: 0", Player.GetComponent<Player_control>().countText.text);
        Assert.InRange(Fill("PowerBar"), 0.99f, 1);
    }

    [Fact]
    public void WalkMovesAndTurnsThePlayer()
    {
        Level();
        // At speed 1, 50 frames of 0.02 seconds move the player 1 to the right.
        Play("right 50");
        Assert.Equal(1, X(Player), 2);
        Assert.True(Flag(Player, "walk"));
        Play("-");
        Assert.False(Flag(Player, "walk"));
        Play("left 50");
        Assert.Equal(0, X(Player), 2);
        Play("d 50");
        Assert.Equal(1, X(Player), 2);
        Play("a 50");
        Assert.Equal(0, X(Player), 2);
    }

    [Fact]
    public void JumpRisesOnceAndLands()
    {
        Level();
        Play("space");
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Play("- 10");
        Assert.True(Flag(Player, "jump"));
        float rising = Player.GetComponent<Rigidbody2D>().velocity.y;
        Play("space");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < rising);
        Play("- 60");
        Assert.Equal(0.5f, Player.transform.position.y, 2);
        Assert.False(Flag(Player, "jump"));
    }

    [Fact]
    public void HidingStopsEnemiesAndTimedSpawns()
    {
        Level();
        // Two seconds left from x 0 bring the player to x -2, the center of the Hide trigger.
        Play("left 100");
        Assert.True(Player_control.Is_Hidden);
        UntilWave(true);
        Play("- 2");
        var enemy = Enemies[0];
        float x = X(enemy);
        // 150 frames are three seconds, well past the spawn timing that
        // AWaveSpawnsAtOnceThenEverySpawnSpeed shows, yet no second enemy appears and the first
        // has not moved.
        Play("- 150");
        Assert.Single(Enemies);
        Assert.Equal(x, X(enemy));
        Assert.True(Flag(enemy, "idle"));
        Play("right 50");
        Assert.False(Player_control.Is_Hidden);
        Assert.False(Flag(enemy, "idle"));
        Assert.True(X(enemy) < x);
    }

    [Fact]
    public void WalkingIntoAnEnemyRestartsTheLevel()
    {
        LevelWithCoin();
        Play("right 90");
        Assert.Equal(1, Player_control.score);
        UntilWave(true);
        while (!log.ToString().Contains("GAME OVER")) Play("right");
        // The asserts below find the reloaded level: the player back at x 0, no enemies and a
        // score of 0.
        Assert.Equal(0, X(Player));
        Assert.Empty(Enemies);
        Assert.False(WaveController.enemy_wave);
        Assert.Contains("\"Score: 0\"", Play("-"));
        Assert.InRange(Fill("PowerBar"), 0.99f, 1);
    }

    [Fact]
    public void PowerDrainsStartsTheWaveAndRefillsToEndIt()
    {
        Level();
        // 50 frames are one second of drain from a full bar.
        Play("- 50");
        Assert.Equal(0.75f, Fill("PowerBar"), 2);
        UntilWave(true);
        Assert.Equal(0, Fill("PowerBar"), 2);
        Play("- 50");
        Assert.Equal(0.25f, Fill("PowerBar"), 2);
        UntilWave(false);
        Play("- 50");
        Assert.Equal(0.75f, Fill("PowerBar"), 2);
    }

    [Fact]
    public void AWaveSpawnsAtOnceThenEverySpawnSpeed()
    {
        Level();
        UntilWave(true);
        Play("-");
        // The first enemy appears at the Spawner's x of 7.
        Assert.Equal(7, X(Assert.Single(Enemies)), 1);
        // After 145 frames in all, no second copy yet; two more frames bring it.
        Play("- 143");
        Assert.Single(Enemies);
        Play("- 2");
        Assert.Equal(2, Enemies.Count);
    }

    [Fact]
    public void EnemiesChaseThePlayer()
    {
        Level();
        UntilWave(true);
        Play("right 100");
        var enemy = Enemies[0];
        Assert.Equal(5, X(enemy), 1);
        Assert.False(Flag(enemy, "walk_right"));
        Play("right 50");
        Play("right+space");
        Play("right 60");
        Assert.True(Flag(enemy, "walk_right"));
        Assert.True(X(enemy) < X(Player));
    }

    [Fact]
    public void LandingOnAnEnemyKillsIt()
    {
        Level();
        UntilWave(true);
        // 145 frames put the player at about x 2.9, near the enemy walking toward it, so the jump
        // that follows comes down on it.
        Play("right 145");
        var enemy = Enemies[0];
        Play("space");
        Play("- 45");
        Assert.Contains("Hit", log.ToString());
        Assert.Equal("Untagged", enemy.tag);
        Assert.True(Flag(enemy, "dead"));
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
        Play("- 15");
        // The enemy lasts a while after dying, and within these 15 frames it is removed.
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
        Play("-");
        Assert.Equal(2, Enemies.Count);
        Assert.All(Enemies, e => Assert.True(Flag(e, "dead")));
        Play("- 45");
        Assert.Equal(2, Enemies.Count);
        // The spawner's timer would come due within these frames.
        Play("- 60");
        Assert.Empty(Enemies);
    }

    [Fact]
    public void EachBreakRollsOneCoinThreeTimesInFive()
    {
        int coins = 0;
        // A thousand fresh loads, each checked after two frames; 540 to 660 brackets the 600 that
        // three coins in five would give.
        for (int i = 0; i < 1000; i++)
        {
            SceneManager.LoadScene("Level");
            Play("- 2");
            if (Find("Coin(Clone)") != null) coins++;
        }
        Assert.InRange(coins, 540, 660);
        UntilWave(true);
        UntilWave(false);
        Play("- 100");
        // After a full wave and its end, the spawner is not left waiting to spawn, and at most one
        // coin is in the scene.
        Assert.False(Find("CoinSpawner").GetComponent<CoinSpawner>().please_spawn);
        Assert.True(Engine.objects.FindAll(g => g.name == "Coin(Clone)").Count <= 1);
    }

    [Fact]
    public void ACoinScoresOnceAndGoesAway()
    {
        LevelWithCoin();
        var coin = Find("Coin(Clone)");
        Assert.Contains("\"Score: 1\"", Play("right 85"));
        Assert.True(coin.GetComponent<AudioSource>().isPlaying);
        Play("- 15");
        Assert.Null(Find("Coin(Clone)"));
        Assert.Equal(1, Player_control.score);
        // The second run checks that a coin left lying when a wave starts is gone within 16
        // frames.
        LevelWithCoin();
        UntilWave(true);
        Assert.NotNull(Find("Coin(Clone)"));
        Play("- 16");
        Assert.Null(Find("Coin(Clone)"));
    }

    [Fact]
    public void DayMusicPlaysBetweenWavesAndNightMusicDuringThem()
    {
        Level();
        AudioSource day = Find("Music_Day").GetComponent<AudioSource>(), night = Find("Music_Night").GetComponent<AudioSource>();
        Assert.True(day.isPlaying && night.isPlaying && !day.mute && night.mute);
        UntilWave(true);
        Play("-");
        Assert.True(day.mute && !night.mute);
    }

    [Fact]
    public void BarFillsByATenthACall()
    {
        Level();
        // The bar starts at 0.01 and each PlusOne adds 0.1, shown after a frame.
        Assert.Equal(0.01f, Fill("Bar"), 3);
        Bar.PlusOne();
        Play("-");
        Assert.Equal(0.11f, Fill("Bar"), 3);
        for (int i = 0; i < 9; i++) Bar.PlusOne();
        Play("-");
        // Ten calls would pass 1, but fillAmount clamps to 1.
        Assert.Equal(1, Fill("Bar"));
    }

    [Fact]
    public void PowerBarPlusOneAddsATenthUpToFull()
    {
        Level();
        Play("- 50");
        PowerBar.PlusOne();
        Play("-");
        // 0.84 is the level drained after 51 frames plus one tenth; two more tenths reach the
        // clamp at 1.
        Assert.Equal(0.84f, Fill("PowerBar"), 3);
        PowerBar.PlusOne();
        PowerBar.PlusOne();
        Play("-");
        Assert.Equal(1, Fill("PowerBar"));
    }

    [Fact]
    public void BackgroundHidesForAWaveAndComesBack()
    {
        Level();
        Assert.DoesNotContain("hidden", Play("-"));
        UntilWave(true);
        // The background's SpriteRenderer is disabled during the wave, which the screen shows as
        // "hidden".
        Assert.Contains("Background (0.00, 2.00) hidden", Play("-"));
        UntilWave(false);
        Assert.DoesNotContain("hidden", Play("-"));
    }
}
