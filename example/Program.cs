// The start: plays the hosts' part (the node editor, the inspector and the engine) on the real
// scripts, one block for each thing they do, and prints what each gives back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdvancedInspector;
using KigaEngine;
using NodeEditorFramework;
using UnityEngine;

/// <summary>
/// Plays the node editor, the inspector and the engine in turn on one set of node instances, so
/// later blocks see what earlier blocks changed. For example, the inspector block leaves the ROUND
/// node's actionType at MATCH_DRAGGED.
/// </summary>
static class Program {
  /// <summary>
  /// NonPublic is included so that Call also finds private methods named in inspector attributes.
  /// </summary>
  const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

  /// <summary>
  /// Looks up a method by name with Members and invokes it without arguments, so the named method
  /// must take no parameters.
  /// </summary>
  static object Call(object target, string method) {
    return target.GetType().GetMethod(method, Members).Invoke(target, null);
  }

  /// <summary>
  /// Prints "null" for a missing list and for each missing entry; otherwise it prints the names,
  /// e.g. "[a, b, c]".
  /// </summary>
  static string Names(IEnumerable<GameObject> objects) {
    return objects == null ? "null" : "[" + string.Join(", ", objects.Select(o => o == null ? "null" : o.name)) + "]";
  }

  static void Main() {
    Console.WriteLine("Register the nodes");
    var nodes = new Dictionary<string, KigaNode>();
    // Every type in KigaNode's assembly that carries a Node attribute is registered under its
    // contextText. A repeated contextText would overwrite the earlier entry in the dictionary.
    foreach (Type type in typeof(KigaNode).Assembly.GetTypes()) {
      NodeAttribute attribute = type.GetCustomAttribute<NodeAttribute>();
      if (attribute == null) continue;
      // The instance built by Activator only serves to call Create, which returns the node that is
      // kept. The cast means that every attributed type must derive from KigaNode.
      KigaNode node = (KigaNode) ((Node) Activator.CreateInstance(type)).Create(new Vector2(10, 20));
      // InitBase adds the node to the static Node.canvas list, which the Duplicate block later
      // counts.
      node.InitBase();
      nodes[attribute.contextText] = node;
      Console.WriteLine($"  {attribute.contextText}: GetID = {node.GetID}");
    }

    Console.WriteLine("Create");
    foreach (KigaNode node in nodes.Values)
      Console.WriteLine($"  {node.GetID}: title {node.name}, rect ({node.rect.x}, {node.rect.y}, {node.rect.width}, {node.rect.height}), " +
        $"in [{string.Join(", ", node.Inputs.Select(p => p.name + ":" + p.typeID))}], out [{string.Join(", ", node.Outputs.Select(p => p.name + ":" + p.typeID))}]");

    Console.WriteLine("Draw");
    foreach (KigaNode node in nodes.Values) {
      // Drawing may retitle and resize a node; the tests expect an EventNode with default fields
      // to become CLICK at 250x320.
      node.NodeGUI();
      Console.WriteLine($"  {node.GetID}: title {node.name}, size {node.rect.width}x{node.rect.height}");
    }
    // The lookup works only while EventNode.ID equals the contextText it registered under.
    EventNode round = (EventNode) nodes[EventNode.ID];
    round.actionType = KigaDragType.ROUND;
    round.dstGameObject.AddRange(new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") });
    round.isCircle = true;
    // By the tests, NodeGUI on a ROUND node sets repeated to the number of destinations plus one
    // when isCircle is set, so three destinations give 4.
    round.NodeGUI();
    Console.WriteLine($"  ROUND with 3 destinations and isCircle: title {round.name}, repeated {round.repeated}");
    // This node is never passed to InitBase, so it is not on the canvas.
    EventNode drag = (EventNode) new EventNode().Create(new Vector2(0, 0));
    drag.actionType = KigaDragType.DRAG_DROP;
    drag.NodeGUI();
    Console.WriteLine($"  DRAG_DROP: title {drag.name}");

    Console.WriteLine("Duplicate");
    foreach (KigaNode node in nodes.Values) {
      // StartNode's duplicateNode returns null, which the tests check, so the null branch prints
      // it instead of drawing.
      Node copy = node.duplicateNode(new Vector2(300, 20));
      if (copy == null) { Console.WriteLine($"  {node.GetID}: null"); continue; }
      copy.NodeGUI();
      Console.WriteLine($"  {node.GetID}: copy titled {copy.name}");
    }
    // The tests expect the copy to be on Node.canvas and to hold its own destination list, so "own
    // list" compares references.
    EventNode roundCopy = (EventNode) round.duplicateNode(new Vector2(300, 300));
    Console.WriteLine($"  ROUND copy: repeated {roundCopy.repeated}, {roundCopy.dstGameObject.Count} destinations, " +
      $"own list {roundCopy.dstGameObject != round.dstGameObject}; canvas holds {Node.canvas.Count} nodes");

    Console.WriteLine("Calculate");
    NodeOutput source = new NodeOutput();
    source.SetValue<float>(3);
    // Wiring a value of 3 into the only input makes allInputsReady true. The tests expect
    // Calculate to return true and the output to become 15.
    round.Inputs[0].connection = source;
    Console.WriteLine($"  connected to 3: {round.Calculate()}, output {round.Outputs[0].value}");
    EventNode unconnected = (EventNode) new EventNode().Create(new Vector2(0, 0));
    // With no connection, allInputsReady is false; the tests expect false and an output value left
    // null, which prints as "unset".
    Console.WriteLine($"  unconnected: {unconnected.Calculate()}, output {unconnected.Outputs[0].value ?? "unset"}");
    // StartNode has no inputs, and the tests expect its Calculate to return true.
    Console.WriteLine($"  StartNode: {nodes[StartNode.ID].Calculate()}");

    Console.WriteLine("Used objects");
    foreach (KigaNode node in nodes.Values)
      Console.WriteLine($"  {node.GetID}: {Names(node.GetAllUsedGameObjects())}");

    Console.WriteLine("Inspector");
    foreach (KigaDragType type in new[] { KigaDragType.ROUND, KigaDragType.MATCH_DRAGGED }) {
      round.actionType = type;
      Console.WriteLine($"  {type}:");
      foreach (FieldInfo field in typeof(EventNode).GetFields()) {
        InspectAttribute inspect = field.GetCustomAttribute<InspectAttribute>();
        // An Inspect attribute without a method name only marks a field as shown, so it is
        // skipped. A named one returns whether the field is shown for the current actionType.
        if (inspect != null && inspect.MethodName != null)
          Console.WriteLine($"    {field.Name}: {((bool) Call(round, inspect.MethodName) ? "shown" : "hidden")}");
        DescriptorAttribute descriptor = field.GetCustomAttribute<DescriptorAttribute>();
        // The Descriptor method builds the label from actionType, so the same field can read
        // differently under ROUND and MATCH_DRAGGED.
        if (descriptor != null)
          Console.WriteLine($"    {field.Name}: label \"{((Description) Call(round, descriptor.MethodName)).Name}\"");
      }
    }
    // The Restrict method on StartNode.type lists the values the inspector may offer; the tests
    // expect ENABLE and DISABLE.
    RestrictAttribute restrict = typeof(StartNode).GetField("type").GetCustomAttribute<RestrictAttribute>();
    Console.WriteLine($"  StartNode type: {string.Join(", ", ((IList) Call(nodes[StartNode.ID], restrict.MethodName)).Cast<object>())}");

    Console.WriteLine("Animate");
    // SendMessage calls components in the order they were added, with the Transform first from the
    // GameObject constructor.
    GameObject thing = new GameObject("thing");
    Texture2D closed = new Texture2D { name = "closed" }, open = new Texture2D { name = "open" };
    thing.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "closed", texture = closed };
    BoxCollider2D box = thing.AddComponent<BoxCollider2D>();
    KigaState state = thing.AddComponent<KigaState>();
    KigaAnimationState animation = thing.AddComponent<KigaAnimationState>();
    animation.frames.Add(new KigaAnimationStateElement { myStateFrom = 0, myStateTo = 0, selfSprite = true, colidor2d = KigaColidorState.YES });
    animation.frames.Add(new KigaAnimationStateElement { myStateFrom = 1, myStateTo = 5, sprite = new Sprite { name = "open", texture = open },
      waitTime = 2, scale = 2, colidor2d = KigaColidorState.NO });
    // Start comes before any Update, so that the selfSprite frame can take the sprite the object
    // holds at that moment, "closed".
    thing.SendMessage("Start");
    for (int frame = 0; frame < 5; frame++) {
      // Time.time is static, and each Update reads it as the current clock.
      Time.time = frame;
      // State 3 falls in the second frame's range 1–5. By the timing the tests check, its 2-second
      // wait counts from the first Update that sees the new state.
      if (frame == 1) state.state = 3;
      thing.SendMessage("Update");
      Console.WriteLine($"  time {Time.time}, state {state.state}: sprite {thing.GetComponent<SpriteRenderer>().sprite.name}, " +
        $"scale {thing.GetComponent<Transform>().localScale.x}, box enabled {box.enabled}");
    }
    // No frame holds state 9, and the tests expect null for a state outside every range, hence the
    // ?. operator.
    Console.WriteLine($"  findNextTexture(0) = {animation.findNextTexture(0).name}, findNextTexture(9) = {animation.findNextTexture(9)?.name ?? "null"}");
    animation.deactivateWhenTexture = open;
    // The tests show that Update deactivates the object when the shown sprite's name matches this
    // texture's name.
    thing.SendMessage("Update");
    Console.WriteLine($"  deactivateWhenTexture open: activeSelf {thing.activeSelf}");
  }
}
