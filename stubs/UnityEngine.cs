// A stand-in for the Unity engine, written for this project: not the engine. It holds only the
// members that src/ calls, plus what example/ needs to lay out a scene and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeFieldAttribute : Attribute { }
    public enum KeyCode { RightArrow, LeftArrow }
    public enum ForceMode2D { Force, Impulse }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y;
        public Vector3(float x, float y) { this.x = x; this.y = y; }
        public static Vector3 right => new(1, 0);
        public static Vector3 left => new(-1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new();
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, where Unity measures each frame; time is therefore the frame count
        /// times 0.02.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random generator = new();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Input
    {
        public static bool anyKey => Engine.held.Count > 0;
        /// <summary>
        /// Looks the key up by its lowercased name without "Arrow", so RightArrow is held as
        /// "right".
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key.ToString().Replace("Arrow", "").ToLower());
        public static bool GetKeyDown(string name) => Engine.pressed.Contains(name);
        /// <summary>
        /// Only "Jump" is known and only space presses it, where Unity reads the buttons set in its
        /// input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown("space");
        /// <summary>
        /// Jumps straight to -1, 0 or 1 with no smoothing, unlike Unity's keyboard axis; any other
        /// axis gives 0.
        /// </summary>
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0 :
            (Engine.held.Contains("right") || Engine.held.Contains("d") ? 1 : 0) - (Engine.held.Contains("left") || Engine.held.Contains("a") ? 1 : 0);
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copy.name += "(Clone)";
            copy.parts = original.parts.Select(c => c.Copy(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            Engine.objects.Add(copy);
            return copy;
        }

        public static void Destroy(GameObject gameObject) => Engine.doomed.Add(gameObject);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> parts = new();

        /// <summary>inScene false makes a prefab: held outside the scene, it never updates or collides.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            parts.Add(c);
            return c;
        }
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Gives null when no object has the tag, where Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        float yaw;

        // Only the turn about y, the one src/ makes, is kept: at 180 the object's right is world left.
        public void Rotate(float x, float y, float z) => yaw = (yaw + y) % 360;
        public void Translate(Vector3 v)
        {
            position.x += v.x * (float)Math.Cos(yaw * Math.PI / 180);
            position.y += v.y;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        // Unity's messages are private methods, called by name.
        internal void Send(string message, object arg = null) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, arg == null ? null : new[] { arg });
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> flags = new();
        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out var value) && value;
        internal override Component Copy(GameObject owner)
        {
            var c = (Animator)base.Copy(owner);
            c.flags = new(flags);
            return c;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying, mute;
        /// <summary>
        /// Nothing here ever sets isPlaying back to false, unlike Unity, where it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new(1, 1), offset;
        public bool isTrigger;
        internal float X => transform.position.x + offset.x;
        internal float Y => transform.position.y + offset.y;
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = mode == ForceMode2D.Impulse ? 1 : Time.deltaTime;
            velocity.x += force.x * k;
            velocity.y += force.y * k;
        }
    }

    /// <summary>The player loop that Unity runs: the host lays out scenes by name and calls Frame.</summary>
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new();
        public static List<GameObject> objects = new();
        public static string scene, next;
        public static int frame;
        internal static HashSet<string> held = new(), pressed = new();
        internal static HashSet<GameObject> doomed = new();
        static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new(), overlapping = new();

        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            overlapping.Clear();
            scene = name;
            scenes[name]();
        }

        public static void Frame(ICollection<string> keys)
        {
            frame++;
            pressed = new(keys.Except(held));
            held = new(keys);
            var live = objects.SelectMany(g => g.parts.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in live) b.Send("Update");
            foreach (var r in routines.Where(r => r.due <= Time.time + 1e-4f).ToList())
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
            Physics();
            foreach (var g in doomed)
            {
                objects.Remove(g);
                routines.RemoveAll(r => r.owner.gameObject == g);
            }
            doomed.Clear();
            if (next != null) Load(next);
            next = null;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // How deep two boxes overlap along x and y; at or just below 0 they touch.
        static (float x, float y) Overlap(Collider2D a, Collider2D b) =>
            ((a.size.x + b.size.x) / 2 - Math.Abs(a.X - b.X), (a.size.y + b.size.y) / 2 - Math.Abs(a.Y - b.Y));

        static void Physics()
        {
            var boxes = objects.SelectMany(g => g.parts.OfType<Collider2D>()).ToList();
            foreach (var body in boxes.Select(c => c.GetComponent<Rigidbody2D>()).Where(r => r != null).Distinct())
            {
                // Gravity is a fixed 9.81 downward for every body, with no gravity scale or mass
                // as in Unity.
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position.x += body.velocity.x * Time.deltaTime;
                body.transform.position.y += body.velocity.y * Time.deltaTime;
                foreach (var a in boxes.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (var b in boxes.Where(c => c.gameObject != body.gameObject && !c.isTrigger))
                    {
                        var o = Overlap(a, b);
                        if (o.x <= 0 || o.y <= 0) continue;
                        // Pushed out along the shallower axis, and stopped along it.
                        if (o.x < o.y)
                        {
                            body.transform.position.x += a.X < b.X ? -o.x : o.x;
                            body.velocity.x = 0;
                        }
                        else
                        {
                            body.transform.position.y += a.Y < b.Y ? -o.y : o.y;
                            body.velocity.y = 0;
                        }
                    }
            }
            HashSet<(Collider2D, Collider2D)> nowTouching = new(), nowOverlapping = new();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    var o = Overlap(a, b);
                    if (a.gameObject == b.gameObject || o.x < -1e-3f || o.y < -1e-3f
                        || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    (a.isTrigger || b.isTrigger ? nowOverlapping : nowTouching).Add((a, b));
                }
            // No OnCollisionEnter2D is ever sent, unlike Unity: touching pairs get
            // OnCollisionStay2D from their first frame on, and triggers get no OnTriggerStay2D.
            foreach (var p in nowTouching) Collide(p, "OnCollisionStay2D");
            foreach (var p in touching.Except(nowTouching)) Collide(p, "OnCollisionExit2D");
            foreach (var p in nowOverlapping.Except(overlapping)) Trigger(p, "OnTriggerEnter2D");
            foreach (var p in overlapping.Except(nowOverlapping)) Trigger(p, "OnTriggerExit2D");
            touching = nowTouching;
            overlapping = nowOverlapping;
        }

        static void Collide((Collider2D a, Collider2D b) p, string message)
        {
            Tell(p.a.gameObject, message, new Collision2D { gameObject = p.b.gameObject });
            Tell(p.b.gameObject, message, new Collision2D { gameObject = p.a.gameObject });
        }

        static void Trigger((Collider2D a, Collider2D b) p, string message)
        {
            Tell(p.a.gameObject, message, p.b);
            Tell(p.b.gameObject, message, p.a);
        }

        static void Tell(GameObject g, string message, object arg)
        {
            foreach (var b in g.parts.OfType<MonoBehaviour>().ToList()) b.Send(message, arg);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Component
    {
        public string text = "";
    }
}
