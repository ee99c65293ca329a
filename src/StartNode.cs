    /*
     * Defines the graph's entry node: Create gives it one output port and no input, and it stores
     * an enable or disable choice with a list of objects, which it reports as used.
     */
    using System.Collections;
    using System.Collections.Generic;

    using NodeEditorFramework;

    using UnityEngine;
    using RSG;
    using AdvancedInspector;
    using KigaEngine;


  [Node (false, ID, false)]
  public class StartNode : KigaNode {       

    public new const string ID = "StartNode";

    /// <summary>
    /// The Restrict attribute limits the inspector's choices to the two values ValidEnumValues
    /// returns: ENABLE and DISABLE.
    /// </summary>
    [Restrict("ValidEnumValues")]
    [Inspect]
    public ActionOnGOType type;

    [Collection]
    public List<GameObject> objects = new List<GameObject> ();

    public StartNode(){
    }


    public override string GetID {
      get { return ID; }
    }

    private IList ValidEnumValues() {
      return new[] { ActionOnGOType.ENABLE, ActionOnGOType.DISABLE };
    }

    #region ON CREATE
    public override Node Create (Vector2 pos) {
      StartNode node = CreateInstance<StartNode> ();
      node.rect = new Rect (pos.x, pos.y, 100, 60);
      node.name = "START";
      node.CreateOutput ("out", "KigaNode");
      return node;
    }
    #endregion
    #region ON DUPLICATE
    /// <summary>
    /// Returns null, so no copy of the start node is produced.
    /// </summary>
    public override Node duplicateNode(Vector2 pos) {
      return null;
    }
    #endregion
    #region NODE GUI
    public override void NodeGUI () {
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
    }
    #endregion

    /// <summary>
    /// Writes no output value; it only reports true once all inputs are ready.
    /// </summary>
    public override bool Calculate () {
      if (!allInputsReady ())
        return false;

      return true;
    }

    public override List<GameObject> GetAllUsedGameObjects () {
      List<GameObject> list = new List<GameObject> ();	  
      list.AddRange (objects);
      return list;
    }

  }
