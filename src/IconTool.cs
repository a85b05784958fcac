/*
 * Places icons on the canvas and keeps them as this tool's undo history. A drag creates the icon
 * in BeginMove, moves it with the pointer in Moving and commits it in EndMove. A tap commits one
 * in TouchUp, and network commands call PlaceIcon with an event id. Each placement raises
 * ActionDone first, then clones the selected cached model, wraps it in an EditObject and appends
 * it to icons, advancing historyIndex. Undo and redo switch icons on and off through
 * SetHistoryState.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * This is a class that inherits from ToolBase. It is used to place icon on the screen
 */

public class IconTool : ToolBase
{
    public event IconPlacedEventHandler IconPlaced;

    public Animation2D iconModel;
    public Animation2D currentObject;

    private GameObject currentIcon;
    private List<EditObject> icons = new List<EditObject>();
    /// <summary>
    /// Holds one model per event id, built on first use by TryRegisterNewIcon. Placed icons are
    /// clones of these models.
    /// </summary>
    private Dictionary<int, Animation2D> iconModels = new Dictionary<int, Animation2D>();
    private Vector3 newIconScale = new Vector3(1.2f, 1.2f, 1f);
    private List<int> rotateWithCompass = new List<int>() { 38, 39, 40, 41, 42, 43, 44, 45 }; //IDs of icons that rotate accoriding to compass

    public override List<EditObject> Elements
    {
        get
        {
            return icons;
        }
    }

    public override Color Color
    {
        get
        {
            return base.Color;
        }
        set
        {
            base.Color = value;
            // Recolors the cached models, so icons cloned afterwards take the new color. Icons
            // already placed are not touched here.
            foreach (Animation2D item in iconModels.Values)
            {
                item.SetColor(value);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        ObjectParent.name = "_IconParent";
    }
    
    // Instead of using LineToolGL since there are basically just single clicks, the touch events are redefined
    protected override void EndMove(ObserverTouch touch)
    {
        if (currentIcon != null)
        {
            currentIcon.transform.position = Util.GetPointerPosition(Camera.main);
            FinishPlacing();
            // Unlike TouchUp, which reports the pointer position, this reports the placed
            // EditObject's Position.
            OnIconPlaced(currentObject.GetComponent<Animation2D>().CurrentEvent, currentIcon.GetComponent<EditObject>().Position);
            currentIcon = null;
        }
    }

    protected override void Moving(ObserverTouch touch)
    {
        if (currentIcon != null)
        {
            currentIcon.transform.position = Util.GetPointerPosition(GUICamera.Instance.camera);
        }
    }
    
    protected override void BeginMove(ObserverTouch touch)
    {
        Vector3 pointerPosition = Util.GetPointerPosition(Camera.main);
        // A zero vector counts as no usable pointer position, so no icon is started.
        if (pointerPosition != Vector3.zero)
        {
            currentIcon = CreateIcon(pointerPosition);
        }
    }

    protected override void TouchUp(ObserverTouch touch)
    {
        Vector3 pointerPosition = Util.GetPointerPosition(Camera.main);

        // We need to get pointer position when tool pressed is tool online - icon placed when mouse up
        if (pointerPosition != Vector3.zero)
        {
            PlaceIcon(pointerPosition);
            OnIconPlaced(currentObject.GetComponent<Animation2D>().CurrentEvent, pointerPosition);
        }
    }

    public void PlaceIcon(Vector3 position)
    {  
        currentIcon = CreateIcon(position);
        FinishPlacing();
        currentIcon = null;
    }

    private GameObject CreateIcon(Vector3 position)
    {
        // Sets z to one unit past the main camera's z, whatever z the caller passed.
        position.z = Camera.main.transform.position.z + 1f;
        // Raised before the icon exists so that History trims redo entries first. That makes
        // ClearFurtherHistory destroy undone icons and cut icons down to historyIndex + 1 before
        // the new one is appended.
        OnActionDone(this);
        GameObject newIco = Instantiate(currentObject.gameObject, position, Quaternion.identity) as GameObject;
        ObserverCollider newCollider = newIco.GetComponent<ObserverCollider>();
        // The collider is sized to the clone's renderer bounds.
        newCollider.ColliderSize = newIco.renderer.bounds.size;
        newIco.renderer.enabled = true;
        newIco.transform.parent = ObjectParent.transform;
        newIco.transform.position = position;
        newIco.transform.localScale = newIconScale;

        return newIco;
    }

    private void FinishPlacing()
    {
        AddEditObject(currentIcon); 
    }

    private void AddEditObject(GameObject newIco)
    {
        EditObject editObject = newIco.AddComponent<EditObject>();
        editObject.IsEditable = toolManager.IsLocal;
        // Matches the slot the icon takes in icons once RegisterInHistory raises historyIndex.
        // Example: with historyIndex 2 the icon gets ObjectId 3 and becomes icons[3].
        editObject.ObjectId = historyIndex + 1;
        editObject.Edit = GetEdit();
        // Compass rotation is turned on only when the current model's event id is in
        // rotateWithCompass.
        editObject.RotateWithCompass = rotateWithCompass.Contains(currentObject.CurrentEvent);
        editObject.Init();
        RegisterInHistory(editObject);
    }

    // This function is called after receiving the network command to place an icon on the screen
    public void PlaceIcon(int eventId, Vector3 position)
    {
        TryRegisterNewIcon(eventId);                    
        currentObject = iconModels[eventId];
        PlaceIcon(position);
    }

    private void TryRegisterNewIcon(int eventId)
    {
        if (!iconModels.ContainsKey(eventId))
        {
            Animation2D model = Instantiate(iconModel) as Animation2D;
            model.transform.parent = ObjectParent.transform;
            model.transform.localPosition = Vector3.zero;

            model.InitAnimationMesh();
            model.SetFrame(eventId, 0);
            model.SetColor(Color);
            iconModels[eventId] = model;
        }
    }
   
    private void RegisterInHistory(EditObject editObject)
    {
        icons.Add(editObject);
        // An icon placed while the tool is hidden starts inactive.
        editObject.gameObject.SetActiveRecursively(isVisible);
        historyIndex++;
    }

    public override void ClearFurtherHistory()
    {
        if (icons != null && icons.Count > 0 &&
            historyIndex < icons.Count - 1)
        {
            for (int i = historyIndex + 1; i < icons.Count; i++)
            {
                // The GameObjects of undone icons are destroyed before their entries are removed,
                // so they leave the scene and not just the list.
                Destroy(icons[i].gameObject);
            }

            icons.RemoveRange(historyIndex + 1, icons.Count - (historyIndex + 1));
        }
    }

    protected override void SetHistoryState(int index, bool state)
    {
        icons[index].gameObject.SetActiveRecursively(state);
    }

    public void SetObject(int eventId)
    {
        TryRegisterNewIcon(eventId);
        currentObject = iconModels[eventId];
    }

    public override void Hide()
    {
        base.Hide();
        // Only icons up to historyIndex are switched, so undone icons past it stay inactive
        // through both Hide and Show.
        for (int i = 0; i <= historyIndex; i++)
        {
            icons[i].gameObject.SetActiveRecursively(false);
        }
    }

    public override void Show()
    {
        base.Show();
        for (int i = 0; i <= historyIndex; i++)
        {
            icons[i].gameObject.SetActiveRecursively(true);
        }
    }

    private void OnIconPlaced(int eventId, Vector3 position)
    {
        if (IconPlaced != null)
        {
            IconPlaced(eventId, position);
        }
    }
}
