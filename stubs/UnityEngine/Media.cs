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
        float endAt;
        bool paused;
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public bool isPlaying => playing.Contains(this);

        public void Play()
        {
            if (clip == null || !isEnabled || !gameObject.activeInHierarchy) return;
            endAt = Time.time + clip.length;
            playing.Add(this);
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " play " + clip.name);
        }
        public void Stop()
        {
            if (!isPlaying && !paused) return;
            Halt();
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " stop");
        }
        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            playing.Remove(this);
            Console.WriteLine("[audio] " + Engine.PathOf(gameObject) + " pause");
        }
        void Halt()
        {
            paused = false;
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
        public string stateName { get; private set; } = ""; // host only
        public float speed { get; set; } = 1;

        public void Play(string stateName)
        {
            if (stateName == this.stateName) return;
            this.stateName = stateName;
            Console.WriteLine("[anim] " + Engine.PathOf(gameObject) + " " + stateName);
        }
        /// <summary>
        /// transitionDuration is ignored here and the state switches at once through Play, while
        /// Unity's CrossFade blends into the new state over that duration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Always 0 in this stub, while Unity gives the system's playback position in seconds.
        /// </summary>
        public float time => 0;
        public void Play() => Console.WriteLine("[fx] " + Engine.PathOf(gameObject) + " play");
        /// <summary>
        /// Empty body, so nothing is printed or changed, while Unity's Stop makes the system stop
        /// emitting.
        /// </summary>
        public void Stop() { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is neither used nor kept here, while a Unity Material is built to draw with
        /// the given shader.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // The screen is blank (black), as is every texture here: ReadPixels has nothing to change.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
        }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Compress(bool highQuality) { }
        public byte[] EncodeToJPG()
        {
            using var ms = new MemoryStream();
            new ImageWriter().WriteJpg(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, ms, 75);
            return ms.ToArray();
        }
    }
}
