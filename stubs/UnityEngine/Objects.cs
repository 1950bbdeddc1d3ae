// Stand-in for the Unity engine (see README): objects, their components and what they show or sound.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public class Object {
    public virtual string name { get; set; }

    public static Object Instantiate(Object original) {
        // Only game objects can be copied here; anything else fails the cast, while Unity also
        // clones components.
        return Engine.Place(Engine.Copy((GameObject)original));
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        GameObject copy = Engine.Copy((GameObject)original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return Engine.Place(copy);
    }

    /// <summary>The object leaves the scene at the end of the frame.</summary>
    public static void Destroy(Object obj) {
        // A component passed in fails the cast here, while Unity removes just that component.
        Engine.destroyed.Add((GameObject)obj);
    }
}

/// <summary>Made with new, it is a template (a prefab); Instantiate puts a copy of it into the scene.</summary>
public class GameObject : Object {
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        transform = new Transform(this);
    }

    public Animation animation { get { return Get<Animation>(); } }

    internal T Get<T>() where T : Component {
        foreach (Component c in components)
            if (c is T) return (T)c;
        return null;
    }

    public Component GetComponent(string type) {
        return components.Find(c => c.GetType().Name == type);
    }

    public T AddComponent<T>() where T : Component, new() {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public static GameObject Find(string name) {
        return Engine.scene.Find(g => g.name == name);
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) {
        return Engine.scene.FindAll(g => g.tag == tag).ToArray();
    }
}

public class Transform {
    public readonly GameObject gameObject;
    internal Vector3 localPosition;
    internal float localYaw;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform(GameObject gameObject) { this.gameObject = gameObject; }

    /// <summary>Setting it keeps the child where it stands in the world.</summary>
    public Transform parent {
        get { return parentTransform; }
        // A null parent throws here, while Unity detaches the child; the old parent also keeps
        // this child in its list.
        set {
            Vector3 p = position;
            float yaw = Yaw;
            parentTransform = value;
            value.children.Add(this);
            position = p;
            localYaw = yaw - value.Yaw;
        }
    }

    float Yaw { get { return parentTransform == null ? localYaw : parentTransform.Yaw + localYaw; } }

    // Turns an offset by a yaw in degrees, as Unity does about its up axis.
    static Vector3 Turn(Vector3 v, float yaw) {
        double r = yaw * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
        return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
    }

    public Vector3 position {
        get { return parentTransform == null ? localPosition : parentTransform.position + Turn(localPosition, parentTransform.Yaw); }
        set { localPosition = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.Yaw); }
    }

    public Quaternion rotation {
        get { return new Quaternion { yaw = Yaw }; }
        set { localYaw = value.yaw - (parentTransform == null ? 0 : parentTransform.Yaw); }
    }

    public Vector3 forward { get { return Turn(new Vector3(0, 0, 1), Yaw); } }

    public void LookAt(Vector3 point) {
        Vector3 d = point - position;
        if (d.x != 0 || d.z != 0)
            rotation = new Quaternion { yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) };
    }

    public void Rotate(Vector3 eulerAngles) { localYaw += eulerAngles.y; }

    /// <summary>
    /// Only the yaw changes: x, z and the space are ignored, while Unity turns about all three axes
    /// in the given space.
    /// </summary>
    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { localYaw += yAngle; }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public string tag { get { return gameObject.tag; } }
    public Animation animation { get { return gameObject.animation; } }
    public Renderer renderer { get { return gameObject.Get<Renderer>(); } }
}

public class MonoBehaviour : Component {
    internal bool started;

    public void StartCoroutine(System.Collections.IEnumerator routine) {
        Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public static void print(object message) { Console.WriteLine(message); }

    // Start, Update and the trigger messages are private in the scripts, as in Unity.
    internal void Send(string message, params object[] args) {
        MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

/// <summary>A trigger: a box of this size about its object, tested on the XZ plane.</summary>
public class Collider : Component {
    public Vector3 size = new Vector3(1, 1, 1);
}

public class Texture : Object { }

public class AudioClip : Object { }

public class Material {
    public Texture mainTexture;
}

public class Renderer : Component {
    public Material material = new Material();
}

public enum WrapMode { Once, Loop }

public class Animation : Component {
    public WrapMode wrapMode;
    string playing;

    public void Play(string animation) { playing = animation; }

    /// <summary>
    /// The last name played stays playing here, while Unity stops reporting a clip that has run out
    /// under WrapMode.Once.
    /// </summary>
    public bool IsPlaying(string animation) { return playing == animation; }
}

public static class AudioSource {
    // No sound device: what would be heard is printed.
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
        Console.WriteLine("sound " + clip.name);
    }
}
}
