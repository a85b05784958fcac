using UnityEngine;
using System.Collections;

public class EditObject : MonoBehaviour {
    /// <summary>
    /// Shared by every instance. Each Init lowers its z by objectZDistance, so objects get distinct
    /// depths, and it returns to 48 once it falls below 15.
    /// </summary>
    protected static Vector3 depthOffset = Vector3.forward * 48;
    public static readonly float objectZDistance = 0.001f;   
    
    protected ObserverCollider collider;
    protected bool isFingerDown;
    /// <summary>
    /// Path length the finger has travelled, summed segment by segment, not its net displacement. A
    /// hold only activates editing while this is under allowedMoveDistance.
    /// </summary>
    private float moveDistance;
    private Vector3 lastPosition;
    protected bool editingEnabled;
    
    protected float defaultScaleMultiplier = 1.3f;
    
    protected Vector3 defaultScale;
    /// <summary>
    /// Core position in main-camera world space. The transform only holds this point's projection
    /// onto the GUI camera.
    /// </summary>
    protected Vector3 position;
    /// <summary>
    /// Core position when dragging began. Touch up compares the pointer's core position against it
    /// to decide whether a change should be applied.
    /// </summary>
    protected Vector3 startAnchorPosition;
    protected Vector3 objectDepthOffset;
    
    protected float offset;
    private float holdActivationTimeDefault = 0.2f;   
    private float allowedMoveDistance = 2f;
    /// <summary>
    /// Rotation in degrees for each compass map orientation. The table is indexed by the
    /// orientation's integer value, so that value must lie in 0..3.
    /// </summary>
    private float[] rotations = new float[] { 0f, 270f, 180f, 90f };   
    
    protected bool isInitialized;
    private bool isEditable = true;
    
    protected float smallScreenModifier = 1f;
    protected float colliderSizeModifier = 1.3f;
    protected bool modifyToSmallScreen = true;
    
    public virtual bool IsEditable {
        get { return isEditable; }
        // Acts only on a real change, so handlers are never added twice. InitCollider runs first
        // because this setter can run before Awake, while collider is still null.
        set { 
            if(isEditable != value) {
                InitCollider();
                if(value) {
                    ApplyColliderEventHandlers();
                } else {
                    RemoveColliderEventHandlers();
                }
                isEditable = value;
            }  
        }
    }
    
    public Vector3 Position {
        get { return position; }
    }
    
    public bool RotateWithCompass {
        get; set;
    }
    
    public int ObjectId {
        get; set;
    }
    
    public Edit Edit {
        get; set;
    }
    
    public bool IsDeleted {
        get { return gameObject.layer == Config.DELETED_LAYER; }
    }
    
    public ObserverCollider Collider {
        get { return collider; }
    }
    
    public bool ModifyToSmallScreen {
        get { return modifyToSmallScreen; }
        set { modifyToSmallScreen = value; }
    }
    
    private float HoldActivationTime {
        // Read from PlayerPrefs on every call, so a changed edit delay applies from the next
        // touch. It falls back to 0.2 seconds.
        get { return PlayerPrefs.GetFloat(PrefNamesFloat.editDelay.ToString(), holdActivationTimeDefault); }
    }
    
    protected virtual void Awake() {   
        // Collider handlers are attached only while editable. Every subscription made here is
        // removed again in OnDestroy.
        InitCollider(); 
        if(isEditable) {
            ApplyColliderEventHandlers();
        }
        Util.MoveToLayer(transform, Config.GUI_LAYER);     
        
        CameraControl.Instance.SizeChanged += HandleCameraControlInstanceSizeChanged;             
        CameraControl.Instance.PositionChanged += HandleCameraControlInstancePositionChanged;
        Compass.Instance.MapOrientationChanged += HandleCompassInstanceMapOrientationChanged;
        Menu.Instance.MenuFitToOrientation += HandleOrientationManagerInstanceOrientationChanged;             
        ToolSubmenu.Instance.EditModeStateChanged += ChangeHandlersState;
    }
    
