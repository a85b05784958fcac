using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text Tool.
/// </summary>
public class TextTool : ToolBase
{
    /// <summary>
    /// The bubble.
    /// </summary>
    public GizmoBubble bubble;
    /// <summary>
    /// The text object.
    /// </summary>
    public SpriteText textObj;

    /// <summary>
    /// The validator.
    /// </summary>
    private TextValidator validator;

    /// <summary>
    /// The tap time.
    /// </summary>
    private float tapTime;

    /// <summary>
    /// The keyboard.
    /// </summary>
    public static TouchScreenKeyboard keyboard;

    /// <summary>
    /// The text bubbles.
    /// </summary>
    private List<EditObject> textBubbles = new List<EditObject>();

    /// <summary>
    /// The fit list.
    /// </summary>
    private List<GameObject> fitList = new List<GameObject>();

    /// <summary>
    /// The depth.
    /// </summary>
    private Vector3 depth = Vector3.forward * 30.0f;

    /// <summary>
    /// The background bubble.
    /// </summary>
    private GizmoBubble backgroundBubble;

    /// <summary>
    /// The starting gizmo rotation.
    /// </summary>
    private Quaternion startingGizmoRotation;

    /// <summary>
    /// The text was placed.
    /// </summary>
    public event TextPlacedEventHandler TextPlaced;

