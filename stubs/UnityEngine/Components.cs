// Stand-in of the Unity engine (not Unity's code): components that hold values for scripts and
// host, and Resources. Only what src/ and example/ call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Maps a screen point one to one onto world units.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Plays no animation: it holds the controller, and a parameter set on it goes nowhere.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) { }
    }

    public static class Resources
    {
        /// <summary>The animator controller file of that name under Resources/ beside the
        /// program, or null when there is none.</summary>
        public static Object Load(string path)
            => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".controller"))
                ? new RuntimeAnimatorController { name = path } : null;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
