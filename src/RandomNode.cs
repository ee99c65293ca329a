    /*
     * Defines an editor node that keeps three editable lists (source objects, position objects and
     * textures) plus two flags, and reports only the source objects as used. Create gives it one
     * input and one output port and empty lists, duplicateNode copies the lists and flags onto a
     * fresh node, and NodeGUI draws the lists and the one-texture flag on the node each pass.
     */
    using System.Collections.Generic;
    using NodeEditorFramework;
    using UnityEngine;
    using RSG;
    using AdvancedInspector;
    using NodeEditorFramework.Utilities;
    using KigaEngine;

  [Node(false, ID, false)]
  public class RandomNode:KigaNode {

    [HideInInspector]
    public new const string ID = "RandomNode";

    //Node SIZE 
    [HideInInspector]
    public static int NODE_WIDTH = 250;

    public List<GameObject> randomObjects = new List<GameObject> ();
    public List<GameObject> randomPositions = new List<GameObject> ();
    public List<Texture2D> randomTextures = new List<Texture2D> ();
    public bool oneTexturePerGO = false;
    public bool deactiviteHidden = false;
    
    [HideInInspector]
    public override string GetID {
      get {
        return ID;
      }
    }
    
    #region ON CREATE
    /// <summary>
    /// The title set here, "WAIT_NODE", and the "WAIT" set in duplicateNode last only until
    /// NodeGUI, which sets name to ID on every pass.
    /// </summary>
    public override Node Create (Vector2 pos) {
      RandomNode node = CreateInstance<RandomNode> ();
      node.rect = new Rect (pos.x, pos.y, 200, NODE_WIDTH);
      node.name = "WAIT_NODE";
      node.CreateInput ("in", "KigaNode");
      node.CreateOutput ("out", "KigaNode");
      node.oneTexturePerGO = false;
      node.randomObjects = new List<GameObject> ();
      node.randomPositions = new List<GameObject> ();
      node.randomTextures = new List<Texture2D> ();
      node.deactiviteHidden = false;
      return node;
    }
    #endregion
    #region ON DUPLICATE
    public override Node duplicateNode (Vector2 pos) {
      RandomNode node = (RandomNode) Create (pos);
      node.name = "WAIT";
      node.InitBase ();
      node.oneTexturePerGO = oneTexturePerGO;
      node.randomObjects = new List<GameObject> (KigaUtils.listDuplicate (randomObjects));
      node.randomPositions = new List<GameObject> (KigaUtils.listDuplicate (randomPositions));
      node.randomTextures = new List<Texture2D> (KigaUtils.listDuplicate (randomTextures));
      // Copied here, but NodeGUI draws no field for deactiviteHidden.
      node.deactiviteHidden = deactiviteHidden;
      return node;
    }
    #endregion
    #region NODE GUI
    public override void NodeGUI () {
      name = ID;
      SetSize ();
      GUILayout.BeginVertical ();
        // Each ObjectFields call returns the edited list, which replaces the stored one; the ports
        // are drawn between the object lists and the texture list.
        randomObjects = ObjectFields<GameObject> ("src:", 20, 160, randomObjects);
        randomPositions = ObjectFields<GameObject> ("positions:", 60, 100, randomPositions);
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
      oneTexturePerGO = showGUIToggle ("Only one texture per GO: ", 160, oneTexturePerGO, 120);

      randomTextures = ObjectFields<Texture2D> ("texx: ", 60, 120, randomTextures);

      GUILayout.BeginHorizontal ();
      GUILayout.EndHorizontal ();
      GUILayout.EndVertical ();
    }
    public void SetSize() {
      // Fixed 200 tall and NODE_WIDTH wide each pass, while the Rect from Create starts 200 wide
      // and NODE_WIDTH tall.
      rect.height = 200;
      rect.width = NODE_WIDTH;
    }
    #endregion

    /// <summary>
    /// False until all inputs are ready, then the first input as a float times five goes to the
    /// first output.
    /// </summary>
    public override bool Calculate() {
      if (!allInputsReady ())
        return false;
      Outputs [0].SetValue<float> (Inputs [0].GetValue<float> () * 5);
      return true;
    }

    /// <summary>
    /// Positions and textures are not reported; only randomObjects goes into the list, with nulls
    /// and duplicates kept.
    /// </summary>
    public override List<GameObject> GetAllUsedGameObjects() {
      List<GameObject> list = new List<GameObject> ();

      list.AddRange (randomObjects);

      return list;
    }
  }
