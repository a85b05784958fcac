/*
 * Shared base for canvas tools: it routes canvas touch events to virtual handlers and keeps a
 * per-tool undo index over Elements. Touch handlers are attached to CanvasCollider only while the
 * tool's ToolManager is local, the tool is enabled and the submenu is in editing mode. Enabled,
 * Start and EditModeStateChanged all go through ChangeHandlerState. Derived tools raise ActionDone
 * before adding an element, and History then calls GoBack and GoForward, which move historyIndex
 * and leave visibility to SetHistoryState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
* Base class for tools. Responsible for managing basic functions of a tool, such as initialization
*/

public class ToolBase : Base, IEditable, IHistorable
{
    public event ActionDoneEventHandler ActionDone;

    public Color color;
    protected bool isVisible;
    protected History history;
    protected Edit edit;
    protected ToolManager toolManager;
    protected bool isInitialized;
    /// <summary>
    /// Index of the last shown element in Elements, with -1 meaning none. Elements after it are
    /// undone and can come back with GoForward.
    /// </summary>
    protected int historyIndex = -1;

    private bool isEnabled;
    private GameObject objectParent;

    #region Properties

    public virtual bool Enabled
    {
        get 
        {
            return isEnabled;
        }
        set
        {
            // Only a real change reaches ChangeHandlerState, so assigning the same value again
            // does not attach the handlers again.
            if (value != isEnabled)
            {
                isEnabled = value;
                ChangeHandlerState(value);
            }
        }
    }

    public virtual Color Color
    {
        get { return color; }
        set { color = value; }
    }

    /// <summary>
    /// Looks the manager up with GetComponent when no manager has been cached yet.
    /// </summary>
    public ToolManager ToolManager
    {
        get
        {
            if (toolManager == null)
            {
                toolManager = GetComponent<ToolManager>();
            }

            return toolManager;
        }
    }

    public Edit Edit
    {
        get
        {
            return GetEdit();
        }
    }

    public virtual List<EditObject> Elements
    {
        get { return null; }
    }

    protected GameObject ObjectParent   
    {
        get
        {
            if (objectParent == null)
            {
                // Created on first use as a child of this tool's transform, so everything the tool
                // spawns shares one parent.
                objectParent = new GameObject("_ObjectParent");
                objectParent.transform.parent = transform;
            }

            return objectParent;
        }
    }

    public int HistoryIndex
    {
        get { return historyIndex; }
    }

    #endregion Properties
    
    #region Unity callbacks
    
    protected virtual void Awake()
    {
        history = GetComponent<History>();
        isVisible = true;

        if (toolManager == null)
        {
            toolManager = GetComponent<ToolManager>();
        }
    }

    protected virtual void Start()
    {
        // Applies the current editing state once, then follows later changes to it.
        ChangeHandlerState(ToolSubmenu.Instance.IsEditing);
        ToolSubmenu.Instance.EditModeStateChanged += ChangeHandlerState;
    }

    private void OnDestroy()
    {
        // Skipped once the canvas collider instance is gone.
        if (CanvasCollider.Instance != null)
        {
            ChangeHandlerState(false);
        }

        if (ToolSubmenu.Instance != null)
        {
            ToolSubmenu.Instance.EditModeStateChanged -= ChangeHandlerState;
        }
    }
    #endregion
    
    #region Public functions
    
    /// <summary>
    /// Initializes this tool. Called from ToolManager
    /// </summary>
    public virtual void Init()
    {
        if (!isInitialized)
        {
            isInitialized = true;
        }
    }

    /// <summary>
    /// Sets all history elements below given index to activated and the rest
    /// to deactivated.
    /// </summary>
    public void SetHistoryIndex(int indexValue)
    {
        historyIndex = indexValue;
        // Example: with 4 elements and indexValue 1, elements 0 and 1 are shown and elements 2 and
        // 3 are hidden. A derived tool must override Elements, because the base returns null.
        for (int i = 0; i < Elements.Count; i++)
        {
            SetHistoryState(i, i <= historyIndex);
        }
    }

    #endregion

    #region Button callbacks
    
