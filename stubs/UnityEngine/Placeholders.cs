/*
 * Stand-in placeholders for Unity's art and sound: textures, materials, renderers, audio, particles,
 * the camera and colliders. They hold the values that the scripts set and read, and draw or play
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetTexture(string property, Texture value) { properties[property] = value; }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public Texture GetTexture(string property) { return Get<Texture>(property); }
        public float GetFloat(string property) { return Get<float>(property); }
        public Color GetColor(string property) { return Get<Color>(property); }

        private T Get<T>(string property)
        {
            object value;
            return properties.TryGetValue(property, out value) ? (T)value : default(T);
        }
    }

    public class Renderer : Component
    {
        /// <summary>The asset set in the view; `material` is this renderer's own copy of it, as in Unity.</summary>
        public Material sharedMaterial;
        private Material instance;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                if (instance == null) instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material { name = "Default-Material" };
                return instance;
            }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>The named placeholder assets (`&Name` in a view, Resources.Load), one per type and name.</summary>
    internal static class Placeholders
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static Object Get(Type type, string name)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            string key = type.FullName + "/" + name;
            Object asset;
            if (!cache.TryGetValue(key, out asset))
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                cache[key] = asset;
            }
            return asset;
        }
    }
}