    protected virtual void Start() {    
        // The resting scale is captured here, so the enlargement during a hold and the restore in
        // EditFinish both work from it.
        defaultScale = transform.localScale;
        Init();
    }
    
    public virtual void Init() {         
        // Guarded so that an early explicit Init call followed by Start's call lowers the shared
        // depth only once.
        if(!isInitialized) {      
            if(depthOffset.z < 15) {
                depthOffset.z = 48.0f;
            }
            // For example, the first object takes z 47.999 and the next 47.998. When the value
            // drops below 15 it restarts at 48 before the step.
            depthOffset.z = depthOffset.z - objectZDistance;
            objectDepthOffset = depthOffset;
            isInitialized = true;
            position = transform.position;
            RecalculatePosition();           
        }
    }
     
    protected virtual void OnDestroy() {
        // Each singleton is checked for null before unsubscribing, so destruction still works
        // after it is gone.
        if(CameraControl.Instance != null) {
            CameraControl.Instance.SizeChanged -= HandleCameraControlInstanceSizeChanged;
            CameraControl.Instance.PositionChanged -= HandleCameraControlInstancePositionChanged;
        }
        if(Compass.Instance != null) {
            Compass.Instance.MapOrientationChanged -= HandleCompassInstanceMapOrientationChanged;    
        }
        if(Menu.Instance != null) {
            Menu.Instance.MenuFitToOrientation -= HandleOrientationManagerInstanceOrientationChanged;  
        }  
        if(ToolSubmenu.Instance != null) {
            ToolSubmenu.Instance.EditModeStateChanged -= ChangeHandlersState;
        }
    }
    
    private void HandleOrientationManagerInstanceOrientationChanged () {
        RecalculatePosition();
    }

    private void HandleCompassInstanceMapOrientationChanged (Compass.MapOrientation orientation) {
        RecalculatePosition();
    }       
    
    protected void HandleCameraControlInstancePositionChanged(Vector3 position) {
        RecalculatePosition();
    }

    protected void HandleCameraControlInstanceSizeChanged(float ortographicSize) {
        RecalculatePosition();
    }
    
    protected void HandleColliderEndMove(ObserverTouch touch) {
        isFingerDown = false;
        // Finishes only an active edit. This turns editingEnabled off, so a later TouchUp passes
        // false to EditFinish and records nothing twice.
        if(Edit != null && editingEnabled) {
            EditFinish();
        }       
    }

    protected void HandleColliderMoving(ObserverTouch touch) {
        if(Edit != null) {
            if (editingEnabled) {
                EditMoving();
            } else {
                // Accumulates distance only before editing starts, feeding the move check in
                // MeasureHoldTime.
                moveDistance += (lastPosition - touch.LastPos).magnitude;
                lastPosition = touch.LastPos;
            }
        }
    }

    protected void HandleColliderBeginMove(ObserverTouch touch) {
        if(Edit != null) {
            // Restarts the measurement from the touch's start point, so only the path taken in
            // this gesture counts.
            moveDistance = 0;
            lastPosition = touch.StartPos;
        }
    }

    protected void HandleColliderTouchUp(ObserverTouch touch) {
        isFingerDown = false;
        if(Edit != null) {
            StopCoroutine("MeasureHoldTime");
            // A change is applied only while editing, and only when the pointer's core x or y
            // differs from startAnchorPosition. The Vector2 cast ignores z. Otherwise EditFinish
            // just restores scale and hides the delete area.
            EditFinish(editingEnabled && ((Vector2)(startAnchorPosition - CalculateCorePosition(Util.GetPointerPosition(GUICamera.Instance.camera))))
                .sqrMagnitude != 0);
        }
    }

    protected void HandleColliderTouchDown(ObserverTouch touch) {
        isFingerDown = true;
        moveDistance = 0;
        
        // A hold can only start while no edit is active and an Edit history is attached.
        if(Edit != null && !editingEnabled) {
            // measure time of holding
            StartCoroutine("MeasureHoldTime");
        }
    }
    
