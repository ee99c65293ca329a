// Stand-in for the node editor framework that hosts the scenario nodes inside the Unity editor.
// It registers node classes by their Node attribute, keeps the canvas as a plain list, connects
// ports and passes values along them; with nobody at a screen, drawing does nothing and each
// field call hands back the value it was given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework {

  public class NodeAttribute : Attribute {
    public bool hide;
    public string contextText;
    public bool other;
    public NodeAttribute(bool hide, string contextText, bool other) {
      this.hide = hide; this.contextText = contextText; this.other = other;
    }
  }

  public abstract class Node : ScriptableObject {
    /// <summary>The nodes on the editor's canvas.</summary>
    public static List<Node> canvas = new List<Node>();

    public Rect rect;
    public List<NodeInput> Inputs = new List<NodeInput>();
    public List<NodeOutput> Outputs = new List<NodeOutput>();

    public abstract string GetID { get; }
    public abstract Node Create(Vector2 pos);
    public abstract void NodeGUI();
    public abstract bool Calculate();

    public NodeInput CreateInput(string inputName, string inputType) {
      NodeInput input = new NodeInput { name = inputName, typeID = inputType };
      Inputs.Add(input);
      return input;
    }

    public NodeOutput CreateOutput(string outputName, string outputType) {
      NodeOutput output = new NodeOutput { name = outputName, typeID = outputType };
      Outputs.Add(output);
      return output;
    }

    public void InitBase() {
      canvas.Add(this);
    }

    public bool allInputsReady() {
      return Inputs.TrueForAll(input => input.connection != null && input.connection.value != null);
    }
  }

  public class NodeInput : UnityEngine.Object {
    public string typeID;
    public NodeOutput connection;

    public T GetValue<T>() {
      return (T) connection.value;
    }

    public void DisplayLayout() { }
  }

  public class NodeOutput : UnityEngine.Object {
    public string typeID;
    public object value;

    public void SetValue<T>(T v) {
      value = v;
    }

    public void DisplayLayout() { }
  }
}

namespace NodeEditorFramework.Utilities {

  /// <summary>The field controls KigaNode's helpers draw with.</summary>
  public static class NodeFields {
    public static T EnumField<T>(T value, params GUILayoutOption[] options) where T : Enum { return value; }
    public static int IntField(int value, params GUILayoutOption[] options) { return value; }
    public static T ObjectField<T>(T value, params GUILayoutOption[] options) where T : UnityEngine.Object { return value; }
  }
}
