/*
 * A dropdown button that keeps its option objects under one parent transform. When closed, only
 * the selected option is shown, at the parent's origin; the others are hidden and pushed back in
 * z. Opening stacks all options in a column above or below the button, according to direction.
 * Touching an option stores its list index, closes the list and raises SelectionChanged. After
 * each open or close, and after the submenu finishes animating, the bounds are recomputed and the
 * bubble is refitted to them. Awake must fill the list before CalculateBounds, because the bounds
 * enclose every option's renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropDown : Button
{
	public enum Direction
	{
		Additive = 1, Substractive = -1
	}
	public Bubble bubble;
	/// <summary>
	/// Option objects in add order; selected and the index passed to SelectionChanged are positions
	/// in this list.
	/// </summary>
	List<GameObject> elements = new List<GameObject>();

	public ObserverCollider [] extraOpenColliders;

	public float space = 1f;
	public DropDown.Direction direction;
	public Transform parent;
	public float parentYOffset = 0.4f;
	bool isOpen;
	public Submenu submenu;
	/// <summary>
	/// Index into elements of the option shown while closed.
	/// </summary>
	int selected= 0;
	public event SelectionChangedHandler SelectionChanged;
	Vector2 extraSizeDefault;
	/// <summary>
	/// While the list is open, the first extra collider is given this size so that a touch outside
	/// the options still reaches the toggle handler; Disable restores extraSizeDefault.
	/// </summary>
	readonly Vector2 extraSizeBlock = new Vector2(600f, 600f);

	protected override void Awake()
	{
		base.Awake();
		InitElements();
		CalculateBounds();
		UpdateBubble();
		// Option colliders stay off while closed, so only the button's own collider reacts until
		// Enable turns them on.
		SetColliderState(false);
		submenu.StateChange += HandleSubmenuStateChange;

		if(extraOpenColliders != null)
		{
			foreach(ObserverCollider obs in extraOpenColliders)
			{
				// The extra colliders share the button's toggle handler, so a touch-up or end of
				// drag on them opens or closes the list.
				obs.TouchUp += ColliderTouchUpHandler;
				obs.EndMove += ColliderTouchUpHandler;
			}
		}
		if(extraOpenColliders.Length > 0 && extraOpenColliders[0] != null)
		{
			extraSizeDefault = extraOpenColliders[0].ColliderSize;
		}

	}
	protected override void Start()
	{
		base.Start();
		bubble.SetVisibility(true);
		Disable();
	}
	void HandleExtraOpeners(ObserverTouch touch)
	{
		if(!isOpen)
		{
			Enable();
		}
	}
	void HandleSubmenuStateChange(bool state)
	{
		// Coroutines can only start on an active object, so the refit is skipped while this one is
		// inactive.
		if(state && gameObject.active)
		{
			StartCoroutine(WaitForSubmenuAnimationFinish());
		}
	}
	/// <summary>
	/// Polls once per frame until the submenu reports its animation is done, then refits the bounds
	/// and bubble to the new layout.
	/// </summary>
	IEnumerator WaitForSubmenuAnimationFinish()
	{
		while(!submenu.IsAnimatingFinished)
		{
			yield return null;
		}
		CalculateBounds();
		UpdateBubble();
	}
    void InitElements()
    {
        if (parent != null)
        {
            foreach (Transform child in parent)
            {
                AddElement(child.gameObject);
            }
        }
        else
        {
            // With no parent assigned, an empty holder is created as a child, raised by
            // parentYOffset and moved 0.1 toward -z.
            parent = new GameObject("parent").transform;
            parent.parent = transform;
            parent.localPosition = Vector3.zero + Vector3.up * parentYOffset - Vector3.forward*0.1f;
        }
    }

	Bounds bounds;

	private void OnDrawGizmos()
	{
		Util.DrawBounds(bounds, Color.red);
		Debug.DrawLine(bounds.max, bounds.min, Color.green);
	}

    void HandleColliderSelect(ObserverTouch touch)
    {
        AudioManager.Instance.PlayButton(Sound.Default);
        // The touched collider's object is looked up in elements, so the stored index matches the
        // event argument.
        selected = elements.IndexOf(touch.TouchCollider.gameObject);
        Disable();
        OnSelectionChanged(selected);
    }
    protected override void ColliderTouchUpHandler(ObserverTouch touch)
	{
        base.ColliderTouchUpHandler(touch);
		if(!isOpen)
		{
			Enable();
		}
		else
		{
			Disable();
		}
	}
	void CalculateBounds()
	{
		// Starts from the button's own collider box in world space and grows to enclose each
		// option's renderer bounds.
		bounds = new Bounds(collider.ColliderPos + transform.position, collider.ColliderSize);
		
		foreach (GameObject element in elements)
		{
			bounds.Encapsulate(element.GetComponent<MeshRenderer>().bounds);
		}
		if(isOpen)
		{
			// When open, the height grows by 2*space and the centre moves space units toward
			// direction, e.g. space 1 and Additive give +2 height with the centre 1 higher.
			bounds.size += Vector3.up * space * 2;
			bounds.center += Vector3.up * space * (int)direction;
		}
	}
    public void ChangeSelected(int index)
    {
        // An index at or past the end is ignored, and the previous selection is kept.
        if(index < elements.Count)
        {
            selected = index;
        }
        PutSelectedForward();
        Disable();
    }
	public void Enable()
    {
		isOpen = true;
        float ypos = 0f;
		SetColliderState(true);

		for(int i = 0; i < elements.Count; ++i)
		{
            float height = elements[i].renderer.bounds.size.y;
            if (i == 0)
            {
                // The first option starts past the button's half height plus space. Example,
                // Additive: space 1, button height 0.8, option heights 0.5 give centres at 1.65
                // and 3.15, so neighbouring centres are height+space apart.
                ypos += (int)direction * (space + collider.ColliderSize.y/2);
            }
			ypos += (int)direction * (height/2);
			Vector3 newPosition = Vector3.up * ypos;
			newPosition.z = -0.01f;
			elements[i].transform.localPosition = newPosition;
			elements[i].active = true;
			// Advances past this option's upper half and the gap, ready for the next option's half
			// height.
			ypos += (int)direction * (height/2 + space);
		}
		CalculateBounds();
        UpdateBubble();
		if(extraOpenColliders.Length > 0 && extraOpenColliders[0] != null)
		{
			extraOpenColliders[0].ColliderSize = extraSizeBlock;
		}

	}
    public void Disable()
    {
		isOpen = false;
        PutSelectedForward();
		CalculateBounds();
        UpdateBubble();
		SetColliderState(false);
		if(extraOpenColliders.Length > 0 && extraOpenColliders[0] != null)
		{
			extraOpenColliders[0].ColliderSize = extraSizeDefault;
		}
    }
	void SetColliderState(bool state)
	{
		foreach(GameObject element in elements)
		{
			element.GetComponent<ObserverCollider>().enabled = state;
		}
	}
    void PutSelectedForward()
    {
        Vector3 newPosition = Vector3.zero;
        for (int i = 0; i < elements.Count; ++i)
        {
            newPosition = Vector3.zero;
            if (i != selected)
            {
                elements[i].active = false;
                // Unselected options are hidden and also set back one unit in z behind the
                // selected one.
                newPosition.z = 1f;
            }
            else
            {
                elements[i].active = true;
            }
            elements[i].transform.localPosition = newPosition;
        }
    }
	public void AddElement(GameObject element)
	{
        Vector3 newPosition = Vector3.zero;
		if(elements.Count > 0)
		{
			newPosition.z = 1f;
			// Every option after the first is set back in z and added to the current bounds.
			bounds.Encapsulate(element.GetComponent<MeshRenderer>().bounds);
		}
        element.GetComponent<ObserverCollider>().TouchUp += HandleColliderSelect;
        // The name is the list position at add time.
        element.name = elements.Count.ToString();
        element.transform.parent = parent;
        element.transform.localPosition = newPosition;
		elements.Add(element);
		element.active = false;
	}
    void UpdateBubble()
	{
        bubble.transform.position = GetBubblePosition();
		bubble.BorderedSize = bounds.size;
	}
    Vector3 GetBubblePosition()
    {
        // Centre moved 1.2 half-depths along +z, which places it just beyond the bounds' max z
        // (centre + extents.z).
        return bounds.center + Vector3.forward * (bounds.extents.z * 1.2f);
    }
	public void RemoveElement(GameObject element)
	{
		// Each later element's index drops by one, and selection indexes refer to these positions.
		elements.Remove(element);
	}
    void OnSelectionChanged(int selected)
    {
        if (SelectionChanged != null)
            SelectionChanged(selected);
    }
    public delegate void SelectionChangedHandler(int selected);
}