    protected void ChangeHandlersState(bool state) {
        // Disabling the collider stops all touch handling for this object while edit mode is off.
        collider.enabled = state;
    }
    
    private void InitSmallScreenModifier() {
        if(Screen.width < 1000 && 
           Screen.height < 1000 && ModifyToSmallScreen) {
            smallScreenModifier = 1.25f;
            transform.localScale = transform.localScale*smallScreenModifier;
        }
    }
    
    private void InitCollider() {
        // The null check keeps the 1.3 enlargement from compounding when this is called again, as
        // the IsEditable setter does.
        if(collider == null) {
            collider = GetComponent<ObserverCollider>();
            collider.ColliderSize = collider.ColliderSize*colliderSizeModifier;
        }
    }
    
    protected void ApplyColliderEventHandlers() {
        collider.TouchDown += HandleColliderTouchDown;
        collider.TouchUp += HandleColliderTouchUp;
        collider.BeginMove += HandleColliderBeginMove;
        collider.Moving += HandleColliderMoving;
        collider.EndMove += HandleColliderEndMove;
    }
    
    protected void RemoveColliderEventHandlers() {
        collider.TouchDown -= HandleColliderTouchDown;
        collider.TouchUp -= HandleColliderTouchUp;
        collider.BeginMove -= HandleColliderBeginMove;
        collider.Moving -= HandleColliderMoving;
        collider.EndMove -= HandleColliderEndMove;
    }
    
    protected virtual Vector3 EditBegin(ObserverTouch touch) {
		
        // Called with editing off, it cancels any pending hold and returns zero. Overrides receive
        // this zero as the position.
        if(!editingEnabled) {
            StopCoroutine("MeasureHoldTime");
            return Vector3.zero;
        }
        
        DeleteArea.Instance.SetVisible(true);
        Vector3 pos = Util.GetPointerPosition(GUICamera.Instance.camera, false);
        // Lifts the dragged object to GUI camera z + 10, nearer the camera than the resting depth
        // of 15 to 48 units.
        transform.position = ModifyZPositionToTop(pos);
        startAnchorPosition = position;
        return pos;
    }

    protected virtual Vector3 EditMoving() {
		
        //move object to current position
        Vector3 pos = Util.GetPointerPosition(GUICamera.Instance.camera, false);
        // A zero pointer position is treated as no pointer, so the object stays where it is.
        if(pos != Vector3.zero) {
            transform.position = ModifyZPositionToTop(pos);
            if(DeleteArea.Instance.Area.Contains(pos)) {
                DeleteArea.Instance.Higlight();
            } else {
                DeleteArea.Instance.DisableHighlight();
            }
        }
        return pos;
    }
    
    public static Vector3 ModifyZPositionToTop(Vector3 pos) {
        pos.z = GUICamera.Instance.transform.position.z + 10;
        return pos;
    }

    protected virtual Vector3 EditFinish(bool applyChange = true) {
		
        editingEnabled = false;
        Vector3 _currentPosition = Util.GetPointerPosition(GUICamera.Instance.camera, false);
        // Clears editing and restores the resting scale in every case, including when no change is
        // applied.
        transform.localScale = defaultScale;
	
        // Acts only with a real pointer position and applyChange set.
        if(_currentPosition != Vector3.zero && applyChange) { //looks like we were moving object around
            //look if it's in delete area
            if(DeleteArea.Instance.Area.Contains(_currentPosition)) {
                DeleteArea.Instance.DisableHighlight();
                // Dropped on the delete area: the object moves to the deleted layer, snaps back to
                // its stored core position and records a delete action.
                ChangeDeletedState(true);
                RecalculatePosition();
                RegisterEdit();
			} else {
				//move object to desired position and save new one
                _currentPosition = Util.GetPointerPosition(GUICamera.Instance.camera);
                // The history entry stores the old and new core positions before ApplyPosition
                // overwrites position.
                RegisterEdit(position, CalculateCorePosition(_currentPosition));
                ApplyPosition(_currentPosition);
            }
        }
        DeleteArea.Instance.SetVisible(false);
        return _currentPosition;
    }
    
