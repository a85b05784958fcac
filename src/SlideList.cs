/*
 * Keeps a row or column of touchable elements inside a fixed frame and scrolls them by drag, with
 * inertia and an elastic return past the ends. Awake gathers the children of a "Slider" container,
 * lays them out one after another through SetUpElement, and hooks the move events of the frame and
 * of each element. Drags and the SlowDown and SoftClamp coroutines only set targetPosition. Update
 * eases listPosition toward it, and ApplyPosition moves either the container or each element, then
 * raises SlideListMoved. Each element's name holds its index into elements and basePositions, so
 * add, insert and remove all rename elements. An optional decor bar shows which part of the list
 * is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SlideList : MonoBehaviour {

	public delegate void SlideListMovedHandler();
	public event SlideListMovedHandler SlideListMoved;
	
	public float space = 1.0f; //space between the elements in the list
	
	public enum Orientation { Horizontal, Vertical };
	public Orientation orientation;
	
	public enum Direction { Additive = 1, Substractive = -1 }
	public Direction direction;
	
	/// <summary>
	/// Setting the size re-lays out every element for the new frame, so writing the public field
	/// colliderSize directly skips all of this. The order matters: UpdateListSize sets the slider
	/// range that UpdateDecorSlider reads.
	/// </summary>
	public Vector3 ColliderSize {
		get { return colliderSize; }
		set
		{ 
			colliderSize = value;
			UpdateListSize();
			CalculateVisibilityRect();
			UpdateDecorSlider();
			spaceMeshFilter.sharedMesh = Util.PrepareMesh(value.x * 10.0f, value.y * 10.0f);
		}
	}
	public Vector3 colliderSize;
	
	public bool Block { get; set; }
	public bool IsMoving { get; set; }
	public bool ElementsInitialized { get; set; }
	
	/// <summary>
	/// Recomputes on each read and caches the result in listSize, which SetDecorSliderSize reads
	/// right after calling this getter in its condition.
	/// </summary>
	public float ListSize {
		get { 
			listSize = CalcListSize();
			return listSize; 
		}
	}
	float listSize;
	
	public int Count {
		get { return elements.Count; }
	}
	
	public GameObject MeshObject {
		get { return spaceMeshFilter.gameObject; }
	}
		
	float scaleFactor = 1.4f; //scaeling factor for HD screens, 1.4 is optimal (320x480*1.4 = 448x672)
	
	public GameObject decorSlider;
	float minDecorScale = 0.2f;
	
	public bool parentMode;
	public bool scaleBorderline;
	public bool blockMovementIfElementsSmallerThanList; //blocks movement if lists are smaller than one element. Currently used in mission specialcoins
	public bool sortStartingElementsByName;
	public bool scaleUpStartingElements;
	
	MeshFilter spaceMeshFilter;
	
	/// <summary>
	/// These are parallel lists: basePositions[i] is the unscrolled local position of elements[i],
	/// and that element's name is i, which ApplyPosition parses to find its entry.
	/// </summary>
	List<ObserverCollider> elements = new List<ObserverCollider>();
	List<Vector3> basePositions		= new List<Vector3>();
	
	/// <summary>
	/// listPosition is the scroll offset currently applied; targetPosition is where Update eases
	/// it, and it is set by drags, SlowDown and SoftClamp.
	/// </summary>
	Vector3 listPosition			= Vector3.zero;
	Vector3 targetPosition 			= Vector3.zero;
	
	Rect visibleArea;
	Vector2 visibleAreaCenter;
	Vector2 visibleAreaCenterLocal;
	Vector2 visibleAreaMin;
	Vector2 visibleAreaMax;
	
	ObserverCollider listCollider;
	
	Transform slider;
	Vector3 lastPosition;
	float lastTime;
	
	/// <summary>
	/// speed is the per-frame slide distance from the last drag step; below speedSlowDown inertia
	/// stops, and speedMax caps it. slideSpeedMultiplier is the current ease rate in Update,
	/// switched between slideSpeed while dragging and clampSlideSpeed while snapping back.
	/// </summary>
	float speed;
	float speedSlowDown 			= 0.05f;
	float speedMax 					= 50;
	float slideSpeedMultiplier 		= 20;
	float clampSlideSpeed			= 8;
	float slideSpeed				= 25;
	
	/// <summary>
	/// The range listPosition may rest in along the axis, set by SetSliderMinMax; one end is always
	/// 0.
	/// </summary>
	private float sliderMin;
	private float sliderMax;
	
	//ListCollider -> _________________________________Collider____________________________________
	//				  | a           b                c           d                e            |
	//				  with a as expanded mesh size on the left side,
	//				  b as colliderSize,
	//				  c as expanded mesh size on the right side,
	//				  d as ListSize,
	//				  e as expanded mesh size of list
	
	void Awake() {	
		// InitCollider runs before the decor and element setup because it may load colliderSize
		// from an existing collider, and InitElements needs the container that InitSliderObject
		// provides.
		InitSliderObject();
		InitCollider();
		SetDecorSliderSize();
		SetDecorSliderPosition();
		InitElements();
		InitMesh(); //must be called after other inits
	}
	
	void Update() {
		if(gameObject.layer != Config.GUI_LAYER)
			return;
		
		// Lerp with Time.deltaTime times a rate eases rather than moving at a fixed speed. At rate
		// 20 and 60 fps, each frame covers a third of the remaining gap, and it stops once within
		// 0.01.
		if(Mathf.Abs(listPosition[(int)orientation] - targetPosition[(int)orientation]) > 0.01f) {
			listPosition = Vector3.Lerp(listPosition, targetPosition, Time.deltaTime * slideSpeedMultiplier);
			ApplyPosition();
		}
		
		CalculateVisibilityRect();
		UpdateDecorSlider();
	}

	//is called always when a new cup/stage pops up
	public void ResetSliderPosition() {
		// Stopping the coroutines first keeps SlowDown from pushing targetPosition away again on
		// the next frame.
		StopSliderCoroutines();
		
		listPosition[(int)orientation] = 0;
		targetPosition[(int)orientation] = 0;
		ApplyPosition();
		
		CalculateVisibilityRect();
		UpdateDecorSlider();
	}
	
	/// <summary>
	/// Runs when the frame size changes. UpdateElements recalculates every base position from the
	/// new size, since the first element is placed relative to the frame edge.
	/// </summary>
	void UpdateListSize() {
		listCollider.ColliderSize = colliderSize;
		
		SetSliderMinMax();
		
		UpdateElements();
		ApplyPosition();
	}
	
	void UpdateDecorSlider() {
		SetDecorSliderSize();
		SetDecorSliderPosition();
	}
	
	void SetDecorSliderSize() {
		if(decorSlider == null)
			return;
	
		// A list that fits hides the bar. Otherwise the bar length is the frame size times the
		// visible fraction: frame 8 and list 10 give 8 * 8 / 10 = 6.4.
		if(ListSize <= ColliderSize[(int)orientation]) { 
			decorSlider.renderer.enabled = false;
			decorSlider.transform.localScale = Vector3.right;
		} else {
			decorSlider.renderer.enabled = true;
			
			Vector3 scale = decorSlider.transform.localScale; 
			
			scale[(int)orientation] = (colliderSize[(int)orientation]) * (colliderSize[(int)orientation]) / (listSize);
			
			decorSlider.transform.localScale = scale;
		}
	}
	
	void SetDecorSliderPosition() {
		if(decorSlider == null)
			return;
	
		if(ListSize <= ColliderSize[(int)orientation]) {
			decorSlider.transform.localPosition = Vector3.zero;
		} else {
			float frameSize = listCollider.ColliderSize[(int)orientation];
			float decorSliderSize = decorSlider.GetComponent<MeshRenderer>().bounds.size[(int)orientation];
			
			// min and max are the bar centre positions at the two ends of the frame, half a bar in
			// from each edge. The three-line swap without a temporary orders them so min < max
			// whichever direction is set.
			float min = gameObject.transform.position[(int)orientation] + ((int)direction * ((frameSize / 2.0f) - (decorSliderSize / 2.0f)));
			float max = min - ((int)direction * (frameSize - decorSliderSize));
			if(min > max) {
				min = min + max;
				max = min - max;
				min -= max;
			}

			Vector3 decorSliderPos = decorSlider.transform.position;
			
			float newSliderPos; 
			
			// Maps listPosition over [sliderMin, sliderMax] onto [min, max]. Additive example:
			// with sliderMin -3 and sliderMax 0, listPosition 0 gives min and -3 gives 3 * (max -
			// min) / 3 + min = max. Substractive counts from the other end of the range.
			if((int)direction < 0)
				newSliderPos = ((sliderMax - sliderMin - listPosition[(int)orientation])) * (max - min) / (sliderMax - sliderMin) + min;
			else
				newSliderPos = ((-listPosition[(int)orientation])) * (max - min) / (sliderMax - sliderMin) + min;
			
			
			// During elastic overscroll the mapped position lies beyond the track; here it may
			// pass each end by at most half a bar.
			newSliderPos = Mathf.Clamp(newSliderPos, min - (decorSliderSize / 2.0f), max + (decorSliderSize / 2.0f));
			
			// Past an end the bar shrinks. scaleValue is the smaller distance from its current
			// centre to either end, plus half its length. Doubled, it is kept between
			// minDecorScale and the current length, and the position is clamped again with the
			// shrunk size.
			if(newSliderPos > max || newSliderPos < min) {
				Vector3 scale = decorSlider.transform.localScale;
				float scaleValue = max - decorSlider.transform.position[(int)orientation] + (decorSliderSize / 2.0f);
				if(scaleValue > decorSlider.transform.position[(int)orientation] - min + (decorSliderSize / 2.0f))
					scaleValue = decorSlider.transform.position[(int)orientation] - min + (decorSliderSize / 2.0f);
				
				scale[(int)orientation] = Mathf.Clamp(scaleValue * 2.0f, minDecorScale, decorSliderSize);
				decorSlider.transform.localScale = scale;
				
				newSliderPos = Mathf.Clamp(newSliderPos, min - ((decorSliderSize - scaleValue) / 2.0f), max + ((decorSliderSize - scaleValue) / 2.0f));
			}
			
			decorSliderPos[(int)orientation] = newSliderPos;
			// ((int)orientation + 1) % 2 picks the other axis (y for Horizontal, x for Vertical);
			// along it the bar sits on the frame's positive edge.
			decorSliderPos[((int)orientation + 1) % 2] = transform.position[((int)orientation + 1) % 2]  + ColliderSize[((int)orientation + 1) % 2] / 2.0f;
			
			decorSlider.transform.position = decorSliderPos;
		}
	}
	
	/// <summary>
	/// An ObserverCollider already on the object supplies colliderSize; only a newly added one
	/// takes the inspector value.
	/// </summary>
	void InitCollider() {
		listCollider = GetComponent<ObserverCollider>();
		if(listCollider == null) {
			listCollider = gameObject.AddComponent<ObserverCollider>();
			listCollider.ColliderSize = colliderSize;
		} else {
			colliderSize = listCollider.ColliderSize;
		}
		
		listCollider.TouchDown += HandleListColliderTouchDown;
		listCollider.TouchUp += HandleListColliderTouchUp;
		listCollider.BeginMove += HandleListColliderBeginMove;
		listCollider.Moving += HandleListColliderMoving;
		listCollider.EndMove += HandleListColliderEndMove;
		
		CalculateVisibilityRect();
	}
	
	/// <summary>
	/// Children are copied first so the optional name sort can set the layout order. Elements
	/// already registered are skipped. On HD screens each starting element's collider size is
	/// multiplied by scaleFactor before layout.
	/// </summary>
	void InitElements() {
		List<Transform> children = new List<Transform>();
		
		foreach(Transform child in slider) {
			children.Add(child);
		}
		
		if(sortStartingElementsByName)
			children.Sort((a, b) => a.name.CompareTo(b.name));
		
		foreach(Transform child in children) {
			ObserverCollider element = child.GetComponent<ObserverCollider>();
			
			if(!elements.Contains(element)) {
				if(scaleUpStartingElements) {
					if(Util.IsScreenHD()) {
						element.ColliderSize = element.ColliderSize * scaleFactor;
					}
				}

				RegisterElement(element);
			}
		}
		
		// In parentMode this moves the container to listPosition; otherwise elements already sit
		// at their base positions from SetUpElement.
		ApplyPosition();
		
		ElementsInitialized = true;
	}
	
	/// <summary>
	/// Re-lays out the existing elements from scratch in the same order. The copy survives
	/// ClearContainers, and SetUpElement is used instead of RegisterElement so move handlers are
	/// not subscribed a second time.
	/// </summary>
	void UpdateElements() {
		List<ObserverCollider> elementsBuffer = new List<ObserverCollider>(elements);
		
		ClearContainers();
	
		for(int i = 0; i < elementsBuffer.Count; ++i) {
			SetUpElement(elementsBuffer[i]);
		}
	}

	void InitMesh() {
		GameObject gameObject = new GameObject("mesh");
		gameObject.transform.parent 		= transform;
		gameObject.transform.localPosition 	= Vector3.zero;
		gameObject.transform.localScale 	= Vector3.one;
		
		spaceMeshFilter 							= gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		gameObject.AddComponent(typeof(MeshRenderer));
		gameObject.renderer.enabled = false;
		
		spaceMeshFilter.sharedMesh 			= Util.PrepareMesh(ColliderSize.x * 10.0f, ColliderSize.y * 10.0f);
	}
	
	void InitSliderObject() {
		slider = transform.FindChild("Slider");
		
		if(slider == null) {
			slider = new GameObject("Slider").transform;
			slider.parent = transform;
		}
		
		// The container sits at z -0.5 relative to the list object.
		slider.localPosition = Vector3.forward * -0.5f;
	}
	
	/// <summary>
	/// Sums the element lengths along the axis, plus one gap before each element and one after the
	/// last. Three elements of length 2 with space 1 give 6 + 4 = 10; an empty list measures space.
	/// </summary>
	float CalcListSize() {
		float size 	= 0;
		
		foreach(ObserverCollider element in elements) {
			size += element.ColliderSize[(int)orientation];
		}
		
		size += space * (elements.Count + 1);

		return size;
	}

	/// <summary>
	/// max is how far the list may scroll, signed by direction. With frame 8, list 10, space 1 and
	/// Additive, max = -3, so the range is [-3, 0]; Substractive gives [0, 3]. A list shorter than
	/// the frame still gets a small range: frame 12 gives [0, 1] when Additive.
	/// </summary>
	void SetSliderMinMax() {
		listSize 	= CalcListSize();
		
		float max 	= (colliderSize[(int)orientation] - listSize - space) * (int)direction;
		
		if(max >= 0) {
			sliderMax = max;
			sliderMin = 0;
		} else {
			sliderMax = 0;
			sliderMin = max;
		}
	}
	
	/// <summary>
	/// The coroutines are started by name, which is what lets StopCoroutine with a string stop
	/// them.
	/// </summary>
	void StopSliderCoroutines() {
		StopCoroutine("SoftClamp");
		StopCoroutine("SlowDown");
	}
	
	void HandleListColliderTouchUp(ObserverTouch touch) {
	}
	
	/// <summary>
	/// A touch on the frame halts inertia or snap-back at once.
	/// </summary>
	void HandleListColliderTouchDown(ObserverTouch touch) {
		if(blockMovementIfElementsSmallerThanList)
			if(ListSize <= ColliderSize[(int)orientation])
				return;

		StopSliderCoroutines();
	}
	
	void HandleListColliderBeginMove(ObserverTouch touch) {
		if(blockMovementIfElementsSmallerThanList)
			if(ListSize <= ColliderSize[(int)orientation])
				return;

		if(Block)
			return;
		
		StopSliderCoroutines();
		
		lastPosition = Util.GetWorldPosition(GUICamera.Instance.camera);
		lastTime = Time.time;
		// Restores the fast ease rate that SoftClamp may have lowered.
		slideSpeedMultiplier = slideSpeed;
		
		IsMoving = true;
	}
	
	void HandleListColliderEndMove(ObserverTouch touch) {
		
		if(blockMovementIfElementsSmallerThanList)
			if(ListSize <= ColliderSize[(int)orientation])
				return;
		
		if(Block)
			return;
		
		// A release past either end eases back into range; inside the range, a flick at or above
		// speedSlowDown keeps sliding.
		if(listPosition[(int)orientation] < sliderMin || listPosition[(int)orientation] > sliderMax) {
			StartCoroutine("SoftClamp");
		} else {
			if(Mathf.Abs(speed) >= speedSlowDown)
				StartCoroutine("SlowDown");
		}
		
		IsMoving = false;
	}
		
	void HandleListColliderMoving(ObserverTouch touch) {
		
		if(blockMovementIfElementsSmallerThanList)
			if(ListSize <= ColliderSize[(int)orientation])
				return;
		
		if(Block)
			return;

		Vector3 position = Util.GetWorldPosition(GUICamera.Instance.camera);
		
		// offset is the pointer's move since the last event, reversed. SlideBy subtracts it, so
		// the list follows the pointer. Clamping is off, so the list can be dragged past its ends
		// until EndMove snaps it back.
		Vector3 offset = lastPosition - position;
		SlideBy(offset, false);

		lastPosition = position;
		// the distance a frame since the last move, which SlowDown slides on by each frame
		speed = offset[(int)orientation] * Time.deltaTime / (Time.time - lastTime);
		lastTime = Time.time;
		
		UpdateDecorSlider();
	}
	
	/// <summary>
	/// Only sets a clamped target and the slower ease rate clampSlideSpeed (8 against the drag rate
	/// 25); Update does the actual easing.
	/// </summary>
	IEnumerator SoftClamp() {
		float position 								= Mathf.Clamp(listPosition[(int)orientation], sliderMin, sliderMax);
		targetPosition 								= listPosition;
		targetPosition[(int)orientation]			= position;
		slideSpeedMultiplier = clampSlideSpeed;
		yield return 0;
	}
	
	/// <summary>
	/// Each frame slides by speed from the current position, clamped to the range, and then loses a
	/// twentieth of it. Speed 10 falls to 9.5, then 9.025, and drops below 0.05 after about 103
	/// frames.
	/// </summary>
	IEnumerator SlowDown() {
		speed = Mathf.Clamp(speed, -speedMax, speedMax);
		
		while(Mathf.Abs(speed) > speedSlowDown) {
			SlideBy(Vector3.one * speed, true);
			
			speed -= (speed / 20);
			
			yield return 0;
		}
	}

	/// <summary>
	/// The target is set relative to listPosition, not to the previous target, so offsets do not
	/// pile up while Update is still easing.
	/// </summary>
	void SlideBy(Vector3 offset, bool clamp) {
		targetPosition = listPosition;
		targetPosition[(int)orientation] -= offset[(int)orientation];
		
		if(clamp) {
			targetPosition[(int)orientation] 			= Mathf.Clamp(targetPosition[(int)orientation], sliderMin, sliderMax);
		}
	}
	
	void ApplyPosition() {
		// parentMode moves only the container. Otherwise each element is placed at its base plus
		// the scroll. Without scaleBorderline, an element moves only while IsInSlideArea holds, so
		// elements out of view keep the position they had.
		if(parentMode) {
			slider.localPosition = listPosition;
		}
		else {
			foreach(ObserverCollider element in elements) {
				if(element.gameObject) {
					if(scaleBorderline) {
						ScaleBorderLine(element, basePositions[int.Parse(element.name)]);
					}
					else if(IsInSlideArea(element, basePositions[int.Parse(element.name)] + listPosition)) {
						element.transform.localPosition	= basePositions[int.Parse(element.name)] + listPosition;
					}
				}
			}
		}
		
		OnSlideListMoved();
	}
	
	/// <summary>
	/// The rect is centred on the world position with colliderSize as its extents; the object's
	/// scale and rotation are not applied.
	/// </summary>
	void CalculateVisibilityRect() { //calc the visible area in world space
		Vector3 pos 			= gameObject.transform.position;
		visibleArea				= new Rect(pos.x - (colliderSize.x / 2.0f), pos.y - (colliderSize.y / 2.0f) , colliderSize.x, colliderSize.y);
		visibleAreaCenter		= new Vector2((visibleArea.xMax + visibleArea.xMin) / 2.0f, (visibleArea.yMax + visibleArea.yMin) / 2.0f);
		visibleAreaCenterLocal	= transform.InverseTransformPoint(visibleAreaCenter);
		visibleAreaMin			= new Vector2(visibleArea.xMin, visibleArea.yMin);
		visibleAreaMax			= new Vector2(visibleArea.xMax, visibleArea.yMax);
	}
	
	/// <summary>
	/// True when either end of the element, at the candidate position or at its current transform
	/// position, lies in the visible rect. Checking the current position as well means an element
	/// that is visible now still gets one more move as it scrolls out, instead of staying at the
	/// edge.
	/// </summary>
	bool IsInSlideArea(ObserverCollider element, Vector3 position) {
		Vector3 elementSize	= element.ColliderSize;
	
		Vector3 dir			= Vector3.zero;
		position			= transform.TransformPoint(position); //calc position in world space
		dir[(int)orientation] 		= 1;

		return
			visibleArea.Contains(position + dir * elementSize[(int)orientation] / 2.0f) || //check left/down end of element
			visibleArea.Contains(position - dir * elementSize[(int)orientation] / 2.0f) || //check right/up end of element
			visibleArea.Contains(element.transform.position + dir * elementSize[(int)orientation] / 2.0f) || //check element left/down truncated end
			visibleArea.Contains(element.transform.position - dir * elementSize[(int)orientation] / 2.0f); //check element right/up truncated end
	}
	
	bool IsCompletelyInSlideArea(ObserverCollider element, Vector3 position) { //checks if element fits inside the area
		Vector3 elementSize				= element.ColliderSize;
		
		Vector3 dir						= Vector3.zero;
		position						= transform.TransformPoint(position);
		dir[(int)orientation] 				= 1;
		
		Debug.DrawLine(position + dir * (elementSize[(int)orientation] / 2.0f), position - dir * (elementSize[(int)orientation] / 2.0f), Color.green);
		
		return
			visibleArea.Contains(position + dir * elementSize[(int)orientation] / 2.0f) && //check left/down end of element
			visibleArea.Contains(position - dir * elementSize[(int)orientation] / 2.0f); //check right/up end of element
	}
	
	/// <summary>
	/// True when the position lies past the visible centre along the axis, compared in local or
	/// world coordinates.
	/// </summary>
	bool IsAbove(Vector3 position, bool isLocal) { //is element truncated from the top
		if(isLocal)
			return visibleAreaCenterLocal[(int)orientation] < position[(int)orientation];
			
		return visibleAreaCenter[(int)orientation] < position[(int)orientation];
	}
	
	bool IsAbove(Vector3 position) { //is element truncated from the top
		return IsAbove(position, true);
	}
	
	/// <summary>
	/// Shrinks an element that crosses the frame edge so it stays inside. The visible length is
	/// twice the distance from the element's centre to the edge on its side: edge 5, centre 4.5 and
	/// length 2 give 1 and scale 0.5, so the element spans 4 to 5. A centre past the edge gives a
	/// negative length; the element is then pinned to the edge, scaled to zero and moved to the
	/// no-render layer.
	/// </summary>
	void ScaleElement(ObserverCollider child) {
		float elementSize 				= 0;
		float newElementPos				= 0;
		float elementPos 				= transform.TransformPoint(basePositions[int.Parse(child.name)] + listPosition)[(int)orientation]; //transfomr point to world space
		
		Vector3 printPos = visibleAreaCenter;
		printPos.z = -100;
		
		Debug.DrawLine(printPos, printPos + Vector3.up * 100, Color.yellow);
		
		if(IsAbove(basePositions[int.Parse(child.name)] + listPosition)) { //func needs local coordinates
			newElementPos	= visibleAreaMax[(int)orientation];
			elementSize 	= 2 * (visibleAreaMax[(int)orientation] - elementPos);
		} else {
			newElementPos	= visibleAreaMin[(int)orientation];
			elementSize 	= -2 * (visibleAreaMin[(int)orientation] - elementPos);
		}
		
		
		if(elementSize < 0) {
			Vector3 pos					= child.transform.position;
			pos[(int)orientation] = newElementPos;
			child.transform.position=pos; //parse into world space
			
			elementSize					= 0;
			
			if (child.gameObject.layer == Config.GUI_LAYER)
				Util.MoveToLayer(child.transform, Config.NO_RENDER_LAYER);
		}
		else {
			child.transform.localPosition	= basePositions[int.Parse(child.name)] + listPosition;
			
			// Elements return to the GUI layer only if the list itself is not on the no-render
			// layer.
			if (child.gameObject.layer == Config.NO_RENDER_LAYER  && gameObject.layer != Config.NO_RENDER_LAYER)
				Util.MoveToLayer(child.transform, Config.GUI_LAYER);
		}
		
		Vector3 scale 					= Vector3.one;
		float childSize					= child.ColliderSize[(int)orientation];
		
		if(childSize == 0)
			return; //div by zero imminent
		
		// Only the scroll axis is scaled; the other axes reset to 1.
		scale[(int)orientation]	 		= Mathf.Clamp(elementSize / childSize, 0, 1);
		child.transform.localScale		= scale;
	}
	
	/// <summary>
	/// Appends an element: it becomes a child of the container at unit scale and is laid out after
	/// the last element.
	/// </summary>
	public void Add(GameObject element) {
		ObserverCollider collider 	= element.GetComponent<ObserverCollider>();		
		element.transform.parent 	= slider;
		element.transform.localScale = Vector3.one;
		
		Vector3 localPos 			= element.transform.localPosition;
		int othreAxis 				= ((int)orientation + 1) % 2;
		localPos[othreAxis] 		= collider.ColliderSize[othreAxis] / 2.0f;
				
		RegisterElement(collider);
	}

	/// <summary>
	/// index may equal Count, which appends like Add.
	/// </summary>
	public void Insert(GameObject element, int index) {
		if(index < 0  || index > elements.Count)
			throw new System.Exception("Index out of range");
		
		element.transform.parent 	= slider;
		element.transform.localScale = Vector3.one;
		
		ObserverCollider collider	= element.GetComponent<ObserverCollider>();
		
		if(index == elements.Count) {
			RegisterElement(collider);
		} else {
			// Renaming before the lists change gives each later element its index after the
			// insert.
			NameElement(collider, index);
		
			// The new position comes from basePositions[index - 1], which the shift below leaves
			// untouched. Each later element then moves by the new element's length plus one gap,
			// in the list direction.
			Vector3 pos 				= CalculatePosition(collider, index);
			float offset 				= (space + collider.ColliderSize[(int)orientation]) * (int)direction;
			
			element.transform.localPosition = pos;
			
			for(int i = index; i < elements.Count; i++) {
				Vector3 positionBuffer 			= basePositions[i];
				positionBuffer[(int)orientation]   	= positionBuffer[(int)orientation] + offset;
				basePositions[i]				= positionBuffer;
				
				positionBuffer 					= elements[i].transform.localPosition;
				positionBuffer[(int)orientation]   	= positionBuffer[(int)orientation] + offset;
				elements[i].transform.localPosition = positionBuffer;
			}
						
			basePositions.Insert(index, pos);
			elements.Insert(index, collider);
			
			for(int i = index; i < elements.Count; i++) {
				PlaceElement(elements[i], basePositions[i]);
			}
			
			CalculateVisibilityRect();
			ApplyHandlers(collider);
			SetSliderMinMax();
		}
	}

	/// <summary>
	/// Dragging on an element scrolls the list like dragging the frame. TouchDown is not forwarded,
	/// so touching an element stops inertia only once a move begins.
	/// </summary>
	void ApplyHandlers(ObserverCollider collider) {
		collider.BeginMove += HandleListColliderBeginMove;
		collider.Moving += HandleListColliderMoving;
		collider.EndMove += HandleListColliderEndMove;
	}
	
	Vector3 CalculatePosition(ObserverCollider element) {
		return CalculatePosition(element, elements.Count);
	}
	
	/// <summary>
	/// The first element sits one gap in from the frame's starting edge: frame 8, space 1, length 2
	/// and Additive give -(4 - 1 - 1) = -2, spanning -3 to -1. Each later element follows the
	/// previous centre by a gap plus both half lengths, so a second length-2 element lands at -2 +
	/// 3 = 1.
	/// </summary>
	Vector3 CalculatePosition(ObserverCollider element, int index) {
		Vector3 position										= element.transform.localPosition;
		position[(int)orientation]								= -(colliderSize[(int)orientation] / 2.0f - space - element.ColliderSize[(int)orientation] / 2.0f) * (int)direction;
		
		if(index > 0) {
			position 												= basePositions[index - 1];			
			position[(int)orientation] 								+= (space + (elements[index - 1].ColliderSize[(int)orientation] / 2.0f) + (element.ColliderSize[(int)orientation] / 2.0f)) * (int)direction;
		}
		
		return position;
	}
	
	/// <summary>
	/// Must run before the element is added to elements: the index used is elements.Count, and
	/// basePositions gains its entry at that same index.
	/// </summary>
	void SetElementPosition(ObserverCollider element) {
		Vector3 basePosition							= CalculatePosition(element);
		basePositions.Add(basePosition);
		
		element.transform.localPosition					= basePosition;
		
		PlaceElement(element, basePosition);
	}
	
	/// <summary>
	/// The element takes the list's layer and is named with the index it is about to get before
	/// being appended.
	/// </summary>
	void SetUpElement(ObserverCollider element) {
		Util.MoveToLayer(element.transform, gameObject.layer);
		
		NameElement(element, elements.Count);
		
		SetElementPosition(element);
		
		elements.Add(element);
		
		CalculateVisibilityRect();
		SetSliderMinMax();
	}
	
	void RegisterElement(ObserverCollider element) {
		SetUpElement(element);
		ApplyHandlers(element);
	}
	
	void NameElement(ObserverCollider element, int name) {		
		element.name = name.ToString();
		
		if(name != elements.Count) {
			for(int i = name; i < elements.Count; i++) {
				elements[i].name = (i + 1).ToString();
			}
		}
	}
	
	/// <summary>
	/// Elements fully inside get full scale at base plus scroll; any other element goes through
	/// ScaleElement.
	/// </summary>
	void ScaleBorderLine(ObserverCollider element, Vector3 position) {
		if(!IsCompletelyInSlideArea(element, position + listPosition)) {
			ScaleElement(element);
		}
		else {
			if (element.gameObject.layer == Config.NO_RENDER_LAYER  && gameObject.layer != Config.NO_RENDER_LAYER)
				Util.MoveToLayer(element.transform, Config.GUI_LAYER);
			
			element.transform.localPosition = position + listPosition;
			element.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Outside scaleBorderline and parentMode, an element that would be out of view is parked just
	/// past the frame edge, on the side where its base position lies. Frame 8 and length 2 on the
	/// negative side give -4 - 1 - 0.1 = -5.1.
	/// </summary>
	void PlaceElement(ObserverCollider element, Vector3 position) {
		if(scaleBorderline) {
			ScaleBorderLine(element, position);
		}
		else if(!IsInSlideArea(element, position + listPosition) && !parentMode) {
			Vector3 elementPosition							= position;
			
			if(elementPosition[(int)orientation] < 0) {
				elementPosition[(int)orientation] = -colliderSize[(int)orientation] / 2.0f - element.ColliderSize[(int)orientation] / 2.0f - 0.1f;
			}
			else {
				elementPosition[(int)orientation] = colliderSize[(int)orientation] / 2.0f + element.ColliderSize[(int)orientation] / 2.0f + 0.1f;
			}
			
			element.transform.localPosition					= elementPosition;
		}
	}

	/// <summary>
	/// Later elements are shifted and renamed while elements still holds the removed one at index.
	/// An object not in the list is ignored. Destroy takes effect later in the frame.
	/// </summary>
	public void Remove(GameObject element) {
		ObserverCollider collider	= element.GetComponent<ObserverCollider>();
		
		int index 					= elements.IndexOf(collider);
		
		if(index >= 0) {
			RearrangeElements(index);
			
			elements.Remove(collider);
			basePositions.RemoveAt(index);
			
			Destroy(element);
			
			SetSliderMinMax();
			
			ApplyPosition();
		}
		
		if(elements.Count == 0) {
			listPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// shift is the removed element's length plus a gap. Each later element and its base position
	/// move back by it against the direction, and its name drops by one.
	/// </summary>
	void RearrangeElements(int offset) {
		float shift = elements[offset].ColliderSize[(int)orientation] + space;
		
		for(int i = offset + 1; i < elements.Count; i++) {
			Vector3 localPosition = elements[i].transform.localPosition;
			localPosition[(int)orientation] -= shift * (int)direction;
			elements[i].transform.localPosition = localPosition;
			
			elements[i].name = (i - 1).ToString();
			
			Vector3 position = basePositions[i];
			position[(int)orientation] = position[(int)orientation] - (shift * (int)direction);
			basePositions[i] = position;
		}
	}
	
	/// <summary>
	/// Destroys every element at once rather than at frame end, then empties the lists and zeroes
	/// both positions. The gameObject check skips this when the list object itself is already
	/// destroyed.
	/// </summary>
	public void Clear() {
		StopSliderCoroutines();
		
		if(gameObject) {
			for(int i = 0; i < elements.Count; i++) {
				GameObject element = elements[i].gameObject;
				elements[i] = null;
				DestroyImmediate(element);
			}
			
			ClearContainers();
			
			listPosition 								= Vector3.zero;
			targetPosition 								= Vector3.zero;
		}
		
		UpdateDecorSlider();
		
		StopAllCoroutines();
		
	}
	
	/// <summary>
	/// Only forgets the elements and resets listPosition; targetPosition and the element objects
	/// are left as they are.
	/// </summary>
	public void ClearContainers() {
		elements.Clear();
		basePositions.Clear();
		
		listPosition = Vector3.zero;
	}
	
	public void OnSlideListMoved() {
        if (SlideListMoved != null)
            SlideListMoved();
    }
}
