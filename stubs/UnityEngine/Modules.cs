// Stand-in for the Unity engine, written from this game's calls: saved settings, input, camera,
// 2D physics queries, rendering bounds, sound, time and the console, as Unity's behave for the
// members the scripts use. There is no art and no audio: sounds print their clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        internal static bool held, wasHeld, down;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>True in the frame a press begins.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public static class Screen
    {
        public const int width = 1280, height = 720;
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    /// <summary>Orthographic: the screen's centre is at the camera's position.</summary>
    public class Camera : Component
    {
        public const float PixelsPerUnit = 64f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 screen) => new Vector3(transform.position.x + (screen.x - Screen.width / 2f) / PixelsPerUnit,
            transform.position.y + (screen.y - Screen.height / 2f) / PixelsPerUnit, 0);

        public Vector3 WorldToScreenPoint(Vector3 world) => new Vector3((world.x - transform.position.x) * PixelsPerUnit + Screen.width / 2f,
            (world.y - transform.position.y) * PixelsPerUnit + Screen.height / 2f, 0);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the active collider that contains the origin, if any.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Engine.objects.Where(o => o.live).SelectMany(o => o.components.OfType<Collider2D>()).FirstOrDefault(c => c.Contains(origin))
        };
    }

    /// <summary>A box of size around its transform, scaled by localScale.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        private Vector2 half => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y)) / 2;

        internal bool Contains(Vector2 point) =>
            Math.Abs(point.x - transform.position.x) <= half.x && Math.Abs(point.y - transform.position.y) <= half.y;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) < half.x + other.half.x
            && Math.Abs(transform.position.y - other.transform.position.y) < half.y + other.half.y;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position => transform.position;
    }

    public class Renderer : Component
    {
        /// <summary>A unit sprite in world space, as Unity gives it: around the object, scaled by it.</summary>
        public Bounds bounds => new Bounds(transform.position, new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), 0));
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
