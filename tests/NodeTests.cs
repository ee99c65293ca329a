/*
 * Drives the four node types through the calls the node editor and the inspector make. Nodes are
 * registered by their Node attribute, created, drawn, duplicated, calculated and asked for their
 * used objects, and the inspector methods are invoked by the names their attributes hold. Nodes
 * come from Create at (5, 6) and never pass through InitBase, but duplicates still land on the
 * static Node.canvas, which keeps growing across tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdvancedInspector;
using KigaEngine;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

public class NodeTests {
  /// <summary>
  /// The temporary instance only serves to call Create, whose result is the node under test.
  /// </summary>
  static T Create<T>() where T : KigaNode, new() {
    return (T) new T().Create(new Vector2(5, 6));
  }

  // Calls a method bound by name, as the inspector does.
  static object Call(object target, string method) {
    return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
  }

  /// <summary>
  /// Builds a ROUND node with three destinations. Its repeated count is only derived later, by
  /// NodeGUI, GetAllUsedGameObjects or duplicateNode.
  /// </summary>
  static EventNode Round(bool isCircle) {
    EventNode node = Create<EventNode>();
    node.actionType = KigaDragType.ROUND;
    node.isCircle = isCircle;
    node.dstGameObject.AddRange(new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") });
    return node;
  }

  [Fact]
  public void NodesRegisterUnderTheirIDs() {
    var ids = new List<string>();
    foreach (Type type in typeof(KigaNode).Assembly.GetTypes()) {
      NodeAttribute attribute = type.GetCustomAttribute<NodeAttribute>();
      if (attribute == null) continue;
      // GetID needs no Create, so a bare instance is enough to compare against the attribute.
      KigaNode node = (KigaNode) Activator.CreateInstance(type);
      Assert.Equal(attribute.contextText, node.GetID);
      ids.Add(node.GetID);
    }
    // The IDs are sorted so that the order in which reflection returns types does not matter;
    // exactly these four must exist.
    Assert.Equal(new[] { "EventNode", "RandomNode", "StartNode", "WaitNode" }, ids.OrderBy(id => id));
  }

  [Fact]
  public void CreateSetsTitlePortsSizeAndDefaults() {
    EventNode node = Create<EventNode>();
    // Create sets the title to MOVE. NodeGUI later retitles the node from actionType, whose
    // default CLICK shows up at the drawing test.
    Assert.Equal("MOVE", node.name);
    // Create keeps the position as x and y with a 200x250 size; drawing resizes the node to
    // 250x320.
    Assert.Equal((5f, 6f, 200f, 250f), (node.rect.x, node.rect.y, node.rect.width, node.rect.height));
    Assert.Equal(("in", "KigaNode"), (node.Inputs.Single().name, node.Inputs[0].typeID));
    Assert.Equal(("out", "KigaNode"), (node.Outputs.Single().name, node.Outputs[0].typeID));
    Assert.True(node.untouchObjAfterFinished);
    Assert.Equal(0.1f, node.lineWidth);
    StartNode start = Create<StartNode>();
    Assert.Equal("START", start.name);
    // StartNode has no input, so no other node can lead into it.
    Assert.Empty(start.Inputs);
    Assert.Equal("out", start.Outputs.Single().name);
  }

  [Fact]
  public void DrawingSetsTitlesAndSizes() {
    EventNode node = Create<EventNode>();
    node.NodeGUI();
    Assert.Equal(("CLICK", 250f, 320f), (node.name, node.rect.width, node.rect.height));
    RandomNode random = Create<RandomNode>();
    random.NodeGUI();
    Assert.Equal(("RandomNode", 250f, 200f), (random.name, random.rect.width, random.rect.height));
    WaitNode wait = Create<WaitNode>();
    wait.NodeGUI();
    Assert.Equal(("WaitNode", 180f, 250f), (wait.name, wait.rect.width, wait.rect.height));
  }

  [Theory]
  [InlineData(KigaDragType.CLICK, "CLICK")]
  [InlineData(KigaDragType.DRAG_DROP, "DRAG & DROP")]
  [InlineData(KigaDragType.MOVE, "MOVE")]
  [InlineData(KigaDragType.ROUND, "ROUND")]
  [InlineData(KigaDragType.MATCH_DRAGGED, "MATCH_DRAGGED")]
  [InlineData(KigaDragType.CHECKBOX, "CHECKBOX")]
  public void EventTitleFollowsActionType(KigaDragType type, string title) {
    EventNode node = Create<EventNode>();
    node.actionType = type;
    // 7 is set before drawing so the test can see which types overwrite it. Only ROUND does, and
    // with no destinations it gives 0.
    node.repeated = 7;
    node.NodeGUI();
    Assert.Equal(title, node.name);
    Assert.Equal(type == KigaDragType.ROUND ? 0 : 7, node.repeated);
  }

  [Fact]
  public void RoundCountsDestinationsAndCircle() {
    EventNode open = Round(false), circle = Round(true);
    open.NodeGUI();
    circle.NodeGUI();
    Assert.Equal((3, 4), (open.repeated, circle.repeated));
    // Two destinations remain, plus one for the circle, so GetAllUsedGameObjects recomputes 3.
    // duplicateNode recomputes it too, ignoring the 9.
    circle.dstGameObject.RemoveAt(0);
    circle.GetAllUsedGameObjects();
    Assert.Equal(3, circle.repeated);
    circle.repeated = 9;
    Assert.Equal(3, ((EventNode) circle.duplicateNode(new Vector2(0, 0))).repeated);
  }

  [Fact]
  public void DuplicateCopiesFieldsIntoListsOfItsOwn() {
    EventNode node = Round(true);
    node.endActionOnGO.Add(new ActionOnGO { obj = new GameObject("x") });
    node.endSound.audioClip = new AudioClip();
    node.lineWidth = 0.5f;
    node.patterGameObject = new GameObject("p");
    node.compareGameObjects.Add(new GameObject("c"));
    EventNode copy = (EventNode) node.duplicateNode(new Vector2(1, 2));
    Assert.Contains(copy, Node.canvas);
    Assert.Equal((KigaDragType.ROUND, true, 0.5f), (copy.actionType, copy.isCircle, copy.lineWidth));
    Assert.Equal(node.dstGameObject, copy.dstGameObject);
    Assert.NotSame(node.dstGameObject, copy.dstGameObject);
    // ActionOnGO has no equality of its own, so Assert.Equal passing means the copied list holds
    // the same pair objects as the original list. Only the list itself is new.
    Assert.Equal(node.endActionOnGO, copy.endActionOnGO);
    Assert.NotSame(node.endActionOnGO, copy.endActionOnGO);
    Assert.Same(node.endSound.audioClip, copy.endSound.audioClip);
    // endSound is a new SoundActionInEvent that shares the clip, while patterGameObject is the
    // same reference.
    Assert.NotSame(node.endSound, copy.endSound);
    Assert.Same(node.patterGameObject, copy.patterGameObject);
    Assert.Equal(node.compareGameObjects, copy.compareGameObjects);
    Assert.NotSame(node.compareGameObjects, copy.compareGameObjects);

    RandomNode random = Create<RandomNode>();
    random.randomObjects.Add(new GameObject("r"));
    random.oneTexturePerGO = true;
    RandomNode randomCopy = (RandomNode) random.duplicateNode(new Vector2(0, 0));
    Assert.True(randomCopy.oneTexturePerGO);
    Assert.Equal(random.randomObjects, randomCopy.randomObjects);
    Assert.NotSame(random.randomObjects, randomCopy.randomObjects);

    WaitNode wait = Create<WaitNode>();
    wait.conditionObjects.Add(new GameObject("w"));
    wait.stepTime = 2;
    wait.stepActionOnGO.Add(new ActionOnGO { obj = new GameObject("s") });
    WaitNode waitCopy = (WaitNode) wait.duplicateNode(new Vector2(0, 0));
    Assert.Equal(2, waitCopy.stepTime);
    Assert.Equal(wait.stepActionOnGO, waitCopy.stepActionOnGO);
    Assert.Equal(wait.conditionObjects, waitCopy.conditionObjects);
    Assert.NotSame(wait.conditionObjects, waitCopy.conditionObjects);

    Assert.Null(Create<StartNode>().duplicateNode(new Vector2(0, 0)));
  }

  [Fact]
  public void CalculateMultipliesOnceInputsAreReady() {
    // For each node, having no connection and having a connection without a value both give false
    // and leave the output null. A value of 3 gives true and 15.
    foreach (KigaNode node in new KigaNode[] { Create<EventNode>(), Create<RandomNode>(), Create<WaitNode>() }) {
      Assert.False(node.Calculate());
      node.Inputs[0].connection = new NodeOutput();
      Assert.False(node.Calculate());
      Assert.Null(node.Outputs[0].value);
      node.Inputs[0].connection.SetValue<float>(3);
      Assert.True(node.Calculate());
      Assert.Equal(15f, node.Outputs[0].value);
    }
    // StartNode has no inputs and still reports true.
    Assert.True(Create<StartNode>().Calculate());
  }

  [Fact]
  public void UsedObjectsFollowEachNodesRule() {
    GameObject src = new GameObject("src"), dst = new GameObject("dst"), end = new GameObject("end"), step = new GameObject("step");
    EventNode node = Create<EventNode>();
    node.srcGameObject.Add(src);
    node.dstGameObject.Add(dst);
    node.endActionOnGO.Add(new ActionOnGO { obj = end });
    node.stepActionOnGO.Add(new ActionOnGO { obj = step });
    node.fakeObjects.Add(step);
    // EventNode lists src, dst and end-action objects in that order. Step actions and fakeObjects
    // are left out, even though step is in both.
    Assert.Equal(new[] { src, dst, end }, node.GetAllUsedGameObjects());

    RandomNode random = Create<RandomNode>();
    random.randomObjects.Add(src);
    random.randomPositions.Add(dst);
    // Only randomObjects count; randomPositions are left out.
    Assert.Equal(new[] { src }, random.GetAllUsedGameObjects());

    WaitNode wait = Create<WaitNode>();
    wait.endActionOnGO.Add(new ActionOnGO { obj = end });
    wait.stepActionOnGO.Add(new ActionOnGO { obj = step });
    wait.conditionObjects.Add(src);
    // Only end-action objects count; step actions and conditionObjects are left out.
    Assert.Equal(new[] { end }, wait.GetAllUsedGameObjects());

    StartNode start = Create<StartNode>();
    start.objects.Add(dst);
    Assert.Equal(new[] { dst }, start.GetAllUsedGameObjects());
  }

  [Theory]
  [InlineData(KigaDragType.CLICK, "repeated durationTime")]
  [InlineData(KigaDragType.DRAG_DROP, "repeated")]
  [InlineData(KigaDragType.MOVE, "repeated durationTime")]
  [InlineData(KigaDragType.ROUND, "isCircle lineGameObject resetSteps lineColor lineWidth activeTextures deactiveTextures activeTexture deactiveTexture")]
  [InlineData(KigaDragType.MATCH_DRAGGED, "patterGameObject compareGameObjects")]
  [InlineData(KigaDragType.CHECKBOX, "textures")]
  public void InspectorShowsFieldsByActionType(KigaDragType type, string visible) {
    EventNode node = Create<EventNode>();
    node.actionType = type;
    // Unlike Program, attributes without a method name are not skipped here, so every Inspect
    // attribute on EventNode's public fields must name a method.
    var shown = typeof(EventNode).GetFields()
      .Where(f => f.GetCustomAttribute<InspectAttribute>() != null && (bool) Call(node, f.GetCustomAttribute<InspectAttribute>().MethodName))
      .Select(f => f.Name);
    // Both sides are sorted, so only the set of shown field names is compared, not their order.
    Assert.Equal(visible.Split(' ').OrderBy(n => n), shown.OrderBy(n => n));
  }

  [Theory]
  [InlineData(KigaDragType.MATCH_DRAGGED, "Options GO|Ok sound|Error sound|Ok action|Error action")]
  [InlineData(KigaDragType.CLICK, "Src Game Object|End Sound|Step Sound|End Action On GO|Step Action On GO")]
  public void DescriptorsLabelFieldsByActionType(KigaDragType type, string labels) {
    EventNode node = Create<EventNode>();
    node.actionType = type;
    var names = typeof(EventNode).GetFields()
      .Where(f => f.GetCustomAttribute<DescriptorAttribute>() != null)
      .Select(f => ((Description) Call(node, f.GetCustomAttribute<DescriptorAttribute>().MethodName)).Name);
    // The same five fields are compared by label in field order; under MATCH_DRAGGED they carry
    // option and ok/error wording instead.
    Assert.Equal(labels.Split('|'), names);
  }

  [Fact]
  public void StartTypeIsRestrictedToEnableAndDisable() {
    RestrictAttribute restrict = typeof(StartNode).GetField("type").GetCustomAttribute<RestrictAttribute>();
    IList values = (IList) Call(Create<StartNode>(), restrict.MethodName);
    // The order is checked as well: ENABLE, then DISABLE.
    Assert.Equal(new object[] { ActionOnGOType.ENABLE, ActionOnGOType.DISABLE }, values.Cast<object>());
  }
}
