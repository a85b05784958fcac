/*
 * Keeps a SlideList's height within the space the GUI camera leaves, and tracks bounds covering
 * the list, an optional headline above or below it, and a strip of listSizeModifier height under
 * everything. Start collapses the list to zero height and then resizes on each menu orientation
 * fit. TryResizeList clamps the list height; the headline is then moved to the list edge, the
 * bounds are rebuilt and SizeChanged is raised with the old and new bounds sizes. ChangePosition
 * moves the whole block and rebuilds the bounds the same way without raising the event.
 */
using UnityEngine;

[RequireComponent( typeof( SlideList) )]
public class ScalingList: MonoBehaviour {
	public delegate void SizeChangedHandler( Vector3 oldSize, Vector3 newSize );
	public event SizeChangedHandler SizeChanged;

	public Bounds bounds;

	public AdditionPosition additionPosition;
	public Bounds additionBounds;
	protected Transform additionTransform;

	public bool IsMaxed {
		get;
		protected set;
	}

	public int listSizeModifier;

	protected SlideList slideList;
	
	protected void Awake() {
		slideList = GetComponent<SlideList>();
		AwakeAction();
	}

	protected virtual void AwakeAction() {
	}

	protected virtual void Start() {
		ChangeListSizeAndMoveHeadline( 0 );
		Menu.Instance.MenuFitToOrientation += HandleOrientationManagerInstanceOrientationChanged;
	}

	protected void HandleOrientationManagerInstanceOrientationChanged() {
		TryResizeList();
	}

	public void TryResizeList() {
		float height = GUICamera.Instance.camera.orthographicSize * 2;
		// Usable height is screen height minus headline, modifier and padding. For example,
		// orthographic size 5 gives height 10, and with headline height 1, modifier 2 and padding
		// p the limit is 7 - p: a shorter list keeps its size, and a longer one is capped there
		// and marked maxed.
		if( slideList.ListSize < height - additionBounds.size.y - listSizeModifier - Config.BUBBLE_PADDING ) {
			IsMaxed = false;
			ChangeListSizeAndMoveHeadline( slideList.ListSize );
		}
		else if( slideList.ListSize >= height - additionBounds.size.y - listSizeModifier - Config.BUBBLE_PADDING ) {
			IsMaxed = true;
			ChangeListSizeAndMoveHeadline( height - additionBounds.size.y - listSizeModifier - Config.BUBBLE_PADDING );
		}
	}
	
	public void ChangePosition( Vector3 position ) {
		// Shifts away from the headline's side by half its height, plus half the modifier; Above
		// with headline extents 0.5 and modifier 0 lowers the list by 0.5.
		position.y = position.y - (int)additionPosition * additionBounds.extents.y + listSizeModifier / 2f ;
		transform.position = position;
		bounds = new Bounds( transform.position, new Vector3( slideList.ColliderSize.x, slideList.ColliderSize.y, 0.1f ) );
		MoveHeadline();
		bounds.Encapsulate( additionBounds );
		AddSizeModifierBounds();
	}

	private Bounds sizeModifierBounds;
	private void AddSizeModifierBounds() {
		// A full-width strip of listSizeModifier height placed directly beneath the bottom edge of
		// the current bounds.
		sizeModifierBounds = new Bounds( bounds.center - Vector3.up * ( bounds.extents.y+ listSizeModifier / 2f ), new Vector3( bounds.size.x,  listSizeModifier, 0 ) );
		bounds.Encapsulate( sizeModifierBounds );
	}
	
	private void ChangeListSizeAndMoveHeadline( float value ) {
		Vector3 oldSize = bounds.size;
		Vector3 size = slideList.ColliderSize;
		size.y = value;
		slideList.ColliderSize = size;
		
		bounds = new Bounds( transform.position, new Vector3( slideList.ColliderSize.x, slideList.ColliderSize.y, 0.1f ) );

		// The headline must move before encapsulating, otherwise the bounds would include its old
		// position.
		MoveHeadline();
		bounds.Encapsulate( additionBounds );
		AddSizeModifierBounds();
		OnSizeChanged( oldSize, bounds.size );
	}
	
	void OnDrawGizmos() {
		Util.DrawBounds( bounds, Color.white );
		Util.DrawBounds( additionBounds, Color.red );
		Util.DrawBounds( sizeModifierBounds, Color.green );
	}
	
	private void MoveHeadline() {
		// Without a headline transform, the headline and its bounds stay where they are.
		if( additionTransform != null ) {
			Vector3 headlinePosition = additionTransform.localPosition;
			// Puts the headline centre just past the list edge: list height 6 and headline extents
			// 0.5 give y = 3.5 above or -3.5 below.
			headlinePosition.y = (int)additionPosition * ( slideList.ColliderSize.y / 2 + additionBounds.extents.y );
			additionTransform.localPosition = headlinePosition;
			// The world centre is copied so that later encapsulation uses the headline's new
			// place.
			additionBounds.center = additionTransform.position;
		}
	}
	
	private void OnSizeChanged( Vector3 oldSize, Vector3 newSize ) {
		if( SizeChanged != null ) {
			SizeChanged( oldSize, newSize );
		}
	}

	public enum AdditionPosition {
		Below = -1,
		Above = 1,
	};
}
