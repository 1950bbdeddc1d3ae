// Stand-in for the Unity engine (see README): scenes, keys and the frame loop the scripts rely on.
// Engine is the host's side: it registers the scenes, sets the held keys and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public static class Application {
    public static string loadedLevelName { get; internal set; }
    public static int loadedLevel { get; internal set; }

    /// <summary>The load happens at the end of the frame.</summary>
    public static void LoadLevel(string name) { Engine.pending = Engine.scenes.FindIndex(s => s.name == name); }

    public static void LoadLevel(int index) { Engine.pending = index; }
}

public enum KeyCode { A, D, UpArrow, DownArrow, LeftArrow, RightArrow, Return }

public static class Input {
    static readonly string[] names = { "a", "d", "up", "down", "left", "right", "return" };
    internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();

    /// <summary>
    /// A name that is not a key here gives false, while Unity throws an ArgumentException for an
    /// unknown key name.
    /// </summary>
    public static bool GetKey(string name) { return held.Contains(name); }

    public static bool GetKey(KeyCode key) { return held.Contains(names[(int)key]); }

    /// <summary>True only in the frame in which a key goes down.</summary>
    public static bool anyKeyDown { get { return !previous.IsSupersetOf(held); } }
}

public static class Engine {
    internal class Routine {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal float due;
    }

    internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();
    static readonly List<Routine> routines = new List<Routine>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
    internal static int pending = -1;
    internal static int frames;

    /// <summary>Scenes are registered in build order, which LoadLevel(int) indexes.</summary>
    public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

    /// <summary>Keys held from the next frame on, named as Input.GetKey(string) takes them.</summary>
    public static void Hold(params string[] keys) { Input.held = new HashSet<string>(keys); }

    public static void Frame() {
        frames++;
        if (pending >= 0) Load();
        for (bool again = true; again; ) {
            again = false;
            foreach (MonoBehaviour b in Behaviours(scene))
                if (!b.started) { b.started = again = true; b.Send("Start"); }
        }
        foreach (MonoBehaviour b in Behaviours(scene))
            if (b.started) b.Send("Update");
        // A routine started in this frame's Start or Update that yielded null is due now and steps
        // again in this same frame, while Unity resumes it only in the next frame.
        foreach (Routine r in routines.ToArray())
            if (r.due <= Time.time + 0.0001f) Resume(r);
        // Trigger messages go out after Update and the coroutines, and between any two colliders,
        // while Unity sends them from its physics step before Update and only where one of the
        // pair has a Rigidbody.
        Triggers();
        foreach (GameObject g in destroyed) Remove(g);
        destroyed.Clear();
        Input.previous = Input.held;
    }

    static void Load() {
        scene.Clear();
        destroyed.Clear();
        routines.Clear();
        touching.Clear();
        Application.loadedLevel = pending;
        Application.loadedLevelName = scenes[pending].name;
        pending = -1;
        Console.WriteLine("load " + Application.loadedLevelName);
        scenes[Application.loadedLevel].build();
    }

    static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        foreach (GameObject g in new List<GameObject>(objects))
            foreach (Component c in g.components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
        return list;
    }

    internal static void Resume(Routine r) {
        if (!r.body.MoveNext()) { routines.Remove(r); return; }
        WaitForSeconds wait = r.body.Current as WaitForSeconds;
        r.due = Time.time + (wait == null ? 0 : wait.seconds);
        if (!routines.Contains(r)) routines.Add(r);
    }

    // Sends OnTriggerEnter when two boxes begin to overlap on the XZ plane, OnTriggerExit when they part.
    static void Triggers() {
        List<Collider> colliders = new List<Collider>();
        foreach (GameObject g in scene)
            if (g.Get<Collider>() != null) colliders.Add(g.Get<Collider>());
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++) {
                Collider a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position;
                if (Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.z) < (a.size.z + b.size.z) / 2)
                    now.Add((a, b));
            }
        HashSet<(Collider, Collider)> before = touching;
        touching = now;
        foreach ((Collider a, Collider b) in now)
            if (!before.Contains((a, b))) Message(a, b, "OnTriggerEnter");
        foreach ((Collider a, Collider b) in before)
            if (!now.Contains((a, b)) && scene.Contains(a.gameObject) && scene.Contains(b.gameObject)) Message(a, b, "OnTriggerExit");
    }

    static void Message(Collider a, Collider b, string message) {
        foreach (MonoBehaviour s in Behaviours(new[] { a.gameObject })) s.Send(message, b);
        foreach (MonoBehaviour s in Behaviours(new[] { b.gameObject })) s.Send(message, a);
    }

    static void Remove(GameObject g) {
        scene.Remove(g);
        routines.RemoveAll(r => r.owner.gameObject == g);
        touching.RemoveWhere(p => p.Item1.gameObject == g || p.Item2.gameObject == g);
        foreach (Transform child in g.transform.children) Remove(child.gameObject);
    }

    // Copies the hierarchy with each component's public fields; a field that points into the
    // copied hierarchy then points at its copy, and each renderer gets its own material.
    internal static GameObject Copy(GameObject original) {
        Dictionary<object, object> map = new Dictionary<object, object>();
        GameObject copy = CopyTree(original, null, map);
        foreach (KeyValuePair<object, object> pair in map) {
            if (!(pair.Key is Component)) continue;
            foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                object value = f.GetValue(pair.Key);
                if (value != null && map.ContainsKey(value)) value = map[value];
                else if (value is Material) value = new Material { mainTexture = ((Material)value).mainTexture };
                f.SetValue(pair.Value, value);
            }
        }
        return copy;
    }

    static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map) {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        map[original] = copy;
        if (parent != null) copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localYaw = original.transform.localYaw;
        foreach (Component c in original.components) {
            Component c2 = (Component)Activator.CreateInstance(c.GetType());
            c2.gameObject = copy;
            copy.components.Add(c2);
            map[c] = c2;
        }
        foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
        return copy;
    }

    internal static GameObject Place(GameObject g) {
        scene.Add(g);
        foreach (Transform child in g.transform.children) Place(child.gameObject);
        return g;
    }
}
}
