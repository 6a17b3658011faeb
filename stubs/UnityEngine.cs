// Stand-in for the Unity engine, which is not on these machines: the types and members that src/
// uses, and PlayerLoop, a console player.
using System.Collections;
using System.Reflection;
using System.Text;
using LitJson;
using StbImageSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new(1, 1);
        public static Vector2 operator /(Vector2 v, float d) => new(v.x / d, v.y / d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, distance = MathF.Sqrt(dx * dx + dy * dy);
            return distance <= maxDistanceDelta ? target : new(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float width, height;
        /// <summary>
        /// The x and y arguments are dropped in this stub; Unity's Rect keeps them as its position.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.sizeDelta = original.transform.sizeDelta;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is UI.Button button)
                {
                    button.onClick = new();
                }
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
            {
                Instantiate(child.gameObject).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public RectTransform transform;
        internal List<Component> components = new();
        internal bool active = true;
        internal bool activeInHierarchy => active && PlayerLoop.objects.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            PlayerLoop.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new();
        public Vector3 localPosition;
        /// <summary>
        /// Here position is simply localPosition; in Unity it is the world position, which takes
        /// the parents into account.
        /// </summary>
        public Vector3 position { get => localPosition; set => localPosition = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new(value.x, value.y, localPosition.z); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Step(this, Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            PlayerLoop.Send(this, methodName);
        }
    }

    public class AudioSource : Component
    {
        public void Play() { Console.WriteLine("AudioSource.Play"); }
    }

    public class Texture2D
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite
    {
        internal Rect rect;
        /// <summary>
        /// Only the rect is kept and the texture and pivot are ignored, unlike Unity, where the
        /// sprite draws from that texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { rect = rect };
    }

    public class TextAsset
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WWWForm
    {
        internal Dictionary<string, string> fields = new();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
    }

    public class WWW
    {
        static readonly HttpClient client = new();
        byte[] bytes = { };
        public string text => Encoding.UTF8.GetString(bytes);

        public WWW(string url, WWWForm form = null)
        {
            // The request finishes inside the constructor here, and a failure just leaves the body
            // empty; Unity's WWW downloads in the background and reports failures through its
            // error property.
            try
            {
                var response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
            }
            catch (Exception)
            {
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            // Only the size is taken from the decoded image; Unity's Texture2D also receives the
            // pixels.
            var image = ImageResult.FromMemory(bytes);
            texture.width = image.Width;
            texture.height = image.Height;
        }
    }

    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Load() => File.Exists(path) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(path)) : new();

        public static string GetString(string key) => Load().GetValueOrDefault(key, "");

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllText(path, JsonMapper.ToJson(prefs));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size in this stub; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1340;
        public static int height => 1000;
    }

    public static class Time
    {
        /// <summary>
        /// Always one sixtieth of a second here, whereas Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public static class Input
    {
        public static bool GetMouseButton(int button) => PlayerLoop.mouse == button;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerLoop.quit = true;
        }
    }

    public static class PlayerLoop
    {
        internal static List<GameObject> objects = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine, int due)> routines = new();
        internal static int frame, mouse = -1;
        internal static bool quit;

        public static void Run(string scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            Play("");
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                Play(line);
            }
        }

        public static void Play(string line)
        {
            if (line == "show")
            {
                objects.Where(o => o.transform.parent == null && o.active).ToList().ForEach(o => Show(o.transform, ""));
            }
            else if (line.StartsWith("mouse "))
            {
                mouse = int.Parse(line.Substring(6));
            }
            else if (line != "")
            {
                mouse = 0;
                var button = objects.FirstOrDefault(o => o.name == line && o.activeInHierarchy)?.GetComponent<UI.Button>();
                if (button?.enabled == true)
                {
                    Call(button.onClick.Invoke);
                }
            }
            for (int i = 0; i < 60; i++)
            {
                Frame();
            }
            mouse = -1;
        }

        static void Frame()
        {
            frame++;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                {
                    Step(behaviour, routine);
                }
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (var routine in routines.Where(r => r.due <= frame).ToList())
            {
                routines.Remove(routine);
                Step(routine.owner, routine.routine);
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.activeInHierarchy && Call(() => routine.MoveNext()) is true)
            {
                var wait = routine.Current as WaitForSeconds;
                // WaitForSeconds is counted in frames at 60 per second, so 3 s resumes 180 frames
                // later, where Unity waits that much real time.
                routines.Add((owner, routine, frame + (wait == null ? 1 : (int)MathF.Round(wait.seconds * 60))));
            }
        }

        internal static object Send(MonoBehaviour behaviour, string method)
        {
            var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Call(() => found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        static object Call(Func<object> script)
        {
            try
            {
                return script();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        static void Show(RectTransform transform, string indent)
        {
            var o = transform.gameObject;
            var text = o.GetComponent<UI.Text>();
            var sprite = o.GetComponent<UI.Image>()?.sprite;
            Console.WriteLine(indent + o.name + " " + transform.localPosition.x + "," + transform.localPosition.y + " " + transform.sizeDelta.x + "x" + transform.sizeDelta.y
                + (text == null ? "" : " \"" + text.text + "\"") + (sprite == null ? "" : " sprite " + sprite.rect.width + "x" + sprite.rect.height));
            foreach (RectTransform child in transform.children.Where(c => c.gameObject.active))
            {
                Show(child, indent + "  ");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool enabled = true;
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new();
            public void AddListener(Action call) { listeners.Add(call); }
            internal object Invoke() { listeners.ForEach(call => call()); return null; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new();

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("SceneManager.LoadScene " + sceneName);
            // The scene is replaced at once here; Unity's LoadScene swaps the scene in the next
            // frame.
            PlayerLoop.objects.Clear();
            PlayerLoop.routines.Clear();
            scenes.GetValueOrDefault(sceneName)?.Invoke();
        }
    }
}
