// Stands in for the Unity engine, which these machines lack: only the engine API that the game's
// scripts call, with a tiny host part (Host) that runs frames and unloads the scene. Nothing is
// drawn: showing or hiding an object, a text and a sound are each one console line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
    public static implicit operator bool(Object o) { return !Gone(o); }
    public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || Gone(a) && Gone(b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
        T copy = Instantiate(original);
        Transform t = copy is GameObject g ? g.transform : (copy as Component).transform;
        t.position = position;
        t.rotation = rotation;
        return copy;
    }

    /// <summary>
    /// The root copy keeps the source's name here, unlike Unity, which appends "(Clone)" to it.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = source.Copy(map);
        foreach (Component c in map.Values.OfType<Component>()) {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) {
                        f.SetValue(c, mapped);
                    }
                }
            }
        }
        copy.SetActive(source.activeSelf);
        return (T)map[original];
    }

    /// <summary>
    /// Destroys at once and sends no OnDestroy, unlike Unity, which delays actual destruction until
    /// after the current Update loop and calls OnDestroy.
    /// </summary>
    public static void Destroy(Object obj) {
        if (!obj) {
            return;
        }
        if (obj is GameObject g) {
            g.SetActive(false);
            g.transform.SetParent(null);
            g.MarkDestroyed();
        } else if (obj is Component c) {
            if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) {
                b.Activate(false);
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
    }
}

public class GameObject : Object {
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    bool active = true;
    public string tag = "Untagged";

    public GameObject(string name, params Type[] components) {
        this.name = name;
        all.Add(this);
        AddComponent(typeof(Transform));
        foreach (Type t in components) {
            AddComponent(t);
        }
    }

