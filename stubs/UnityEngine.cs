// Stand-in for the Unity engine, which hosts the game and is not rebuilt here. It holds only the
// members the scripts and KigaNode call, plus the engine's own part the example plays: adding
// components, calling a method on them by name, activating objects and moving the clock on.
// There is no renderer and nobody at a screen, so each GUI field call hands back the value it was given.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

  public class HideInInspector : Attribute { }

  public class Object {
    public string name { get; set; }
  }

  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject, new() {
      return new T();
    }
  }

  public class GameObject : Object {
    private List<Component> components = new List<Component>();
    private bool active = true;

    public GameObject(string name = null) {
      this.name = name;
      AddComponent<Transform>();
    }

    public bool activeSelf { get { return active; } }

    public void SetActive(bool value) {
      active = value;
    }

    public T AddComponent<T>() where T : Component, new() {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() where T : Component {
      return (T) components.Find(c => c is T);
    }

    public Component GetComponent(string type) {
      return components.Find(c => c.GetType().Name == type);
    }

    /// <summary>
    /// Calls the method of that name, public or not, on each component that has one.
    /// </summary>
    public void SendMessage(string methodName) {
      foreach (Component component in components.ToArray()) {
        MethodInfo method = component.GetType().GetMethod(methodName,
          BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (method != null)
          method.Invoke(component, null);
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject;

    public T GetComponent<T>() where T : Component {
      return gameObject.GetComponent<T>();
    }

    public Component GetComponent(string type) {
      return gameObject.GetComponent(type);
    }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour { }

  public class Transform : Component {
    public Vector3 localScale = new Vector3(1, 1, 1);
  }

  public class SpriteRenderer : Component {
    public Sprite sprite;
  }

  public class BoxCollider2D : Behaviour { }
  public class PolygonCollider2D : Behaviour { }
  public class CircleCollider2D : Behaviour { }

  public class Texture2D : Object { }
  public class AudioClip : Object { }

  public class Sprite : Object {
    public Texture2D texture;
  }

  public static class Time {
    /// <summary>Seconds since the start; the host moves it on.</summary>
    public static float time;
  }

  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  }

  public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) {
      this.x = x; this.y = y; this.width = width; this.height = height;
    }
  }

  public struct Color32 {
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public class GUILayoutOption {
    public float width;
  }

  public static class GUILayout {
    public static void BeginVertical() { }
    public static void EndVertical() { }
    public static void BeginHorizontal() { }
    public static void EndHorizontal() { }
    public static void Label(string text, params GUILayoutOption[] options) { }
    public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
    public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
  }
}