    /// <summary>
    /// Gets the elements.
    /// </summary>
    /// <value>The elements.</value>
    public override List<EditObject> Elements
    {
        get
        {
            return this.textBubbles;
        }
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>The color.</value>
    public override Color Color
    {
        get
        {
            return base.Color;
        }

        set
        {
            base.Color = value;
            // The background template exists only after the first bubble is fitted; later
            // backgrounds are cloned from it, so recoloring it recolors future bubbles.
            if (backgroundBubble != null)
            {
                backgroundBubble.SetColor(value);
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        this.ObjectParent.name = "_TextParent";

        this.validator = this.GetComponent<MessageValidator>();
    }

    /// <summary>
    /// On mouse up.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void TouchUp(ObserverTouch touch)
    {
        var position = Util.GetPointerPosition(Camera.main);

        // Vector3.zero is taken as no valid pointer position, so nothing is placed.
        if (position != Vector3.zero)
        {
            this.BeginPlacement(position);
        }
    }

    /// <summary>
    /// Ends the move.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void EndMove(ObserverTouch touch)
    {
        this.TouchUp(touch);
    }

    /// <summary>
    /// Begins the placement.
    /// </summary>
    /// <param name="position">Position.</param>
    private void BeginPlacement(Vector3 position)
    {
        // The keyboard is static and shared by every TextTool; opening it replaces any earlier
        // reference.
        keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        StartCoroutine(this.HandleKeyboard(position));
    }

    /// <summary>
    /// Places the text.
    /// </summary>
    /// <param name="txt">Text.</param>
    /// <param name="position">Position.</param>
    public void PlaceText(string txt, Vector3 position)
    {
        // Raised before the new object is registered, so the history index still points at the
        // previous entry.
        this.OnActionDone(this);
        var newText = new GameObject("Text");
        newText.transform.parent = this.ObjectParent.transform;
        var spriteText = Instantiate(this.textObj) as SpriteText;
        // Z is the GUI camera's z plus depth.z (30); with the camera at z -100, the text sits at z
        // -70.
        position.z = GUICamera.Instance.transform.position.z + this.depth.z;
        spriteText.transform.parent = newText.transform;
        spriteText.Text = txt;
        spriteText.transform.localPosition = Vector3.zero;
        // Kept hidden until FitBubble has built and placed the bubble around it.
        spriteText.renderer.enabled = false;
        this.fitList.Add(spriteText.gameObject);

        newText.transform.position = position;
        // Must exist before FitBubble, which reads this collider from the text's parent.
        newText.gameObject.AddComponent<ObserverCollider>();
        this.AddEditObject(newText.gameObject);

        // Bubble size comes from the text renderer's bounds, so the Text assignment above must
        // come first.
        this.FitBubble(spriteText.gameObject);
    }

    /// <summary>
    /// Registers the in history.
    /// </summary>
    /// <param name="editObject">Edit object.</param>
    private void RegisterInHistory(EditObject editObject)
    {
        this.textBubbles.Add(editObject);
        // New entries follow the tool's current visibility, so text placed while hidden stays
        // hidden.
        editObject.gameObject.SetActiveRecursively(isVisible);
        this.historyIndex++;
    }

    /// <summary>
    /// Posts the render handler.
    /// </summary>
    private void PostRenderHandler()
    {
        if (this.fitList.Count > 0)
        {
            // Cleared only after the loop; FitBubble must not add to fitList, or the foreach would
            // throw.
            foreach (GameObject go in this.fitList)
            {
                this.FitBubble(go);
            }

            this.fitList.Clear();
        }
    }

    /// <summary>
    /// Waits for text input.
    /// </summary>
    /// <returns>The keyboard.</returns>
    /// <param name="position">Position.</param>
    private System.Collections.IEnumerator HandleKeyboard(Vector3 position)
    {
        var displayText = string.Empty;
        // Dragging stays off while typing and is turned back on only at the end of this coroutine.
        DragObserver.Instance.enabled = false;

        // wait for keyboatd visible
        while (keyboard.active && !TouchScreenKeyboard.visible)
        {
            yield return null;
        }

        var validatorBuffer = string.Empty;
        while (keyboard.active && TouchScreenKeyboard.visible)
        {
            // Each frame the text goes through the validator and is written back only when it
            // differs.
            if (this.validator != null)
            {
                validatorBuffer = this.validator.ValidateInput(keyboard.text);
                if (!validatorBuffer.Equals(keyboard.text))
                {
                    keyboard.text = validatorBuffer;
                }
            }

            // The last text seen while the keyboard was visible; it is used after the keyboard
            // closes.
            displayText = keyboard.text;

            yield return null;
        }

        if (keyboard.done)
        {
            // if there is some text display and quit
            if (!string.IsNullOrEmpty(displayText))
            {
                // PlaceText runs before the event, so listeners see the object already added.
                this.PlaceText(displayText, position);
                this.OnTextPlaced(displayText, position);
            }
            else if (Util.IsInEditor())
            {
                // In the editor, empty input still places this fixed string and raises the event.
                this.PlaceText("testowy text", position);
                this.OnTextPlaced("testowy text", position);
            }
        }

        // The loop also ends when visibility drops while the keyboard is still active, so it is
        // closed explicitly here.
        keyboard.active = false;
        DragObserver.Instance.enabled = true;
    }

    /// <summary>
    /// Waits and fulfill the text bubble.
    /// </summary>
    /// <returns>The and fit.</returns>
    /// <param name="go">Go.</param>
    private System.Collections.IEnumerator WaitAndFit(GameObject go)
    {
        // Fitting is delayed to the end of the frame.
        yield return new WaitForEndOfFrame();
        this.FitBubble(go);
    }

    /// <summary>
    /// Fits the bubble.
    /// </summary>
    /// <param name="go">Go.</param>
    private void FitBubble(GameObject go)
    {
        // go must be the SpriteText object whose parent holds the ObserverCollider added in
        // PlaceText.
        var newText = go.transform.parent;
        var col = newText.gameObject.GetComponent<ObserverCollider>();

        var gizmo = Instantiate(this.bubble) as GizmoBubble;
        gizmo.transform.parent = newText;
        gizmo.transform.localPosition = Vector3.zero;
        // One unit larger than the text on each axis; 4x1 text gives a 5x2 bubble.
        gizmo.BorderedSize = go.renderer.bounds.size + Vector3.one;
        gizmo.GizmoHeight = newText.position.x;
        gizmo.SetColor(Color.white);

        // The first fitted gizmo is cloned once into a colored template kept under the tool; every
        // background is cloned from it.
        if (this.backgroundBubble == null)
        {
            this.backgroundBubble = Instantiate(gizmo) as GizmoBubble;
            this.backgroundBubble.transform.parent = this.transform;
            this.backgroundBubble.InitAnimationMesh();
            this.backgroundBubble.SetColor(this.Color);
        }

        var background = Instantiate(this.backgroundBubble) as GizmoBubble;
        background.transform.parent = newText;
        background.transform.localPosition = Vector3.zero;
        background.BorderedSize = gizmo.BorderedSize;
        background.GizmoHeight = newText.position.x;

        // Background exceeds the gizmo by half a unit per axis; a 5x2 bubble gives a scale of
        // (1.1, 1.25, 1).
        Vector3 scale = background.BorderedSize + Vector2.one * 0.5f;
        scale.x /= gizmo.BorderedSize.x;
        scale.y /= gizmo.BorderedSize.y;
        scale.z = 1.0f;

        // Scale and the gizmo's rotation are applied at the end of the frame by WaitAndScale.
        StartCoroutine(this.WaitAndScale(background.transform, background.gizmo.transform, gizmo.gizmo.transform, scale));

        col.ColliderSize = background.BorderedSize;

        // move to the top
        var move = Vector3.up * ((background.BorderedSize.y / 2.0f) + Mathf.Max(background.gizmo.renderer.bounds.size.y, background.gizmo.renderer.bounds.size.x));
        // Collider takes the same upward offset as the bubble, so touches hit where it is drawn; a
        // height of 2 with a 1-unit icon gives a move of 2.
        col.ColliderPos = move;
        // Depth order along z is text, then gizmo, then background, each a tenth of
        // objectZDistance further.
        gizmo.transform.localPosition = (Vector3.forward * (EditObject.objectZDistance / 10.0f)) + move;
        background.transform.localPosition = gizmo.transform.localPosition + (Vector3.forward * (EditObject.objectZDistance / 10.0f));
        go.transform.localPosition = go.transform.localPosition + move;

        go.renderer.enabled = true;
        gizmo.SetVisibility(true);
        background.SetVisibility(true);

        // Done last so all newly created children take the text's layer.
        Util.MoveToLayer(newText, newText.gameObject.layer);
    }

    /// <summary>
    /// Adds the edit object.
    /// </summary>
    /// <param name="go">Go.</param>
    private void AddEditObject(GameObject go)
    {
        var editObj = go.AddComponent<EditObject>();
        editObj.ModifyToSmallScreen = false;
        // Only editable when the tool manager reports local.
        editObj.IsEditable = toolManager.IsLocal;
        // Set before RegisterInHistory increments historyIndex, so both end equal; index 2 gives
        // ObjectId 3 and then index 3.
        editObj.ObjectId = this.historyIndex + 1;
        editObj.Edit = this.GetEdit();
        editObj.Init();
        this.RegisterInHistory(editObj);
    }

    /// <summary>
    /// Waits for end frame and scales the background.
    /// </summary>
    /// <returns>The and scale.</returns>
    /// <param name="tr">Tr.</param>
    /// <param name="gizmoBgTrans">Gizmo background transform.</param>
    /// <param name="gizmoMainTrans">Gizmo middle transform.</param>
    /// <param name="scale">Scale.</param>
    private System.Collections.IEnumerator WaitAndScale(Transform tr, Transform gizmoBgTrans, Transform gizmoMainTrans, Vector3 scale)
    {
        yield return new WaitForEndOfFrame();
        tr.localScale = scale;
        gizmoBgTrans.localRotation = gizmoMainTrans.localRotation;
    }

    #region "Menu functions"

    /// <summary>
    /// Clears the further history.
    /// </summary>
    public override void ClearFurtherHistory()
    {
        // Runs only when entries exist past historyIndex; with 5 entries and index 2, entries 3
        // and 4 are destroyed and removed.
        if (this.textBubbles != null && this.textBubbles.Count > 0 && this.historyIndex < this.textBubbles.Count - 1)
        {
            for (int i = historyIndex + 1; i < this.textBubbles.Count; i++)
            {
                Destroy(this.textBubbles[i].gameObject);
            }
            this.textBubbles.RemoveRange(historyIndex + 1, this.textBubbles.Count - (historyIndex + 1));
        }
    }

    /// <summary>
    /// Sets the state of the history.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="state">State.</param>
    protected override void SetHistoryState(int index, bool state)
    {
        this.textBubbles[index].gameObject.SetActiveRecursively(state);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        // Only entries up to historyIndex are hidden; later ones are left as they are.
        for (int i = 0; i <= this.historyIndex; i++)
        {
            this.textBubbles[i].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public override void Show()
    {
        base.Show();
        // Entries past historyIndex are not activated, so Show does not bring back undone text.
        for (int i = 0; i <= this.historyIndex; i++)
        {
            this.textBubbles[i].gameObject.SetActiveRecursively(true);
        }
    }

    #endregion

    /// <summary>
    /// Raises the text placed event.
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="position">Position.</param>
    private void OnTextPlaced(string text, Vector3 position)
    {
        if (this.TextPlaced != null)
        {
            this.TextPlaced(text, position);
        }
    }
}
