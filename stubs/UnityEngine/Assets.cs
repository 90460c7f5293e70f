// Stand-in for the Unity engine, which is not rebuilt: blank placeholders for its assets, renderers, sound,
// scenes and post-processing, written from what the game's scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (var row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect, textureRect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, textureRect = rect };
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Texture2D mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();

        // A clone's renderer gets its own material.
        internal override Component Clone(GameObject owner)
        {
            var clone = (MeshRenderer)base.Clone(owner);
            clone.material = new Material { color = material.color, mainTexture = material.mainTexture };
            return clone;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => SetBool(name, true);
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? value : 0;
    }

    public class AnimationCurve
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.scene.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        // What the modules write to.
        public float rate, velocityY;
        public MinMaxCurve startSpeed, startSize;

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule { system = this };

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant, constant);
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constantMax; }
            public float rateOverTimeMultiplier { get => system.rate; set => system.rate = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSpeed { get => system.startSpeed; set => system.startSpeed = value; }
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem system;
            public float yMultiplier { get => system.velocityY; set => system.velocityY = value; }
        }
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device: each clip played is recorded by name.
    public class AudioSource : Behaviour
    {
        public static List<string> played = new List<string>();
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) => played.Add(clip.name);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => played.Add(clip.name);
    }

    public static class Shader
    {
        private static Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();

        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
        public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out var value) ? value : default;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Component
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class PostProcessProfile : Object
    {
        private List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var setting = new T();
            settings.Add(setting);
            return setting;
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();
    }

    public class PostProcessEffectSettings : Object
    {
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter temperature = new FloatParameter();
    }

    public class FloatParameter
    {
        public float value;

        public void Override(float x) => value = x;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The start registers a builder for each scene, in build order.
    public static class SceneManager
    {
        private static List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static Scene active;
        private static int? pending;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        // Inside a frame the load waits for the frame's end.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            if (!Host.inFrame)
            {
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                GameObject.scene.ToList().ForEach(g => g.Kill());
                DG.Tweening.DOTween.KillAll();
                Time.timeSinceLevelLoad = 0;
                active = new Scene { name = scenes[index].name };
                scenes[index].build();
            }
        }
    }
}
