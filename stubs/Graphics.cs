// Stand-in for the Unity engine's rendering side as far as the game's logic rests on it: textures
// with readable pixels (origin bottom left), sprites, sprite renderers and their world bounds,
// text meshes, orthographic cameras, 2D box colliders with a point query, animators whose clips
// send the events a scene hands in, and Resources loaded from the Resources folder. Nothing is
// drawn: the host shows the state as text.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// The format and mip chain arguments are ignored, so every texture holds plain Color
        /// pixels with no mipmaps. Unity allocates the given format and mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var result = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, result, row * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Texture rectangle is out of bounds");
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
        }

        /// <summary>
        /// This does nothing, because pixels live only in the array that GetPixel reads. Unity's
        /// Apply uploads changes to the GPU.
        /// </summary>
        public void Apply() { }

        internal static Texture2D FromPng(string file)
        {
            using var stream = File.OpenRead(file);
            var image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            var tex = new Texture2D(image.Width, image.Height) { name = Path.GetFileNameWithoutExtension(file) };
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    tex.pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return tex;
        }
    }

    public class Sprite : Object
    {
        internal Rect rect;
        internal Vector2 pivot;
        Texture2D _texture;
        float _ppu;

        public Texture2D texture => _texture;
        public float pixelsPerUnit => _ppu;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { _texture = texture, rect = rect, pivot = pivot, _ppu = pixelsPerUnit };
    }

    public class TextAsset : Object
    {
        internal string content;
        public string text => content;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var scale = transform.lossyScale;
                // Size comes from the sprite rect, pixels per unit and absolute lossy scale,
                // ignoring rotation. For example, a 200 by 100 pixel sprite at 100 ppu and scale
                // (2, 1) gives 4 by 1 units. Unity's bounds enclose the sprite as rotated.
                var size = new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Math.Abs(scale.x), sprite.rect.height / sprite.pixelsPerUnit * Math.Abs(scale.y), 0);
                var offset = new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0);
                return new Bounds(transform.position + offset, size);
            }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (var cam in all)
                    if (!cam.destroyed && cam.go != null && cam.isActiveAndEnabled && cam.tag == "MainCamera") return cam;
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The camera is always treated as orthographic and unrotated, mapping the screen linearly
        /// onto a box of half height orthographicSize. On 1080 by 1920 with size 5, screen point
        /// (1080, 1920) maps to the camera position plus (2.8125, 5). Unity's conversion uses the
        /// camera's projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                               p.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                               p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(((position.x - p.x) / HalfWidth + 1f) * 0.5f * Screen.width,
                               ((position.y - p.y) / orthographicSize + 1f) * 0.5f * Screen.height,
                               position.z - p.z);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public struct RaycastHit2D
    {
        internal Collider2D hit;
        public Collider2D collider => hit;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction this is a point query: the last active box that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never used, so any cast is a point query. Only enabled
            // BoxCollider2D components are tested, as unrotated boxes centred on their transform.
            // Unity casts a ray along the direction against every collider shape and returns the
            // first hit.
            Collider2D found = null;
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is BoxCollider2D box && box.enabled && !box.destroyed)
                    {
                        var s = box.transform.lossyScale;
                        var b = new Bounds(box.transform.position, new Vector3(box.size.x * Math.Abs(s.x), box.size.y * Math.Abs(s.y), 0));
                        if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y) found = box;
                    }
            }
            return new RaycastHit2D { hit = found };
        }
    }

    /// <summary>
    /// Stores the parameters that scripts set. Clips are assets, so a scene hands an animator the
    /// events of its clips: a clip plays when the trigger of its name is set (or, for the default
    /// clip, when the animator first runs) and sends each event to the object's scripts at its time.
    /// A disabled animator is not initialised, so a trigger set on it is dropped.
    /// </summary>
    public class Animator : Behaviour
    {
        internal struct ClipEvent { public float time; public string method; public object arg; }

        internal static readonly List<Animator> all = new List<Animator>();
        internal readonly Dictionary<string, List<ClipEvent>> clips = new Dictionary<string, List<ClipEvent>>();
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly List<string> triggers = new List<string>();
        internal string defaultClip;
        string pendingClip, playing;
        float clipTime;
        int nextEvent;
        bool ranDefault;

        public Animator() { all.Add(this); }

        internal void AddClip(string name, params (float time, string method, object arg)[] events)
        {
            var list = new List<ClipEvent>();
            foreach (var e in events) list.Add(new ClipEvent { time = e.time, method = e.method, arg = e.arg });
            list.Sort((a, b) => a.time.CompareTo(b.time));
            clips[name] = list;
        }

        public void SetTrigger(string name)
        {
            if (!enabled) return;
            triggers.Add(name);
            if (clips.ContainsKey(name)) pendingClip = name;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

        internal static void TickAll()
        {
            foreach (var a in all.ToArray())
            {
                if (a.destroyed || a.go == null || a.go.destroyed) { all.Remove(a); continue; }
                if (a.isActiveAndEnabled) a.Tick();
            }
        }

        void Tick()
        {
            if (pendingClip == null && !ranDefault && defaultClip != null) pendingClip = defaultClip;
            ranDefault = true;
            if (pendingClip != null)
            {
                playing = pendingClip;
                pendingClip = null;
                clipTime = 0f;
                nextEvent = 0;
            }
            if (playing == null) return;
            clipTime += Time.deltaTime;
            var events = clips[playing];
            var clip = playing;
            while (playing == clip && nextEvent < events.Count && events[nextEvent].time <= clipTime + 1e-4f)
            {
                var e = events[nextEvent++];
                Engine.SendMessage(go, e.method, e.arg);
            }
        }
    }

    /// <summary>Sound is a device: a source records what it plays.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        internal static readonly List<string> played = new List<string>();
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!mute) played.Add((clip?.name ?? "") + (loop ? " (loop)" : ""));
        }

        public void Stop() => isPlaying = false;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear()
        {
            cache.Clear();
            prefabBuilders.Clear();
        }

        static string Find(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                // Files are read from a Resources folder beside the running program, trying the
                // extensions in order. Unity loads them from assets packed into the build.
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).Name + ":" + path;
            if (cache.TryGetValue(key, out var hit)) return hit as T;
            Object result = null;
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Find(path, ".xml", ".json", ".txt");
                if (file != null) result = new TextAsset { content = File.ReadAllText(file), name = Path.GetFileNameWithoutExtension(file) };
            }
            else if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Sprite))
            {
                var file = Find(path, ".png");
                if (file != null)
                {
                    var tex = Texture2D.FromPng(file);
                    result = typeof(T) == typeof(Texture2D) ? tex
                        : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    result.name = tex.name;
                }
            }
            else if (typeof(T) == typeof(GameObject) && prefabBuilders.TryGetValue(path, out var build))
                result = Engine.Asset(build);
            if (result != null) cache[key] = result;
            return result as T;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
