using UnityEngine;

/// <summary>
/// The object's current state; KigaAnimationState shows the frame whose range holds it.
/// </summary>
public class KigaState : MonoBehaviour {
    public int state;
}

public enum KigaColidorState { NO, YES, NOT_CHANGE, BASE_ON_SPRITE }

[System.Serializable]
public class KigaAnimationStateElement {
    // Inclusive range of states this frame is shown for.
    public int myStateFrom;
    public int myStateTo;
    public Sprite sprite;
    // Take the sprite the object has at Start.
    public bool selfSprite;
    public float waitTime;
    // 0 gives back the object's first scale.
    public float scale;
    public KigaColidorState colidor2d;
}
