  /*
   * Defines an editor node that keeps end and step sounds, end and step object actions, condition
   * objects and textures, a repeat count and a step time. Create gives it one input and one output
   * port and empty lists, duplicateNode copies the settings onto a fresh node, and NodeGUI draws
   * only the end sound clip, the repeat count and the end actions.
   */
  using System.Collections.Generic;
  using NodeEditorFramework;
  using UnityEngine;
  using KigaEngine;

  [Node (false, ID, false)]
  public class WaitNode : KigaNode {

    [HideInInspector]
    public new const string ID = "WaitNode";

    //Node SIZE 
    [HideInInspector]
    public static int NODE_WIDTH = 180;

    public List<Texture2D> conditionTextures = new List<Texture2D>();
    public List<GameObject> conditionObjects = new List<GameObject>();
    public SoundActionInEvent endSound = new SoundActionInEvent ();
    public SoundActionInEvent stepSound = new SoundActionInEvent ();
    public List<ActionOnGO> endActionOnGO = new List<ActionOnGO> ();
    public List<ActionOnGO> stepActionOnGO = new List<ActionOnGO> ();
    public int repeated = 1;
    public float stepTime;
    
    [HideInInspector]
    public override string GetID {
      get {
        return ID;
      }
    }

    #region ON CREATE
    /// <summary>
    /// repeated and stepTime are not set here, so a new node keeps the field defaults 1 and 0.
    /// </summary>
    public override Node Create(Vector2 pos) {
      WaitNode node = CreateInstance<WaitNode>();
      node.rect = new Rect(pos.x, pos.y, 200, NODE_WIDTH);
      node.name = "WAIT_NODE";
      node.CreateInput("in", "KigaNode");
      node.CreateOutput("out", "KigaNode");
      node.endActionOnGO = new List<ActionOnGO>();
      node.stepActionOnGO = new List<ActionOnGO> ();
      node.conditionTextures = new List<Texture2D>();
      node.conditionObjects = new List<GameObject>();
      return node;
    }
    #endregion
    #region ON DUPLICATE
    public override Node duplicateNode(Vector2 pos) {
      // The names set in Create and here are replaced by ID as soon as NodeGUI runs.
      WaitNode node = (WaitNode)Create(pos);
      node.name = "WAIT";
      node.InitBase();
      node.repeated = repeated;
      node.endSound = new SoundActionInEvent (endSound);
      node.stepSound = new SoundActionInEvent (stepSound);
      // New lists that hold the same ActionOnGO elements as the source.
      node.endActionOnGO = new List<ActionOnGO> (endActionOnGO);
      node.stepActionOnGO = new List<ActionOnGO> (stepActionOnGO);
      // Unlike the action lists above, the condition lists go through KigaUtils.listDuplicate
      // before being wrapped in new lists.
      node.conditionObjects = new List<GameObject> (KigaUtils.listDuplicate (conditionObjects));
      node.conditionTextures = new List<Texture2D> (KigaUtils.listDuplicate (conditionTextures));
      node.stepTime = stepTime;
      return node;
    }
    #endregion
    #region NODE GUI
    public override void NodeGUI () {
      name = ID;
      SetSize ();
      GUILayout.BeginVertical ();
      GUILayout.EndVertical ();      

      GUILayout.BeginHorizontal ();
      GUILayout.BeginVertical ();
      for (int i = 0; i < Inputs.Count; i++)
        Inputs[i].DisplayLayout ();
      GUILayout.EndVertical ();

      GUILayout.BeginVertical ();
      for (int i = 0; i < Outputs.Count; i++)
        Outputs[i].DisplayLayout ();
      GUILayout.EndVertical ();       
      GUILayout.EndHorizontal ();

      GUILayout.BeginVertical ();

      endSound.audioClip = showGUIElement<AudioClip> ("Sound: ", 60, endSound.audioClip, 120);
      GUILayout.BeginHorizontal ();

      GUILayout.EndHorizontal ();

      repeated = showGUIInt ("Repeated: ", 60, repeated, 120);      

      // The returned list replaces endActionOnGO; step actions, condition lists and stepTime have
      // no field on the node.
      endActionOnGO = PairActionOnGOFields ("Actions", 70, NODE_WIDTH - 20, endActionOnGO, 1);
      
      GUILayout.EndVertical ();
    }
    public void SetSize() {
      // Fixed 250 tall and NODE_WIDTH (180) wide each pass, although Create starts the rect 200
      // wide and 180 tall.
      rect.height = 250;
      rect.width = NODE_WIDTH;
    }
    #endregion

    /// <summary>
    /// False until all inputs are ready, then the first input's float times five goes to the first
    /// output.
    /// </summary>
    public override bool Calculate() {
      if (!allInputsReady())
        return false;
      Outputs [0].SetValue<float> (Inputs [0].GetValue<float> () * 5);
      return true;
    }

    /// <summary>
    /// Only the obj of each end action is reported; conditionObjects and step actions are left out,
    /// and null objs are kept.
    /// </summary>
    public override List<GameObject> GetAllUsedGameObjects() {
      List<GameObject> list = new List<GameObject> ();

      foreach (ActionOnGO ac in endActionOnGO)
        list.Add (ac.obj);

      return list;
    }
  }
