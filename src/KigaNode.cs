    using System.Collections.Generic;
    using NodeEditorFramework;
    using NodeEditorFramework.Utilities;
    using UnityEngine;

namespace KigaEngine {

  /// <summary>
  /// Base of the scenario nodes. Each node hides ID with its own, and draws its fields through the
  /// helpers below: a label of the given width, then the field(s) in a row, returning what the
  /// field returns.
  /// </summary>
  public abstract class KigaNode : Node {

    public const string ID = "KigaNode";

    public abstract Node duplicateNode (Vector2 pos);

    public abstract List<GameObject> GetAllUsedGameObjects ();

    public T showGUIEnum<T> (string label, float labelWidth, T value, float fieldWidth) where T : System.Enum {
      return LabelledRow (label, labelWidth, () => NodeFields.EnumField (value, GUILayout.Width (fieldWidth)));
    }

    public T showGUIElement<T> (string label, int labelWidth, T value, int fieldWidth) where T : Object {
      return LabelledRow (label, labelWidth, () => NodeFields.ObjectField (value, GUILayout.Width (fieldWidth)));
    }

    public int showGUIInt (string label, int labelWidth, int value, int fieldWidth) {
      return LabelledRow (label, labelWidth, () => NodeFields.IntField (value, GUILayout.Width (fieldWidth)));
    }

    public bool showGUIToggle (string label, int labelWidth, bool value, int fieldWidth) {
      return LabelledRow (label, labelWidth, () => GUILayout.Toggle (value, "", GUILayout.Width (fieldWidth)));
    }

    private static T LabelledRow<T> (string label, float labelWidth, System.Func<T> field) {
      GUILayout.BeginHorizontal ();
      GUILayout.Label (label, GUILayout.Width (labelWidth));
      T value = field ();
      GUILayout.EndHorizontal ();
      return value;
    }

    /// <summary>
    /// The label, then a row an entry.
    /// </summary>
    public List<T> ObjectFields<T> (string label, int labelWidth, int fieldWidth, List<T> objects) where T : Object {
      GUILayout.Label (label, GUILayout.Width (labelWidth));
      for (int i = 0; i < objects.Count; i++) {
        GUILayout.BeginHorizontal ();
        objects[i] = NodeFields.ObjectField (objects[i], GUILayout.Width (fieldWidth));
        GUILayout.EndHorizontal ();
      }
      return objects;
    }

    /// <summary>
    /// The label, then a row a pair: its action type in labelWidth and its object in the rest of
    /// width. The list is filled up to minRows with empty pairs, so there is always a row to fill
    /// in; an empty pair's obj is null.
    /// </summary>
    public List<ActionOnGO> PairActionOnGOFields (string label, int labelWidth, int width, List<ActionOnGO> pairs, int minRows) {
      GUILayout.Label (label, GUILayout.Width (labelWidth));
      while (pairs.Count < minRows)
        pairs.Add (new ActionOnGO ());
      foreach (ActionOnGO pair in pairs) {
        GUILayout.BeginHorizontal ();
        pair.type = NodeFields.EnumField (pair.type, GUILayout.Width (labelWidth));
        pair.obj = NodeFields.ObjectField (pair.obj, GUILayout.Width (width - labelWidth));
        GUILayout.EndHorizontal ();
      }
      return pairs;
    }
  }

  public enum KigaDragType { CLICK, DRAG_DROP, MOVE, ROUND, MATCH_DRAGGED, CHECKBOX }

  public enum ActionOnGOType { ENABLE, DISABLE }

  /// <summary>
  /// Enables or disables obj when a step ends.
  /// </summary>
  [System.Serializable]
  public class ActionOnGO {
    public ActionOnGOType type;
    public GameObject obj;
  }

  [System.Serializable]
  public class SoundActionInEvent {
    public AudioClip audioClip;

    public SoundActionInEvent () {
    }

    public SoundActionInEvent (SoundActionInEvent other) {
      audioClip = other.audioClip;
    }
  }
}