    public Transform transform { get { return (Transform)components[0]; } }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type) {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        c.name = name;
        components.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy) {
            b.Activate(true);
        }
        return c;
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public void SetActive(bool value) {
        if (active == value) {
            return;
        }
        bool was = activeInHierarchy;
        active = value;
        if (transform.parent != null && transform.parent.gameObject.activeInHierarchy) {
            Console.WriteLine((value ? "show " : "hide ") + name);
        }
        if (was != activeInHierarchy) {
            Activate(value);
        }
    }

    internal void Activate(bool on) {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
            b.Activate(on);
        }
        foreach (Transform child in transform.children.ToArray()) {
            if (child.gameObject.active) {
                child.gameObject.Activate(on);
            }
        }
    }

    internal GameObject Copy(Dictionary<Object, Object> map) {
        GameObject copy = new GameObject(name) { tag = tag, active = false };
        map[this] = copy;
        map[transform] = copy.transform;
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localRotation = transform.localRotation;
        copy.transform.localScale = transform.localScale;
        foreach (Component c in components.Skip(1)) {
            Component clone = c.Clone(copy);
            copy.components.Add(clone);
            map[c] = clone;
        }
        foreach (Transform child in transform.children) {
            GameObject childCopy = child.gameObject.Copy(map);
            childCopy.transform.SetParent(copy.transform, false);
            childCopy.active = child.gameObject.active;
        }
        return copy;
    }

    internal void MarkDestroyed() {
        destroyed = true;
        all.Remove(this);
        foreach (Component c in components) {
            c.destroyed = true;
        }
        foreach (Transform child in transform.children) {
            child.gameObject.MarkDestroyed();
        }
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

    public T GetComponentInParent<T>() {
        for (Transform t = transform; t != null; t = t.parent) {
            T found = t.gameObject.GetComponent<T>();
            if (found != null) {
                return found;
            }
        }
        return default(T);
    }

    public T[] GetComponentsInChildren<T>() {
        List<T> found = new List<T>();
        Collect(gameObject, found);
        return found.ToArray();
    }

    static void Collect<T>(GameObject g, List<T> found) {
        if (g.activeInHierarchy) {
            found.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform.children) {
                Collect(child.gameObject, found);
            }
        }
    }

    internal virtual Component Clone(GameObject owner) {
        Component c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }

    internal void Send(string message) {
        MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

public class Behaviour : Component {
    bool isEnabled = true;

    public bool enabled {
        get { return isEnabled; }
        set {
            if (isEnabled != value) {
                isEnabled = value;
                if (gameObject.activeInHierarchy) {
                    Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }
}

public class MonoBehaviour : Behaviour {
    internal bool awoken, started;
    internal List<Coroutine> coroutines = new List<Coroutine>();

    internal override Component Clone(GameObject owner) {
        MonoBehaviour b = (MonoBehaviour)base.Clone(owner);
        b.awoken = b.started = false;
        b.coroutines = new List<Coroutine>();
        return b;
    }

    internal void Activate(bool on) {
        if (on) {
            if (!awoken) {
                awoken = true;
                Send("Awake");
            }
            if (enabled) {
                Send("OnEnable");
            }
        } else if (awoken) {
            if (enabled) {
                Send("OnDisable");
            }
            foreach (Coroutine c in coroutines) {
                c.done = true;
            }
            coroutines.Clear();
        }
    }

    public Coroutine StartCoroutine(IEnumerator routine) {
        Coroutine c = new Coroutine { routine = routine };
        coroutines.Add(c);
        Step(c);
        return c;
    }

    public void StopCoroutine(Coroutine routine) {
        routine.done = true;
        coroutines.Remove(routine);
    }

    internal void Step(Coroutine c) {
        if (c.done || Time.time < c.resumeAt || c.frame == Time.frameCount) {
            return;
        }
        c.frame = Time.frameCount;
        if (!c.routine.MoveNext()) {
            StopCoroutine(c);
        } else if (c.routine.Current is WaitForSeconds wait) {
            c.resumeAt = Time.time + wait.seconds;
        }
    }
}

public class Coroutine {
    internal IEnumerator routine;
    internal float resumeAt;
    internal int frame = -1;
    internal bool done;
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component {
    Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get { return parentTransform; } set { SetParent(value); } }
    public Transform GetChild(int index) { return children[index]; }

    public void SetParent(Transform parent, bool worldPositionStays = true) {
        Vector3 pos = position;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        parentTransform?.children.Remove(this);
        parentTransform = parent;
        parent?.children.Add(this);
        if (worldPositionStays) {
            position = pos;
            rotation = rot;
        }
        if (was != gameObject.activeInHierarchy) {
            gameObject.Activate(!was);
        }
    }

    public Vector3 position {
        get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
        set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }

    public Quaternion rotation {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }

    public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }
}

public static class Time {
    public static float timeScale = 1, deltaTime, smoothDeltaTime, time;
    public static int frameCount;
}

public static class Random {
    static System.Random random = new System.Random();
    public static int Range(int min, int max) { return random.Next(min, max); }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
}

public static class PlayerPrefs {
    static string file = "PlayerPrefs.txt";
    static Dictionary<string, int> values;

    // Host only: where Save writes, so that tests keep their own file.
    public static string path { get { return file; } set { file = value; values = null; } }

    static Dictionary<string, int> Values {
        get {
            if (values == null) {
                values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1])) : new Dictionary<string, int>();
            }
            return values;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }
    public static void SetInt(string key, int value) { Values[key] = value; }
    public static void Save() { File.WriteAllLines(file, Values.Select(kv => kv.Key + "=" + kv.Value)); }
}

public class Material : Object {
}

public static class RenderSettings {
    public static Material skybox;
    public static Color ambientLight;
}

public class Camera : Behaviour {
    public float fieldOfView = 60;

    public static Camera main { get { return GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
}

public class Rigidbody : Component {
    public bool freezeRotation;
}

public class AnimationState {
    public float speed = 1;
}

public class Animation : Behaviour {
    Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
    public bool isPlaying;

    /// <summary>
    /// Plays nothing: Play returns true and sets isPlaying for any name, and isPlaying never turns
    /// false, unlike Unity, which returns false when the clip can't be played and clears isPlaying
    /// when playback ends.
    /// </summary>
    public bool Play() { return isPlaying = true; }
    public bool Play(string animation) { return isPlaying = true; }

    /// <summary>
    /// An unknown name creates a new state here, unlike Unity, which gives null for a state the
    /// Animation doesn't have.
    /// </summary>
    public AnimationState this[string name] {
        get {
            if (!states.ContainsKey(name)) {
                states[name] = new AnimationState();
            }
            return states[name];
        }
    }
}

public class AudioSource : Behaviour {
    public void Play() { Console.WriteLine("sound " + name + " play"); }
    public void Pause() { Console.WriteLine("sound " + name + " pause"); }
    public void Stop() { Console.WriteLine("sound " + name + " stop"); }
}

public class Collider : Component {
}

public class BoxCollider : Collider {
    public Vector3 size = Vector3.one;
}

public struct RaycastHit {
    public Collider collider;
    public Vector3 point;
}

public static class Physics {
    /// <summary>
    /// Only BoxColliders are hit, as world-aligned boxes at their object's position with rotation
    /// and scale ignored, and a ray starting inside a box hits it at distance 0. Unity, unlike
    /// this, orients and scales box colliders, tests every collider type and skips colliders the
    /// ray starts inside.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
        hitInfo = new RaycastHit();
        float nearest = maxDistance;
        foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy).ToArray()) {
            BoxCollider box = g.GetComponent<BoxCollider>();
            if (box == null) {
                continue;
            }
            Vector3 centre = box.transform.position;
            float enter = 0, exit = float.MaxValue;
            for (int i = 0; i < 3; i++) {
                float a = (centre[i] - box.size[i] / 2 - origin[i]) / direction[i];
                float b = (centre[i] + box.size[i] / 2 - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (enter <= exit && enter <= nearest) {
                nearest = enter;
                hitInfo.collider = box;
                hitInfo.point = origin + direction * enter;
            }
        }
        return hitInfo.collider != null;
    }
}

public class TooltipAttribute : Attribute {
    public TooltipAttribute(string tooltip) { }
}

public class HideInInspector : Attribute {
}

public class SerializeField : Attribute {
}

// Host only: what the engine's player loop does, at 60 frames a second of real time.
public static class Host {
    public static void Run(float seconds) {
        for (int i = 0; i < Math.Round(seconds * 60); i++) {
            Time.frameCount++;
            Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.started)) {
                if (b && b.enabled && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in live) {
                if (b && b.enabled && b.gameObject.activeInHierarchy) {
                    b.Send("Update");
                }
            }
            foreach (MonoBehaviour b in live) {
                foreach (Coroutine c in b.coroutines.ToArray()) {
                    b.Step(c);
                }
            }
        }
    }

    public static void Unload() {
        foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToArray()) {
            Object.Destroy(g);
        }
    }

    static MonoBehaviour[] Behaviours() {
        return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
    }
}
