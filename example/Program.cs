// Plays the Unity engine's part on the stand-in in stubs/: lays out the Start and Level scenes
// that the editor would hold, reads key lines, runs frames and prints what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prints the first screen before any input, then turns each standard input line into frames
    /// and a screen until input ends.
    /// </summary>
    public static void Main()
    {
        Open();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Play(line));
    }

    /// <summary>
    /// Engine.Load clears the object list and calls the builder stored under the name, so every
    /// load of a scene builds fresh objects. The Start scene holds only a StarGame object at the
    /// origin.
    /// </summary>
    public static void Open()
    {
        Engine.scenes["Start"] = () => Obj("StarGame", 0, 0).AddComponent<StarGame>();
        Engine.scenes["Level"] = Level;
        Engine.Load("Start");
    }

    /// <summary>One input line, "KEYS [FRAMES]": holds the keys for the frames, then shows the screen.</summary>
    public static string Play(string line)
    {
        // Runs of spaces give no empty words, and a blank line returns an empty string without
        // running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // "-" holds no key and "right+space" holds two; a key in the first frame of a line counts
        // as newly pressed only if the last frame did not hold it.
        var keys = words[0] == "-" ? new string[0] : words[0].Split('+');
        // The count defaults to one frame, so "left 100" holds left for 100 frames; a count that
        // is not a number makes int.Parse throw.
        for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--) Engine.Frame(keys);
        return Screen();
    }

    public static string Screen()
    {
        // Objects are listed in Engine.objects order, so prefabs built with inScene false never
        // show.
        var screen = $"t={Time.time:0.00} {Engine.scene}\n";
        foreach (var g in Engine.objects)
        {
            screen += $"  {g.name} ({g.transform.position.x:0.00}, {g.transform.position.y:0.00})";
            // Each component adds its own text, and any type not matched below adds nothing; an
            // Animator shows only its flags that are true.
            foreach (var c in g.parts)
                screen += c switch
                {
                    Text t => $" \"{t.text}\"",
                    Image i => $" fill {i.fillAmount:0.00}",
                    Animator a => string.Concat(a.flags.Where(f => f.Value).Select(f => " " + f.Key)),
                    AudioSource a => (a.isPlaying ? " playing" : "") + (a.mute ? " muted" : ""),
                    SpriteRenderer r => r.enabled ? "" : " hidden",
                    _ => ""
                };
            screen += "\n";
        }
        return screen;
    }

    /// <summary>
    /// The floor is 1 tall with its center at y -0.5, so its top is y 0, and the 1-tall player box
    /// centered at y 0.5 stands on it.
    /// </summary>
    static void Level()
    {
        Box(Obj("Floor", 0, -0.5f, "Flore"), 16, 1, false);
        var background = Obj("Background", 0, 2);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<background_cange>();
        var player = Obj("Player", 0, 0.5f, "Player");
        var control = player.AddComponent<Player_control>();
        control.speed = 1;
        control.jump_power = 5;
        control.countText = Obj("Score", -6, 4).AddComponent<Text>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.5f, 1, false);
        Box(Obj("Hide", -2, 1, "Hide"), 1, 2, true);
        var waves = Obj("WaveController", 0, 0).AddComponent<WaveController>();
        waves.wavetime = waves.enemytime = 0.25f;
        Meter<PowerBar>("PowerBar");
        Meter<Bar>("Bar");

        // Built outside the scene, this enemy only serves as the original that Spawner copies in;
        // its second, smaller box is a trigger centered 0.4 above the copy's position.
        var enemy = new GameObject("Enemy", false) { tag = "Enemy" };
        enemy.AddComponent<Enemy_controller>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        Box(enemy, 0.5f, 0.5f, false);
        Box(enemy, 0.4f, 0.3f, true).offset = new Vector2(0, 0.4f);
        Obj("Spawner", 7, 0.25f).AddComponent<Spawner>().enemy = enemy;

        // Held outside the scene like the enemy; CoinSpawner receives it as the original for its
        // copies.
        var coin = new GameObject("Coin", false);
        coin.AddComponent<Coin>();
        coin.AddComponent<AudioSource>();
        Box(coin, 0.3f, 0.3f, true);
        Obj("CoinSpawner", 2, 0.5f).AddComponent<CoinSpawner>().coin = coin;

        var day = Obj("Music_Day", 0, 0);
        day.AddComponent<Music_Day>();
        day.AddComponent<AudioSource>();
        var night = Obj("Music_Night", 0, 0);
        night.AddComponent<Music_Night>();
        night.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Every object made here is in the scene at once.
    /// </summary>
    static GameObject Obj(string name, float x, float y, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Returns the collider so a caller can also set its offset.
    /// </summary>
    static Collider2D Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // The bar's Image goes into its private content field, as Unity's scene loader would set it.
    static void Meter<T>(string name) where T : MonoBehaviour, new()
    {
        // Both meters sit at (0, 4); if T has no private instance field named content, GetField
        // gives null and SetValue throws.
        var g = Obj(name, 0, 4);
        typeof(T).GetField("content", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(g.AddComponent<T>(), g.AddComponent<Image>());
    }
}