    public virtual Vector3 RemoteApplyPosition(Vector3 coreBefore, Vector3 coreAfter) {
        // coreBefore is not used. coreAfter is projected to the GUI camera and converted back
        // through ApplyPosition.
        return ApplyPosition(CalculatePositionBasedOnCore(coreAfter));
    }
    
    protected Vector3 ApplyPosition(Vector3 screenPosition) { 
        Vector3 pos = position;
        // Converts a GUI-space point to a core position, stores it, reprojects the transform and
        // returns the previous core position.
        position = CalculateCorePosition(screenPosition);
        RecalculatePosition();
        return pos; 
    }
    
    public virtual Vector3 ChangeCorePosition(Vector3 newPosition) {  
        // Sets the core position directly and returns the previous one. The undo and redo code in
        // GameObjectEdit calls this.
        Vector3 pos = position;
        position = newPosition;
        RecalculatePosition();
        return pos;
    }
    
    public virtual void ChangeDeletedState(bool state) {
        int layer = Config.GUI_LAYER;
        if(state) {
            layer = Config.DELETED_LAYER;
        }
        // IsDeleted reads the layer back, so the layer itself is the only record of deletion.
        Util.MoveToLayer(transform, layer);
    }
    
    protected IEnumerator MeasureHoldTime() {
        float startTime = Time.time;
        
        float activationTime = HoldActivationTime; 
        // Polls once per frame and stops early if the finger lifts.
        while(isFingerDown && (Time.time - startTime) < activationTime) {
            yield return 0;
        }
        // With the 0.2 s default, a finger held for 0.25 s that moved 1.5 units starts editing.
        // One that moved 3 units, or lifted at 0.1 s, does not.
        if(isFingerDown && (Time.time - startTime) >= activationTime && moveDistance < allowedMoveDistance) {
            editingEnabled = true;
            transform.localScale = defaultScale*defaultScaleMultiplier;
            EditBegin(null);       
        }
    }
    
    protected virtual void RegisterEdit(Vector3 previousPosition, Vector3 currentPosition) {
        Edit.RegisterEdit(ObjectId, previousPosition, currentPosition);
    }
    
    protected virtual void RegisterEdit() {
        Edit.RegisterEdit(ObjectId);
    }
    
    protected bool IsInDeleteArea(Vector3 position) {
        return false;        
    }
    
    protected virtual void RecalculateRotation() {
        if(RotateWithCompass) {
            // For example, orientation value 1 gives a rotation of 270° about z.
            transform.localRotation = Quaternion.Euler(Vector3.forward*rotations[(int)Compass.Instance.MapOrient]);
        }
	}
    
    protected virtual Vector3 RecalculatePosition() {
        RecalculateRotation();
		// Main-camera world position goes to screen space and then into GUI-camera world space. z
		// is replaced by the GUI camera's z plus this object's depth offset.
		Vector3 screenPosition = GUICamera.Instance.camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
	    screenPosition.z = (GUICamera.Instance.transform.position + objectDepthOffset).z;
		
	    transform.position = screenPosition;			
		return screenPosition;
	}
	
	public static Vector3 CalculateCorePosition(Vector3 cursorPosition)	{
	    // The inverse mapping: GUI world to screen to main-camera world, with z pinned to the main
	    // camera's z.
	    Vector3 corePosition = Camera.main.ScreenToWorldPoint(GUICamera.Instance.camera.WorldToScreenPoint(cursorPosition));
	    corePosition.z = Camera.main.transform.position.z;
		return corePosition;
	}
    
    public static Vector3 CalculatePositionBasedOnCore(Vector3 corePos) {
        Vector3 newPos = GUICamera.Instance.camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(corePos));
        // Unlike RecalculatePosition, no depth offset is added, so z equals the GUI camera's own
        // z.
        newPos.z = GUICamera.Instance.transform.position.z;
        return newPos;
    }
}
