/*
 * A scrollable list of categories filled from CategoryLoader, which can be chained to a source
 * list. When the source's marked element changes, this list refills with the entries named by that
 * element. Tapping an entry moves the shared mark onto it: the first tap raises ElementChanged and
 * a repeat tap raises ElementSelected. Submenu state changes clear the list, and opening refills
 * it once the submenu animation ends. The objects list tracks the created ListElements, while the
 * SlideList holds their GameObjects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CategoryList : MonoBehaviour {
	public delegate void ElementChangedHandler(ListElement element);
	public delegate void ElementSelectedHandler(ListElement element);
	/// <summary>
	/// Listeners receive null on ElementChanged whenever the list is cleared or refilled, so null
	/// means nothing is marked.
	/// </summary>
	public event ElementSelectedHandler ElementSelected;
	public event ElementChangedHandler ElementChanged;

	public delegate int StringListSorter(string a, string b);
	public IComparer<Category> sorter = null;

	public CategoryList source;
	public ListElement element;
	public GameObject mark;

	public CategoryLoader.Lists listType;

	public bool isLocal = false;

	public bool autoSelectSingle = false;

	public bool deletableElements = false;

	/// <summary>
	/// This field hides the inherited Object.name and holds the key passed to CategoryLoader for
	/// the current fill.
	/// </summary>
	public string name;

	/// <summary>
	/// Entries are placed at x = textBorderX, and their collider and the mark at -textBorderX; with
	/// the default of -7 that puts them at -7 and +7.
	/// </summary>
	public float textBorderX = -7f;

	
	protected Transform slider;
	protected List<ListElement> objects = new List<ListElement>();
	protected List<Category> elements;

	public SlideList list;

    public GameObject Selected { get; private set; }
	
	protected Submenu submenu;

	protected Vector3 markVisibleScale;

	/// <summary>
	/// A move that goes more than 10 world units left and ends within this many seconds counts as a
	/// delete swipe.
	/// </summary>
	protected float swipeTime = 0.25f; 

	protected float swipeDistance = 7f;

	protected float touchTime;
	protected Vector3 startSwipe;

	public List<ListElement> Elements { get { return objects; } }


	void OnElementSelected(ListElement element)
	{
		if (ElementSelected != null)
			ElementSelected(element);
	}

	void OnElementChanged(ListElement element)
	{
		if (ElementChanged != null)
			ElementChanged (element);
	}

	protected void Awake()
	{
		// The authored scale is stored before the mark is hidden by setting its scale to zero,
		// because SetMarkVisibility restores this value.
		markVisibleScale = mark.transform.localScale;
		
		// Awake expects a Submenu on the parent; without one, the StateChange subscription below
		// fails.
		submenu = transform.parent.GetComponent<Submenu>();

		SetMarkVisibility (false);

		list = GetComponent<SlideList>();

		slider = transform.FindChild ("Slider");

		if (source != null) {
			source.ElementChanged += HandleElementChanged;
			source.ElementSelected += HandleSourceElementSelected;
		}

		submenu.StateChange += HandleSubmenuStateChange;
	}

	void HandleSubmenuStateChange(bool state)
	{
		// Both opening and closing reset the selection and empty the list; only opening refills
		// it.
		Selected = null;

		SetMarkVisibility (false);

		OnElementChanged(null);

		DisableMark ();

		list.Clear ();
		objects.Clear ();

		if (state) {
			StartCoroutine (WaitAndFill (name));
		}

		// Closing the list named "main" also resets the shop state in CategoryLoader.
		if (name == "main" && !state) {
			CategoryLoader.Instance.ResetShop();
		}
	}

	protected IEnumerator WaitAndFill(string name)
	{
		// This waits one frame at a time until the submenu animation has finished or the submenu
		// is disabled.
		while (!submenu.IsAnimatingFinished && submenu.Enabled) {
			yield return null;
		}

		FillList (name);
	}

	protected virtual void ClearAndFillList()
	{
		DisableMark ();
		
		list.Clear ();
		objects.Clear ();
		
		FillList (name);

		Selected = null;
	}

	public virtual void UpdateList()
	{
		// Only lists on the GUI layer refresh; on other layers the call does nothing.
		if (gameObject.layer == Config.GUI_LAYER) {
			ClearAndFillList ();
			OnElementChanged(null);
		}
	}

	public virtual void UpdateListBackwards()
	{
		if (gameObject.layer == Config.GUI_LAYER) {

			UpdateList ();
			
			// If the refresh leaves this list empty, the source refreshes as well, and this
			// continues up the chain.
			if (objects.Count == 0 && source != null) {
				source.UpdateListBackwards ();
			}
		
		}
	}
	
	protected virtual void FillList(string name)
	{
		this.name = name;

		if (!string.IsNullOrEmpty (name)) {
			
			// When this returns null, nothing is added here; CategoryDataLoaded refills with the
			// current name once loading ends with no error.
			elements = CategoryLoader.Instance.GetCategoryList (name, listType, isLocal, CategoryDataLoaded);

			if (elements != null) {

				if (elements.Count > 0) {

					if (sorter != null)
						elements.Sort (sorter);

					foreach (Category element in elements) {
						list.Add (CreateElement (element));
					}

				} else {

					// An empty remote "main" list shows the no-new-maps popup instead.
					if (name == "main" && !isLocal)
						Popup.Instance.DisplayMessage (PopupText.NO_NEW_MAPS);
				}

			}
		}
	}

	void CancelDataDownloadCallback ()
	{
		CategoryLoader.Instance.CancelLoading();
	}

	void CategoryDataLoaded(string error)
	{
		if (error == null) {
			FillList (name);
		} 
	}
	
	protected void HandleElementChanged(ListElement element)
	{
		DisableMark ();
		
		list.Clear ();
		objects.Clear ();
		
		if (element != null) {
			FillList (element.Name);

        } else {
            // A null source element leaves this list empty with no name.
            name = null;
        }

        // With autoSelectSingle set and exactly one entry, that entry is marked at once, which
        // raises ElementChanged with it; otherwise listeners get null.
        if (objects.Count == 1 && autoSelectSingle) {
            MarkObject(objects[0]);
        } else {
            OnElementChanged (null);
        }
	}

	protected void HandleSourceElementSelected(ListElement element)
	{
		// Selecting again in the source clears this list's mark but keeps its entries.
		if (element != null) {

			Selected = null;

			SetMarkVisibility (false);
			OnElementChanged (null);
		}
	}

	protected virtual GameObject CreateElement(Category category)
	{
		ListElement element = Instantiate (this.element) as ListElement;

		var col = element.GetComponent<ObserverCollider> ();

		col.TouchUp += HandleColTouchUp;

		ApplySwipeHandlers (col);

		// move button to left border
		var colPos = col.ColliderPos;
		colPos.x = -textBorderX;
		col.ColliderPos = colPos;

		element.Name = category.name;
		element.Color = category.color;
		
		element.transform.parent = slider;
		element.transform.localPosition = new Vector3 (textBorderX, 0, -1);
		element.transform.localScale = Vector3.one;
		
		objects.Add (element);
		
		return element.gameObject;
	}

	public virtual void RemoveElement(ListElement element)
	{
		DisableMark ();

		// Removing the last entry triggers UpdateListBackwards, which refreshes up the source
		// chain.
		objects.Remove(element);
		list.Remove(element.gameObject);

		if (objects.Count == 0) {
			UpdateListBackwards();
		}
	}

	protected void HandleColBeginMove (ObserverTouch touch)
	{
		startSwipe = Util.GetWorldPosition(GUICamera.Instance.camera);
        touchTime = Time.time;
	}

    protected void HandleColEndMove(ObserverTouch touch)
    {
        // A delete swipe needs a leftward move of over 10 units, an end within swipeTime, and
        // deletableElements set; it also marks the swiped entry.
        if ((startSwipe - Util.GetWorldPosition(GUICamera.Instance.camera)).x > 10f && Time.time - touchTime < swipeTime && deletableElements)
        {
			list.StopAllCoroutines();
            DeleteButton.Instance.ShowButton(touch.TouchCollider);

            HandleColTouchUp(touch);
            return;
        }

        // A short touch counts as a tap; longer moves that are not swipes do nothing here.
        if (Time.time - touchTime < Config.ANDROID_TAP_TIME) {
            HandleColTouchUp(touch);
            return;
        }
    }
	
	protected void ApplySwipeHandlers(ObserverCollider col)
	{
		col.BeginMove += HandleColBeginMove;
		col.EndMove += HandleColEndMove;
	}
	
	protected void HandleColTouchUp (ObserverTouch touch)
	{
		AudioManager.Instance.PlayButton (Sound.Default);

		MarkObject (touch.TouchCollider.GetComponent<ListElement>());
	}

	protected virtual void MarkObject(ListElement elem)
	{
		mark.transform.parent = elem.transform;
		mark.transform.localPosition = new Vector3(-textBorderX, 0f, 0.1f);

		// Tapping a new entry changes the selection; tapping the marked entry again raises
		// ElementSelected instead.
		if (Selected != elem.gameObject) {
			Selected = elem.gameObject;
			OnElementChanged (elem);
		} else {
			OnElementSelected(elem);
		}
			
		SetMarkVisibility (true);
	}

	protected void DisableMark ()
	{
		mark.transform.parent = transform;

		SetMarkVisibility (false);
	}

	protected void SetMarkVisibility(bool state)
	{
		// The mark is hidden by scaling it to zero rather than deactivating it; showing it
		// restores the stored scale and the GUI layer.
		if (state) {
			mark.transform.localScale = markVisibleScale;
			mark.layer = Config.GUI_LAYER;
		} else {
			mark.transform.localScale = Vector3.zero;
		}
	}
}
