using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Submenu : MonoBehaviour {

    public delegate void StateChangeHandler(bool state);

    public event StateChangeHandler StateChange;

    public delegate void WindowResizeHandler();

    public event WindowResizeHandler WindowResize;

    public static GizmoBubble bubble;

    public Vector3 margin;

    public bool AutofitBubble
    {
        get;
        set;
    }
    public bool Enabled
    {
        get;
        private set;
    }
    public ObserverCollider ButtonCollider
    {
        get;
        set;
    }
    public bool IsAnimating
    {
        get;
        private set;
    }
    public bool IsAnimatingFinished
    {
        get;
        private set;
    }

    private float animateSpeed = 2.5f;
    private float contentMultiplier = 1.5f;
    private Vector3 smallScale = Vector3.one * 0.01f;

    private int animCounter;
    private List<Transform> children = new List<Transform>(); // Contains all submenu's children

    private Vector3[] positions; // an array with children positions in left submenu
    private Bounds bounds;
    private Vector3 startLocalPosition;

    private void Awake()
    {
        // Kept so FitToWindow can return the submenu to its original height.
        startLocalPosition = transform.localPosition;
        InitBubble();
        // Add children to list
        foreach (Transform child in transform)
        {
            children.Add(child);
        }

        InitPositions();
        // The extra last slot holds the submenu's own position; AnimateContent and FitToWindow use
        // index children.Count for it.
        positions[children.Count] = transform.localPosition;
    }

    private void Update()
    {
        // Auto-fitting is skipped while animations run, so resizing does not fight the moving
        // content.
        if (Enabled && !IsAnimating && AutofitBubble)
        {
            ResizeWindowToContent();
        }
    }

    /// <summary>
    /// Initialise bubble object
    /// </summary>
    private void InitBubble()
    {
        if (bubble == null)
        {
            // The bubble is static and shared by every submenu; it is looked up once by the
            // "MainBubble" tag.
            bubble = GameObject.FindWithTag("MainBubble").GetComponent<GizmoBubble>();
        }
    }

    /// <summary>
    /// Initializes children positions.
    /// </summary>
    private void InitPositions()
    {
        positions = new Vector3[children.Count + 1];
        for (int i = 0; i < children.Count; ++i)
        {
            positions[i] = children[i].localPosition;
        }
    }

    /// <summary>
    /// Turns on/off left submenu with animations.
    /// </summary>
    /// <param name="state"> True - turns on, false - turns off
    /// <see cref="bool"/>
    /// </param>
    /// <param name="turnOffBubble"> True - turns off shader bubble on submenu close.
    /// <see cref="bool"/>
    /// </param>
    public void SetState(bool state, bool turnOffBubble)
    {
        StartCoroutine(WaitAndSetState(state, turnOffBubble));
    }

    /// <summary>
    /// Wait a frame and set submenu state. This frame is used to allow a button to end
    /// his turning off animation.
    /// </summary>
    /// <param name="state">True - turns on, false - turns off.
    /// <see cref="bool"/> </param>
    /// <param name="turnOffBubble"> True - turns off shader bubble on submenu close.
    /// <see cref="bool"/>
    /// </param>
    private IEnumerator WaitAndSetState(bool state, bool turnOffBubble)
    {
        // Waiting for the end of the frame lets the pressed button finish its own turn-off
        // animation first.
        yield return new WaitForEndOfFrame();
        SetStateNow(state, turnOffBubble, false);
        yield return 0;
    }

    public void SnapState(bool state, bool turnOffBubble)
    {
        // Applies the state at once without animations, and StateChange is not raised.
        SetStateNow(state, turnOffBubble, true);
    }

    /// <summary>
    /// Turns on/off left submenu with animations.
    /// </summary>
    /// <param name="state"> True - turns on, false - turns off
    /// <see cref="bool"/>
    /// </param>
    /// <param name="turnOffBubble"> True - turns off shader bubble on submenu close.
    /// <see cref="bool"/>
    /// </param>
    private void SetStateNow(bool state, bool turnOffBubble, bool skipAnimations) 
    {
        Enabled = state;

        if (!state)
        {
            Util.MoveToLayer(transform, Config.NO_RENDER_LAYER);
        }
        else
        {
            Util.MoveToLayer(transform, Config.GUI_LAYER);
        }

        if (state)
        {
            FitToWindow();
            // A hidden bubble means the menu is opening from closed; a visible one means another
            // member button switched content.
            if (!bubble.IsVisible) // Open menu
            {
                AnimatingStarted();

                bubble.SetVisibility(true);

                Vector3 bubblePos = GetBubblePosition();
                // The target is taken before the offset, so content and bubble start a tenth of
                // the screen width to the left and slide into place.
                Vector3 contentPos = transform.localPosition;

                bubblePos.x -= Config.SCREEN_WIDTH / 10;
                bubble.transform.position = bubblePos;
                transform.localPosition = new Vector3(transform.localPosition.x - Config.SCREEN_WIDTH / 10,
                                                         transform.localPosition.y,
                                                         transform.localPosition.z);

                bubble.BorderedSize = bounds.size + margin * 2;
                bubble.GizmoHeight = ButtonCollider.transform.position.y;

                StartCoroutine(MoveTo(AnimationId.SubmenuOnMoveContentAnimation, transform, contentPos, animateSpeed * contentMultiplier, skipAnimations));

            }
            else // Member button was pressed and submenu is already turned on
            {
                AnimateContent(skipAnimations);
                bubble.ScaleTo(bounds.size + margin * 2, 8, ButtonCollider.transform.position.y);
            }

            // In both cases the bubble is moved to the final content bounds.
            StartCoroutine(MoveTo(AnimationId.SubmenuOnMoveBubbleAnimation, bubble.transform, GetBubblePosition(), animateSpeed * contentMultiplier, skipAnimations));
        }
        else // Off menu
        {
            // Finished is cleared on close, so a later open reports completion only when its own
            // animations end.
            IsAnimatingFinished = false;
            if (turnOffBubble)
            {
                bubble.SetVisibility(false);
                bubble.Reset();
            }
        }

        if (!skipAnimations)
        {
            OnStateChange(state);
        }
    }

    /// <summary>
    /// A coroutine used to interpolate submenu bounds while animating.
    /// </summary>
    /// <param name="id"> </param>
    /// <param name="transform"> </param>
    /// <param name="destination"></param>
    /// <param name="speed"></param>
    /// <param name="skipAnimation"></param>
    /// <returns></returns>
    private IEnumerator MoveTo(int id, Transform transform, Vector3 destination, float speed, bool skipAnimation)
    {
        if (skipAnimation)
        {
            transform.localPosition = destination;
        }
        else
        {
            animCounter++;
            // Waits until an animation with the same id has ended, so a quick reopen does not run
            // two moves on one id.
            while (Animate.Instance.IsPlaying(id))
            {
                yield return null;
            }
            Animate.Instance.MoveTo(id, transform, destination, speed);

            yield return new WaitForSeconds(1 / speed);

            // After 1 / speed seconds (1 / 3.75, about 0.27 s) the move is stopped and snapped to
            // the exact destination.
            Animate.Instance.Stop(id);
            transform.localPosition = destination;
            ResizeWindowToContent();

            animCounter--;
        }

        AnimatingFinshedCheck();
    }

    /// <summary>
    /// Resize window to fit content
    /// </summary>
    public void ResizeWindowToContent()
    {
        ResizeWindowToContent(false);
    }

    /// <summary>
    /// Resize window to fit content
    /// </summary>
    public void ResizeWindowToContent(bool resetPosition)
    {
        if (Enabled)
        {
            FitToWindow(resetPosition);
            CalculateBounds();
            bubble.BorderedSize = bounds.size + margin * 2;
            bubble.transform.position = GetBubblePosition();
            bubble.GizmoHeight = ButtonCollider.transform.position.y;

            OnWindowResize();
        }
    }

    /// <summary>
    /// Calculates bubble position from the submenu bounds
    /// </summary>
    /// <returns></returns>
    private Vector3 GetBubblePosition()
    {
        // Placed at the content's center, pushed along +z past the content's depth by 0.1.
        return bounds.center + Vector3.forward * (bounds.size.z + 0.1f);
    }

    /// <summary>
    /// Animate member elements. Scale and moves position.
    /// </summary>
    /// <param name="skipAnimation"> True - skip animation
    /// <see cref="bool"/>
    /// </param>
    private void AnimateContent(bool skipAnimation)
    {
        AnimatingStarted();

        // Scale ids follow the move ids by children.Count, so the two animations of one element
        // never share an id.
        int offset = AnimationId.SubmenuOnScaleContentAnimation;

        StartCoroutine(AnimateElement(children.Count, offset, transform, skipAnimation));
    }

    /// <summary>
    /// Handles element animation. Moves position and scales.
    /// </summary>
    /// <param name="id">
    /// <see cref="int"/>
    /// </param>
    /// <param name="offset">
    /// <see cref="int"/>
    /// </param>
    /// <param name="element">
    /// <see cref="Transform"/>
    /// </param>
    /// <param name="skipAnimation">
    /// <see cref="bool"/>
    /// </param>
    /// <returns>
    /// <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator AnimateElement(int id, int offset, Transform element, bool skipAnimation)
    {
        if (skipAnimation)
        {
            element.localPosition = positions[id];
            element.localScale = Vector3.one;
        }
        else
        {
            animCounter++;
            element.localScale = smallScale;
            element.position = bubble.transform.position;

            Animate.Instance.MoveTo(id + offset, element, positions[id], animateSpeed * contentMultiplier);
            Animate.Instance.ScaleTo(id + offset + children.Count, element, Vector3.one, animateSpeed * contentMultiplier);

            // The wait uses the base speed, 1 / 2.5 = 0.4 s, before stopping and snapping to the
            // final position and full scale.
            yield return new WaitForSeconds(1 / animateSpeed);

            Animate.Instance.Stop(id + offset);
            Animate.Instance.Stop(id + offset + children.Count);

            element.localPosition = positions[id];
            element.localScale = Vector3.one;

            animCounter--;
        }
        AnimatingFinshedCheck();
    }

    /// <summary>
    /// Set animation started. 
    /// </summary>
    private void AnimatingStarted()
    {
        IsAnimating = true;
    }

    /// <summary>
    /// Check if animating is finished. Sets isAnimating to false when is finished.
    /// </summary>
    private void AnimatingFinshedCheck()
    {
        // Only when every counted coroutine has ended is the animation reported finished.
        if (animCounter == 0)
        {
            IsAnimating = false;
            IsAnimatingFinished = true;
        }
    }

    /// <summary>
    /// Puts menu to the left border.
    /// </summary>
    private void FitToWindow()
    {
        FitToWindow(true);
    }

    private void FitToWindow(bool resetPosition)
    {
        if (resetPosition)
        {
            Vector3 pos = transform.localPosition;
            pos.y = startLocalPosition.y;
            transform.localPosition = pos;
        }

        CalculateBounds();

        InitBubble();

        // Horizontal distance from the button's right side (its x plus half the sidebar width) to
        // the content center.
        float dist = (ButtonCollider.transform.position.x + Menu.Instance.SidebarWidth / 2) - bounds.center.x;
        float right = bounds.extents.x + bubble.gizmo.renderer.bounds.size.x + margin.x;

        if (Mathf.Abs(dist - right) > 0.1f)
        {
            Vector3 newPos = transform.localPosition;
            newPos.x += dist + right;
            transform.localPosition = newPos;
            // The fitted x is written into the last positions slot so the open animation targets
            // it.
            positions[positions.Length - 1].x = newPos.x;
            CalculateBounds();
        }

        float topDist = ButtonCollider.transform.position.y - bounds.center.y;
        float top = bounds.extents.y + margin.y - bubble.TileSize - bubble.gizmo.renderer.bounds.extents.y;

        // Moves only by the excess over the allowed offset: topDist -5 with top 3 shifts the
        // content down by 2.
        if (Mathf.Abs(topDist) - top > 0)
        {
            Vector3 newPos = transform.localPosition;
            newPos.y += (Mathf.Abs(topDist) - top) * Mathf.Sign(topDist);
            transform.localPosition = newPos;
            positions[positions.Length - 1].y = newPos.y;
            CalculateBounds();
        }
    }

    /// <summary>
    /// Calculate submenu bounds.
    /// </summary>
    private void CalculateBounds()
    {
        MeshRenderer[] renderers = transform.GetComponentsInChildren<MeshRenderer>();

        // With no MeshRenderer found, the previous bounds are kept.
        if (renderers.Length > 0)
        {
            bounds = new Bounds(renderers[0].bounds.center, renderers[0].bounds.size);
        }

        for (int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
    }

    private void OnStateChange(bool state)
    {
        if (StateChange != null)
        {
            StateChange(state);
        }
    }

    private void OnWindowResize()
    {
        if (WindowResize != null)
        {
            WindowResize();
        }
    }
}
