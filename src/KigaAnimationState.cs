/*
 * Drives a sprite, its scale and its 2D colliders from the integer state of a KigaState component
 * on the same object. Each frame, Update reads that state and applies every frame entry whose
 * inclusive range holds it, once the entry's wait has passed since the state changed. Start first
 * copies the renderer's sprite into entries marked selfSprite. When the shown sprite's name
 * matches deactivateWhenTexture, the object is passed to KigaUtils.deactivate instead.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class KigaAnimationState : MonoBehaviour {

    public List<KigaAnimationStateElement> frames = new List<KigaAnimationStateElement>();

	[HideInInspector]
	public int laststate;

	[HideInInspector]
	public float nextStateTime;

	/// <summary>
	/// Local x scale read on the first Update; 0 means not yet read, so a true x scale of 0 is read
	/// again each frame.
	/// </summary>
	private float initialScale;

    public Texture2D deactivateWhenTexture;

    // Use this for initialization
    void Start () {

        foreach (var frame in frames)
        {
            if (frame.selfSprite)
            {
                SpriteRenderer spriteRenderer = (SpriteRenderer) GetComponent("SpriteRenderer");


                if (spriteRenderer != null)
                   frame.sprite = spriteRenderer.sprite;
            }

        }
    }

    /// <summary>
    /// Returns the texture of the first entry whose range holds the state. It returns null when
    /// that entry has no sprite, without checking later entries, and null when no entry matches.
    /// </summary>
    public Texture2D findNextTexture(int state)
    {
        foreach (var frame in frames)
        {
            if (frame.myStateFrom <= state && frame.myStateTo >= state)
            {
                if (frame.sprite != null)
                {
                    return frame.sprite.texture;
                }
                else
                {
                    return null;
                }
            }

        }
        return null;
    }

    private bool shouldBeDeactivated() {
        if (deactivateWhenTexture == null) {
            return false;
        }

        Sprite currentSprite = GetComponent<SpriteRenderer>().sprite;
        // The match is by name, so any sprite sharing the texture's name counts.
        if (currentSprite != null && currentSprite.name == deactivateWhenTexture.name) {
            return true;
        }
        return false;
    }

	// Update is called once per frame
	void Update () {

        if(shouldBeDeactivated()) {
            KigaUtils.deactivate(gameObject);
            return;
        }


		if(initialScale == 0)
		{
			initialScale = GetComponent<Transform>().localScale.x;
		}

		KigaState kigaState = (KigaState) GetComponent("KigaState");

		if (kigaState != null)
        {
			// transform state
            int state = kigaState.state;
            foreach (var frame in frames)
            {
                if (frame.myStateFrom <= state && frame.myStateTo >= state)
                {
					// Example: the state goes from 1 to 2 at time 5.0 and the entry waits 0.5, so
					// nextStateTime becomes 5.5 and nothing is applied before then. Only the first
					// matching entry resets the timer, so overlapping entries share its wait.
					if(state != laststate)
					{
						laststate = state;
						nextStateTime = Time.time + frame.waitTime;
					}
					if(Time.time < nextStateTime)
					{
						continue;
					}

					// Every matching entry is applied in list order, so the last one wins.
					GetComponent<SpriteRenderer>().sprite = frame.sprite;

					// scale transform
					if(frame.scale != 0f)
					{
						// A scale of 0 means the entry keeps the scale read at the start.
						GetComponent<Transform>().localScale = new Vector3(frame.scale, frame.scale, frame.scale);
					}
					else
					{
						GetComponent<Transform>().localScale = new Vector3(initialScale, initialScale, initialScale);
					}
					

					BoxCollider2D box = (BoxCollider2D) GetComponent("BoxCollider2D");

					if (box != null)
					{
						// NOT_CHANGE leaves the collider as it is. BASE_ON_SPRITE enables it only
						// when the entry has a sprite, and any other value disables it. The
						// polygon and circle colliders below follow the same rules.
						if (frame.colidor2d == KigaColidorState.NO)
						{
							box.enabled = false;
						}else if(frame.colidor2d == KigaColidorState.YES)
						{
							box.enabled = true;
						}
						else if (frame.colidor2d == KigaColidorState.NOT_CHANGE)
						{
							 
						}
						else if (frame.sprite != null && frame.colidor2d == KigaColidorState.BASE_ON_SPRITE)
						{
							box.enabled = true;
						}
						else {
							box.enabled = false;
						}
					}


					PolygonCollider2D poligon = (PolygonCollider2D) GetComponent("PolygonCollider2D");

					if (poligon != null)
					{
						if (frame.colidor2d == KigaColidorState.NO)
						{
							poligon.enabled = false;
						}
						else if (frame.colidor2d == KigaColidorState.YES)
						{
							poligon.enabled = true;
						}
						else if (frame.colidor2d == KigaColidorState.NOT_CHANGE)
						{
							 
						}
						else if (frame.sprite != null && frame.colidor2d == KigaColidorState.BASE_ON_SPRITE)
						{
							poligon.enabled = true;
						}
						else 
						{
							poligon.enabled = false;
						}
					}
	
					CircleCollider2D circle = GetComponent<CircleCollider2D>();

	                if (circle != null)
	                {
	                    if (frame.colidor2d == KigaColidorState.NO)
	                    {
	                        circle.enabled = false;
	                    }
	                    else if (frame.colidor2d == KigaColidorState.YES)
	                    {
	                        circle.enabled = true;
	                    }
	                    else if (frame.colidor2d == KigaColidorState.NOT_CHANGE)
	                    {
	                         
	                    }
	                    else if (frame.sprite != null && frame.colidor2d == KigaColidorState.BASE_ON_SPRITE)
	                    {
	                        circle.enabled = true;
	                    }
	                    else 
	                    {
	                        circle.enabled = false;
	                    }
	                }

                }

            }
        }


	}

    
}
