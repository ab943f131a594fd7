// Stand-in for Unity's AudioClip, AudioSource, Animator, ParticleSystem, textures, materials, renderers (not the real engine): no sound or drawing, state and printed lines only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromWav(byte[] d)
        {
            var clip = new AudioClip();
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= d.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                if (id == "fmt " && pos + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, pos + 16);
                else if (id == "data")
                {
                    size = Math.Max(0, Math.Min(size, d.Length - pos - 8));
                    clip.length = byteRate > 0 ? (float)size / byteRate : 0;
                }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        internal static readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();
        float endAt, left;
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null || !isEnabled || !gameObject.activeInHierarchy) return;
            isPlaying = true;
            endAt = Time.time + clip.length;
            playing.Add(this);
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " play " + clip.name);
        }
        public void Stop()
        {
            if (!isPlaying && left <= 0) return;
            Halt();
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " stop");
        }
        public void Pause()
        {
            if (!isPlaying) return;
            left = endAt - Time.time;
            isPlaying = false;
            playing.Remove(this);
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " pause");
        }
        void Halt()
        {
            isPlaying = false;
            left = 0;
            playing.Remove(this);
        }
        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() => Halt();

        internal static void Tick()
        {
            foreach (AudioSource s in playing.ToArray())
                if (s.destroyed) playing.Remove(s);
                else if (!s.loop && Time.time >= s.endAt - 1e-3f) s.Halt();
        }
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string stateName { get; private set; } = ""; // host only
        public float speed { get; set; } = 1;

        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            Console.WriteLine("[anim] " + Engine.PathOf(gameObject) + " " + stateName);
        }
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public void Play()
        {
            isPlaying = true;
            time = 0;
            Console.WriteLine("[fx] " + Engine.PathOf(gameObject) + " play");
        }
        public void Stop() => isPlaying = false;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material material { get => mats.FirstOrDefault(); set => mats = new[] { value }; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] rgb;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            format = textureFormat;
            rgb = new byte[this.width * this.height * 3];
        }
        // The screen is blank (black): reading it clears the covered pixels.
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    if (x >= 0 && y >= 0) Array.Clear(rgb, (y * width + x) * 3, 3);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Compress(bool highQuality) { }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            var flipped = new byte[rgb.Length];
            for (int y = 0; y < height; y++) Array.Copy(rgb, y * width * 3, flipped, (height - 1 - y) * width * 3, width * 3);
            using var ms = new MemoryStream();
            new ImageWriter().WriteJpg(flipped, width, height, ColorComponents.RedGreenBlue, ms, quality);
            return ms.ToArray();
        }
    }
}
