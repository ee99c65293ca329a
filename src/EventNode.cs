    /*
     * Defines a graph-editor node that stores the settings of one interaction step: an action type
     * plus the objects, textures, sounds and object actions it uses. The action type drives three
     * things: the node title set by SetActionType, which inspector fields the IsVisible methods
     * reveal, and, for ROUND, the repeated count derived from the destination objects and
     * isCircle. Create builds a node with ports and reset defaults, duplicateNode runs Create and
     * then copies every setting onto it, and NodeGUI redraws a compact editor on the node each
     * pass. Inspector labels come from the descriptor methods, which fall back to words split out
     * of the field name.
     */
    using System;
    using System.Collections.Generic;
    using NodeEditorFramework;
    using UnityEngine;
    using RSG;
    using AdvancedInspector;
    using NodeEditorFramework.Utilities;
    using System.Text.RegularExpressions;
    using KigaEngine;

  [Node(false, ID, false)]
  public class EventNode:KigaNode {

    /// <summary>
    /// Registered through the Node attribute and returned by GetID; the new modifier hides the ID
    /// declared on the base type.
    /// </summary>
    [HideInInspector]
    public new const string ID = "EventNode";

    //Node SIZE 
    [HideInInspector]
    public static int NODE_WIDTH = 250;

    /// <summary>
    /// Sets the node title and decides which inspector fields are shown.
    /// </summary>
    public KigaDragType actionType;
    public bool inversion;

    //LINE
    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public bool isCircle;

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public GameObject lineGameObject;

    #region ROUND FIELDS

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public bool resetSteps;

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public Color32 lineColor = new Color32 (255, 255, 255, 255);

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public float lineWidth = 0.1f;
    #endregion

    #region CHECKBOX FIELDS
    [AdvancedInspector.Inspect ("IsVisibleTextures")]
    public List<Texture2D> textures = new List<Texture2D> ();

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public List<Texture2D> activeTextures = new List<Texture2D> ();

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public List<Texture2D> deactiveTextures = new List<Texture2D> ();
    #endregion

    #region MATCH FIELDS
    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public Texture2D activeTexture;

    [AdvancedInspector.Inspect ("IsVisibleRound")]
    public Texture2D deactiveTexture;

    [AdvancedInspector.Descriptor ("srcGameObjectDescriptor")]
    public List<GameObject> srcGameObject = new List<GameObject> ();

    [AdvancedInspector.Inspect ("IsVisiblePatternGameObject")]
    public GameObject patterGameObject;

    #endregion

    //*** OTHER FIELDS
    //These are utility fields used to save specific action data
    
    [AdvancedInspector.Inspect ("IsVisibleRepeated")]
    public int repeated = 1;

    /// <summary>
    /// For ROUND its Count sets repeated: one step per destination, plus one more when isCircle is
    /// set.
    /// </summary>
    public List<GameObject> dstGameObject = new List<GameObject> ();

    public List<GameObject> fakeObjects = new List<GameObject> ();
    public SoundActionInEvent fakeSound = new SoundActionInEvent();
    public List<GameObject> notfakeObjects = new List<GameObject> ();

    [AdvancedInspector.Inspect ("IsVisiblePatternGameObject")]
    public List<GameObject> compareGameObjects = new List<GameObject> ();

    [AdvancedInspector.Descriptor ("endSoundDescriptor")]
    public SoundActionInEvent endSound = new SoundActionInEvent ();
    [AdvancedInspector.Descriptor ("stepSoundDescriptor")]
    public SoundActionInEvent stepSound = new SoundActionInEvent (); //play this sound when event failed

    [AdvancedInspector.Descriptor ("endActionOnGODescriptor")]
    public List<ActionOnGO> endActionOnGO = new List<ActionOnGO> ();
    [AdvancedInspector.Descriptor ("stepActionOnGODescriptor")]
    public List<ActionOnGO> stepActionOnGO = new List<ActionOnGO> ();
    [AdvancedInspector.Inspect ("IsVisibleDurationTime")]
    public float durationTime;

    public bool untouchObjAfterFinished = true;
    
    /// <summary>
    /// Label overrides keyed by descriptor name joined with the enum name, e.g.
    /// "endSoundDescriptor" + MATCH_DRAGGED gives the key "endSoundDescriptorMATCH_DRAGGED" and the
    /// label "Ok sound". Only MATCH_DRAGGED has entries; every other type gets the generated label
    /// from getDescName.
    /// </summary>
    private static Dictionary<string, Description> descriptions = new Dictionary<string, Description>() {
        {"stepSoundDescriptor" + KigaDragType.MATCH_DRAGGED, new Description("Error sound")},
            {"endSoundDescriptor" + KigaDragType.MATCH_DRAGGED, new Description("Ok sound")},
            {"srcGameObjectDescriptor" + KigaDragType.MATCH_DRAGGED, new Description("Options GO")},
            {"stepActionOnGODescriptor" + KigaDragType.MATCH_DRAGGED, new Description("Error action")},
            {"endActionOnGODescriptor" + KigaDragType.MATCH_DRAGGED, new Description("Ok action")}
    };

    [HideInInspector]
    public override string GetID {
      get {
        return ID;
      }
    }

    /// <summary>
    /// Stores the type and renames the node to a title for it. For ROUND it also recomputes
    /// repeated, e.g. three destinations with isCircle true give 3 + 1 = 4, so a value typed into
    /// the Repeated field is replaced on the next call. Values without a case leave name and
    /// repeated unchanged.
    /// </summary>
    public void SetActionType(KigaDragType actionType) {
      this.actionType = actionType;
      switch (actionType) {
      case KigaDragType.CLICK:
        name = "CLICK";
        break;
      case KigaDragType.DRAG_DROP:
        name = "DRAG & DROP";
        break;
      case KigaDragType.MOVE:
        name = "MOVE";
        break;
      case KigaDragType.ROUND:
        name = "ROUND";
        repeated = (dstGameObject.Count + (isCircle ? 1 : 0)) ;                
        break;
      case KigaDragType.MATCH_DRAGGED:
        name = "MATCH_DRAGGED";
        break;
      case KigaDragType.CHECKBOX:
        name = "CHECKBOX";
        break;
      default:
        break;
      }
    }      
    
    #region ON CREATE
    /// <summary>
    /// Builds a fresh node with one input and one output port of type KigaNode and resets every
    /// list and line setting. Rect takes x, y, width, height, so the node starts 200 wide and
    /// NODE_WIDTH tall until SetSize runs.
    /// </summary>
    public override Node Create(Vector2 pos) {
      EventNode node = CreateInstance<EventNode> ();
      node.rect = new Rect (pos.x, pos.y, 200, NODE_WIDTH);
      node.name = "MOVE";
      node.CreateInput ("in", "KigaNode");
      node.CreateOutput ("out", "KigaNode");
      node.dstGameObject = new List<GameObject> ();
      node.srcGameObject = new List<GameObject> ();
      node.endActionOnGO = new List<ActionOnGO> ();
      node.stepActionOnGO = new List<ActionOnGO> ();
      node.fakeObjects = new List<GameObject> ();
      node.notfakeObjects = new List<GameObject> ();
      node.textures = new List<Texture2D> ();
      node.activeTextures  = new List<Texture2D> ();    
      node.deactiveTextures = new List<Texture2D> (); 
      node.lineGameObject = null;
      node.lineColor = new Color32 (255, 255, 255, 255);
      node.lineWidth = 0.1f;
      node.resetSteps = false;  
      node.durationTime = 0;  
      node.isCircle = false;  
      node.untouchObjAfterFinished = true;
      CalculateRepatedIndex(node);
      return node;
    }

    /// <summary>
    /// Shared by Create, duplicateNode and GetAllUsedGameObjects so the ROUND count follows the
    /// current destination list; other types keep their stored repeated.
    /// </summary>
    private void CalculateRepatedIndex(EventNode node) {
      if (node.actionType == KigaDragType.ROUND)
        node.repeated = (node.dstGameObject.Count + (node.isCircle ? 1 : 0)) ;
    }
    #endregion
    #region ON DUPLICATE
    /// <summary>
    /// Create runs first to make the ports and defaults, then every field is copied over them. Each
    /// list is a new list, so adding or removing entries on the copy leaves the source node's lists
    /// alone. The line object, the pattern object and single textures are shared references.
    /// </summary>
    public override Node duplicateNode(Vector2 pos) {
      // Create supplies the ports and reset defaults; InitBase then runs on the new node before
      // its fields are overwritten.
      EventNode node = (EventNode) Create (pos);
      node.InitBase ();
      node.srcGameObject = new List<GameObject> (KigaUtils.listDuplicate (srcGameObject));
      node.dstGameObject = new List<GameObject> (KigaUtils.listDuplicate (dstGameObject));
      node.textures = new List<Texture2D> (KigaUtils.listDuplicate (textures));
      node.fakeObjects = new List<GameObject> (KigaUtils.listDuplicate (fakeObjects));
      node.notfakeObjects = new List<GameObject> (KigaUtils.listDuplicate (notfakeObjects));
      node.compareGameObjects = new List<GameObject> (KigaUtils.listDuplicate (compareGameObjects));
      node.patterGameObject = patterGameObject;
      node.repeated = repeated;
      node.actionType = actionType;
      node.endSound = new SoundActionInEvent (endSound);
      node.stepSound = new SoundActionInEvent (stepSound);
      node.fakeSound = new SoundActionInEvent(fakeSound);
      node.endActionOnGO = new List<ActionOnGO> (KigaUtils.listDuplicate (endActionOnGO));
      node.stepActionOnGO = new List<ActionOnGO> (KigaUtils.listDuplicate (stepActionOnGO));   
      node.activeTextures  = new List<Texture2D> (KigaUtils.listDuplicate (activeTextures));    
      node.deactiveTextures = new List<Texture2D> (KigaUtils.listDuplicate (deactiveTextures));    
      node.lineGameObject = lineGameObject;    
      node.lineColor = lineColor;    
      node.lineWidth = lineWidth;    
      node.resetSteps = resetSteps;
      node.inversion = inversion;
      node.activeTexture = activeTexture;
      node.deactiveTexture = deactiveTexture;
      node.durationTime = durationTime;
      node.isCircle = isCircle;
      node.untouchObjAfterFinished = untouchObjAfterFinished;
      // Runs after the copy, so for ROUND the repeated copied above is replaced by the value
      // derived from the copied dstGameObject and isCircle.
      CalculateRepatedIndex(node);
      return node;
    }
    #endregion
    #region NODE GUI
    /// <summary>
    /// Redraws the node each GUI pass: title and size first, then the ports side by side, then the
    /// action type, end sound clip, repeat count, inversion flag and end actions, each edit written
    /// straight back into its field.
    /// </summary>
    public override void NodeGUI() {
      // Uses the type from the previous pass; a new choice in the enum field below shows in the
      // title on the next pass.
      SetActionType (actionType);      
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

      actionType = showGUIEnum ("Action: ", 60f, actionType, 120f);

      endSound.audioClip = showGUIElement<AudioClip> ("Sound: ", 60, endSound.audioClip, 120);

      GUILayout.BeginHorizontal ();

      GUILayout.EndHorizontal ();
 
        repeated = showGUIInt ("Repeated: ", 60, repeated, 120);
        inversion = showGUIToggle ("Inversion: ", 60, inversion, 120);
     

      // The returned list replaces endActionOnGO, so entries added or removed in this field change
      // the stored list.
      endActionOnGO = PairActionOnGOFields ("Actions", 70, NODE_WIDTH - 20, endActionOnGO, 1);
      
      GUILayout.EndVertical ();
    }
    public void SetSize() {
      // Fixed size each pass: 320 tall and NODE_WIDTH wide, whatever the content.
      rect.height = 320;
      rect.width = NODE_WIDTH;
    }
    #endregion

    /// <summary>
    /// Returns false and writes nothing until every input is ready; then reads the first input as a
    /// float and writes five times it to the first output, e.g. 2 becomes 10.
    /// </summary>
    public override bool Calculate() {
      if (!allInputsReady())
        return false;
      Outputs [0].SetValue<float> (Inputs [0].GetValue<float> () * 5);
      return true;
    }

    /// <summary>
    /// Recomputes the ROUND count first, then gathers source objects, destination objects and the
    /// obj of each end action, in that order. Duplicates and null entries pass through as they are.
    /// </summary>
    public override List<GameObject> GetAllUsedGameObjects () {
      CalculateRepatedIndex (this);
      List<GameObject> list = new List<GameObject> ();

      list.AddRange (srcGameObject);
      list.AddRange (dstGameObject);

      foreach (ActionOnGO ac in endActionOnGO)
        list.Add (ac.obj);

      return list;
    }

    /// <summary>
    /// The IsVisible methods are named in the Inspect attributes and report whether a field is
    /// shown for the current actionType; the duration field appears for MOVE and CLICK.
    /// </summary>
    private bool IsVisibleDurationTime() {
      if (actionType == KigaDragType.MOVE || actionType == KigaDragType.CLICK)
        return true;
      return false;
    }

    private bool IsVisibleRepeated() {
      if (actionType == KigaDragType.DRAG_DROP || actionType == KigaDragType.CLICK || actionType == KigaDragType.MOVE)
        return true;
      return false;
    }

    private bool IsVisibleRound(){
      if(actionType == KigaDragType.ROUND){
        return true;
      }

      return false;
    }

    private bool IsVisiblePatternGameObject() {
      return actionType == KigaDragType.MATCH_DRAGGED;
    }

    private bool IsVisibleTextures(){
      if(actionType == KigaDragType.CHECKBOX){
        return true;
      }

      return false;
    }
  
    /// <summary>
    /// Each descriptor method is named by a Descriptor attribute and returns the label for its
    /// field under the current actionType.
    /// </summary>
    public Description stepSoundDescriptor() { return getDescName("stepSoundDescriptor", actionType); }
    public Description endSoundDescriptor() { return getDescName("endSoundDescriptor", actionType); }
    public Description srcGameObjectDescriptor() { return getDescName("srcGameObjectDescriptor", actionType); }                  
    public Description stepActionOnGODescriptor() { return getDescName("stepActionOnGODescriptor", actionType); }
    public Description endActionOnGODescriptor() { return getDescName("endActionOnGODescriptor", actionType); }

    /// <summary>
    /// A matching dictionary key wins. Otherwise the regex inserts a space before an uppercase
    /// letter that follows a non-uppercase one, between an uppercase run and the capital starting a
    /// word, and before a non-letter. For "stepActionOnGODescriptor" this gives "step Action On GO
    /// Descriptor"; " Descriptor" is removed and the first letter raised, giving "Step Action On
    /// GO".
    /// </summary>
    private static Description getDescName(string paramName, KigaDragType actionType) {
      if (descriptions.ContainsKey(paramName + actionType))
        return descriptions[paramName + actionType];

      var r = new Regex(@"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);

      string res = r.Replace(paramName, " ").Replace(" Descriptor", string.Empty);
      return new Description(UppercaseFirst(res));
    }

    /// <summary>
    /// Empty or null input returns an empty string instead of reaching s[0].
    /// </summary>
    private static string UppercaseFirst(string s)
    {
        // Check for empty string.
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // Return char and concat substring.
        return char.ToUpper(s[0]) + s.Substring(1);
    }
  }