    private void ChangeHandlerState(bool state)
    {
        if (toolManager != null && toolManager.IsLocal)
        {
            // Requiring isEnabled keeps edit mode from attaching a disabled tool. Checking
            // IsEditing again means setting Enabled to true outside edit mode attaches nothing.
            if (state && isEnabled && ToolSubmenu.Instance.IsEditing)
            {
                CanvasCollider.Instance.collider.TouchUp += HandleCanvasColliderInstancecolliderTouchUp;
                CanvasCollider.Instance.collider.TouchDown += HandleCanvasColliderInstancecolliderTouchDown;
                CanvasCollider.Instance.collider.BeginMove += HandleCanvasColliderInstancecolliderBeginMove;
                CanvasCollider.Instance.collider.Moving += HandleCanvasColliderInstancecolliderMoving;
                CanvasCollider.Instance.collider.EndMove += HandleCanvasColliderInstancecolliderEndMove;
                toolManager.IsToolEnabled = true;
            }
            else
            {
                // Every path that does not attach removes the handlers. Removing a handler that is
                // not attached has no effect for C# events.
                CanvasCollider.Instance.collider.TouchUp -= HandleCanvasColliderInstancecolliderTouchUp;
                CanvasCollider.Instance.collider.TouchDown -= HandleCanvasColliderInstancecolliderTouchDown;
                CanvasCollider.Instance.collider.BeginMove -= HandleCanvasColliderInstancecolliderBeginMove;
                CanvasCollider.Instance.collider.Moving -= HandleCanvasColliderInstancecolliderMoving;
                CanvasCollider.Instance.collider.EndMove -= HandleCanvasColliderInstancecolliderEndMove;
            }
        }
    }

    private void HandleCanvasColliderInstancecolliderEndMove(ObserverTouch touch)
    {
        if (!isVisible)
        {
            return;
        }

        EndMove(touch);
    }

    private void HandleCanvasColliderInstancecolliderMoving(ObserverTouch touch)
    {
        if (!isVisible)
        {
            return;
        }

        Moving(touch);
    }

    private void HandleCanvasColliderInstancecolliderBeginMove(ObserverTouch touch)
    {
        // A start with more than one finger down is ignored. Moving, EndMove and TouchUp are still
        // forwarded.
        if (Input.touchCount > 1 || !isVisible)
        {
            return;
        }

        BeginMove(touch);
    }

    private void HandleCanvasColliderInstancecolliderTouchDown(ObserverTouch touch)
    {
        if (Input.touchCount > 1 || !isVisible)
        {
            return;
        }

        TouchDown(touch);
    }

    private void HandleCanvasColliderInstancecolliderTouchUp(ObserverTouch touch)
    {
        if (!isVisible)
        {
            return;
        }

        TouchUp(touch);
    }
    #endregion

    // Virtual functions

    protected virtual void BeginMove(ObserverTouch touch)
    {
    
    }
    
    protected virtual void Moving(ObserverTouch touch)
    {
    
    }
    
    protected virtual void EndMove(ObserverTouch touch)
    {
    
    }
    
    protected virtual void TouchUp(ObserverTouch touch)
    {
    
    }
    
    protected virtual void TouchDown(ObserverTouch touch)
    {
    
    }

    public virtual void Show()
    {
        isVisible = true;
    }

    public virtual void Hide()
    {
        isVisible = false;
    }

    protected Edit GetEdit()
    {
        if (edit == null)
        {
            // Takes the first Edit whose toolBase is an instance of this tool's runtime type. The
            // search repeats on each call until one is found and cached.
            foreach (GameObjectEdit item in GetComponents<Edit>())
            {
                if (GetType().IsInstanceOfType(item.toolBase))
                {
                    edit = item;
                    break;
                }
            }
        }

        return edit;
    }

    protected virtual void SetHistoryState(int index, bool state)
    {
    
    }

    public virtual void ClearFurtherHistory()
    {
    
    }

    public void GoBack()
    {
        if (Elements != null &&
            Elements.Count > 0 &&
            historyIndex >= 0)
        {
            // Hides first, then steps back. Example: historyIndex 2 hides element 2 and leaves
            // historyIndex at 1.
            SetHistoryState(historyIndex, false);
            historyIndex--;
        }
    }

    public void GoForward()
    {
        if (Elements != null &&
            Elements.Count > 0 &&
            historyIndex < Elements.Count - 1)
        {
            // Mirrors GoBack: historyIndex 1 becomes 2, and element 2 is shown again.
            historyIndex++;
            SetHistoryState(historyIndex, true);
        }
    }

    protected void OnActionDone(IHistorable origin)
    {
        if (ActionDone != null)
        {
            ActionDone(origin);
        }
    }
}
