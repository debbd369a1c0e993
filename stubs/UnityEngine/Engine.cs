// Stand-in for the Unity engine's services and plain parts (UnityEngine): time, input, the phone the
// game is built for, Resources, scene loading, and the components the scripts touch. There is no
// physics world, renderer or sound device: parts keep the values the scripts set and the host reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double clock, realClock;
        public static float time { get { return (float)clock; } }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)realClock; } }

        /// <summary>Scales time, deltaTime, Invoke and WaitForSeconds.</summary>
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Application
    {
        /// <summary>The stand-in plays the Android phone that the game is built for.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get; internal set; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cannon-persistent")).FullName;
        public static int targetFrameRate { get; set; } = 30;

        public static void Quit()
        {
            Host.Quit();
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>A portrait phone.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A prefab or asset the host added under the path; missing art is a blank placeholder named
        /// after the path's last part; a missing GameObject is null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            if (Host.assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (systemTypeInstance == typeof(GameObject))
            {
                return null;
            }
            if (!Host.assets.TryGetValue(key, out asset))
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path.Split('/').Last();
                Host.assets[key] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>There is no physics world, so a ray hits nothing.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        /// <summary>The active colliders whose object lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Host.Active().SelectMany(go => go.components.OfType<Collider>())
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }

        /// <summary>Pushes away from the point, weaker with distance, nothing past the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
            {
                velocity = velocity + away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius) / mass);
            }
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    /// <summary>What OnCollisionEnter receives: the other object. The host makes it.</summary>
    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 dir = new Vector3(pos.x / Screen.width - 0.5f, pos.y / Screen.height - 0.5f, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Texture : Object
    {
        public int width = 64, height = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Sprite : Object
    {
        /// <summary>A sprite named after its texture; nothing is cut or drawn.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class Renderer : Component
    {
        Material current;

        /// <summary>A blank material when none is set.</summary>
        public Material material
        {
            get { return current ?? (current = new Material { name = "Default-Material" }); }
            set { current = value; }
        }
    }

    public class Animator : Behaviour
    {
        internal List<string> triggers = new List<string>();

        internal override void OnCloned()
        {
            triggers = new List<string>();
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound device: each sound started is written to Host.Sounds.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Host.Sounds.Add((clip?.name, volume, loop));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Host.Sounds.Add((clip?.name, volume * volumeScale, false));
        }
    }

    /// <summary>No network: the file at the url is done at once, as a blank texture named after it.</summary>
    public class WWW : IDisposable
    {
        readonly string url;

        public WWW(string url)
        {
            this.url = url;
        }

        public bool isDone { get { return true; } }
        public Texture2D texture { get { return new Texture2D(64, 64) { name = Path.GetFileNameWithoutExtension(url) }; } }

        /// <summary>Nothing is downloaded here, so there is nothing to free.</summary>
        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, replaces every object not kept with the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.LoadScene(sceneBuildIndex);
        }
    }
}
