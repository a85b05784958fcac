using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
///  <br>SlidePage2
///  <br>
///  <br>Popis: Zobrazi scrollovatelny seznam kategorii.
/// </summary>

public class SlidePage2 : MonoBehaviour
{

    /// <summary>
    /// World object kategorii.
    /// </summary>
    public CategoryList categoryList;
    public Submenu submenu;

    // Segmenty seznamu. Jeden hodnoty slouzi pro aktivni seznam a druhy pro seznam
    // co se objevuje pri posouvani.
    public Transform[] segmentLeft;
    public Transform[] segmentMid;
    public Transform[] segmentRight;
    /// <summary>
    /// Index of the segment last collapsed by HideSegment; its colliders are switched off again
    /// when the submenu opens in portrait.
    /// </summary>
    private int hiddenSegment;
    /// <summary>
    /// Collapsing keeps y and z but squeezes x to 0.001, so a segment shrinks to a sliver at its
    /// left edge.
    /// </summary>
    private Vector3 scaleSmall = new Vector3(0.001f, 1, 1);
    private Vector3[][] basePosition;
    /// <summary>
    /// Every animation is awaited for 1 / speed seconds, so with 4 a slide counts as running for
    /// 0.25 s.
    /// </summary>
    private float speed = 4f;
    private Transform[][] segments = new Transform[3][];
    private Bounds[] boundsStart = new Bounds[3];
    private Bounds[] bounds = new Bounds[3];
    /// <summary>
    /// Zero-size bounds at the origin act as the "not yet set" marker when bounds are gathered.
    /// </summary>
    private Bounds nullBounds = new Bounds(Vector3.zero, Vector3.zero);

    private bool IsAnimating
    {
        get
        {
            // Counts running segment animations; each animated part adds one and its own coroutine
            // removes it, so MoveList is ignored until all have ended.
            return animCounter != 0;
        }
    }
    private bool isMoved;
    private ObserverCollider collider;
    private int animCounter = 0;


    private void Start()
    {
        Init();

        submenu.StateChange += HandleSubmenuStateChange;
    }

    private void HandleSubmenuStateChange(bool state)
    {
        if (!state)
        {
            if (isMoved)
            {
                // Closing snaps the list back without animation, so it reopens in its unmoved
                // state.
                MoveList(false);
            }
        }
        else
        {
            if (OrientationManager.Instance.CurrentOrientation == Orientation.Vertical)
            {
                for (int i = 0; i < segments[hiddenSegment].Length; ++i)
                {
                    SetChildrenState(segments[hiddenSegment][i], false);
                }
            }
            if (!isMoved)
            {
                // The slide button is only shown while the list is moved.
                Util.MoveToLayer(collider.transform, Config.NO_RENDER_LAYER);
            }
        }
    }

    /// <summary>
    /// Inicializuje komponenty uvnitr skriptu.
    /// </summary>
    private void Init()
    {
        collider = GetComponent<ObserverCollider>();
        collider.animation2D.InitAnimationMesh();

        // Stays hidden until a portrait layout is built.
        renderer.enabled = false;
        segments[0] = segmentLeft;
        segments[1] = segmentMid;
        segments[2] = segmentRight;

        collider.TouchUp += HandleColliderTouchUp;

        InitSegmentsBoundsStart();
        if (OrientationManager.Instance.CurrentOrientation == Orientation.Vertical)
        {
            // Base positions must be captured from the scene layout before InitSegmentState
            // collapses segment 2, because ShowSegment returns parts to these positions.
            InitPositions();

            //init segments
            InitSegmentState();
        }

        //nakonfigurace poli
        categoryList.ElementChanged += HandleCategoryListElementSelected;

        Menu.Instance.MenuFitToOrientation += HandleOrientationManagerInstanceOrientationChanged;
    }

    private void HandleCategoryListElementSelected(ListElement element)
    {
        if (element != null && !isMoved)
        {
            MoveList(true);
        }
    }

    private void HandleOrientationManagerInstanceOrientationChanged()
    {
        if (OrientationManager.Instance.CurrentOrientation == Orientation.Vertical)
        {
            // Positions are captured again for the new layout before the segments are reset.
            InitPositions();

            //init segments
            InitSegmentState();
        }
        else
        {
            // In landscape all segments are shown side by side and sliding is disabled.
            SetStateToDefault();
        }

        submenu.ResizeWindowToContent();
    }

    private void ResetList()
    {
    }

    private void InitSegmentState()
    {
        // Bounds are taken while segment 2 is still full size, so its left edge below is the real
        // one.
        CalcSegmentsBounds();

        renderer.enabled = true;

        isMoved = false;

        Vector3 posX = bounds[2].center;
        // Left edge of segment 2: a center x of 5 with width 4 gives 3.
        posX.x -= bounds[2].size.x / 2f;

        for (int i = 0; i < segments[2].Length; ++i)
        {
            Vector3 temp = segments[2][i].transform.localPosition;
            temp.x = segments[2][i].transform.parent.InverseTransformPoint(posX).x;
            segments[2][i].transform.localPosition = temp;
            segments[2][i].transform.localScale = scaleSmall;

            SetChildrenState(segments[2][i], false);
        }

        // Re-enables the colliders of segment 0, which may have been switched off by an earlier
        // slide.
        ResetSegment(0);

        collider.animation2D.SetFrame(0);

        Util.MoveToLayer(collider.transform, Config.NO_RENDER_LAYER);
    }

    /// <summary>
    /// Nastavi stav rodice a vsech jeho potomku. Zapina nebo vypina jejich ObserverCollidery.
    /// </summary>
    /// <param name="parent">
    /// Rodic.
    /// <see cref="Transform"/>
    /// </param>
    /// <param name="state">
    /// True - zapnuto, False - vypnuto.
    /// <see cref="Boolean"/>
    /// </param>
    private void SetChildrenState(Transform parent, bool state)
    {
        // The parent's layer is re-applied after the colliders are toggled.
        int layerOld = parent.gameObject.layer;

        //nastaveni Obsever Collideru
        ObserverCollider[] colliders = parent.GetComponentsInChildren<ObserverCollider>();
        foreach (ObserverCollider elem in colliders)
        {
            elem.enabled = state;
        }

        Util.MoveToLayer(parent, layerOld);
    }

    private void SetStateToDefault()
    {
        renderer.enabled = false;
        ResetSegment(0);
        ResetSegment(2);
        // every segment back where it stood before the portrait layout, at full size
        for (int i = 0; basePosition != null && i < segments.Length; ++i)
        {
            ShowSegment(i, 0, false);
        }
        isMoved = false;
    }

    /// <summary>
    /// Zrusi posun segmentu.
    /// </summary>
    private void ResetSegment(int id)
    {
        for (int i = 0; i < segments[id].Length; ++i)
        {
            SetChildrenState(segments[id][i], true);
        }
    }

    /// <summary>
    /// Nastavi zakladni pozicie pro jednotlive elementy v segmentech.
    /// </summary>
    private void InitPositions()
    {
        basePosition = new Vector3[segments.Length][];
        for (int i = 0; i < basePosition.Length; ++i)
        {
            basePosition[i] = new Vector3[segments[i].Length];
            for (int j = 0; j < basePosition[i].Length; ++j)
            {
                basePosition[i][j] = segments[i][j].transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Kalkulace boundsu pro uvodni hodnoty segmentu. Pouzije se pro posunovani segmentu.
    /// </summary>
    private void InitSegmentsBoundsStart()
    {
        for (int i = 0; i < segments.GetLength(0); ++i)
        {
            InitSegmentBoundsStart(i);
        }
    }

    /// <summary>
    /// Kalkulace bounds segmentu pro uvodni hodnoty segmentú. Pouzije se pro posouvani segmentu.
    /// Uvodni hodnoty se bude kalkulovat pro segment, jehoz index je specifikovan parametrem <paramref name="id"/>
    /// </summary>
    /// <param name="id">
    /// Index segmentu, jehoz uvodni hodnotu chceme kalkulovat.
    /// <see cref="System.Int32"/>
    /// </param>
    private void InitSegmentBoundsStart(int id)
    {
        if (segments[id] == null || segments[id].Length == 0)
        {
            return;
        }
        boundsStart[id] = nullBounds;
        for (int i = 0; i < segments[id].Length; ++i)
        {
            //Cyklus pro kalkulaci boundsu, jednotlivych castí segmentu.
            Renderer[] renderers = segments[id][i].GetComponentsInChildren<Renderer>();

            if (renderers.Length > 0)
            {
                // The first renderer found seeds the bounds; the rest are encapsulated into it.
                if (boundsStart[id] == nullBounds)
                {
                    boundsStart[id] = new Bounds(renderers[0].bounds.center, renderers[0].bounds.size);
                }
                for (int j = 1; j < renderers.Length; j++)
                {
                    boundsStart[id].Encapsulate(renderers[j].bounds);
                }
            }
        }

    }

    /// <summary>
    /// Kalkulace boundsu pro vsechny segmenty.
    /// </summary>
    private void CalcSegmentsBounds()
    {
        for (int i = 0; i < segments.GetLength(0); ++i)
        {
            CalcSegmentBounds(i);
        }
    }

    /// <summary>
    /// Kalkulace boundsu segmentu. Pouzije se pri posouvani segmentů.
    /// Bounds se bude kalkulovat pro segment, jehoz index je specifikovan parametrem <paramref name="id"/>
    /// </summary>
    /// <param name="id">
    /// Index segmentu, jehoz bounds chceme kalkulovat.
    /// <see cref="System.Int32"/>
    /// </param>
    private void CalcSegmentBounds(int id)
    {
        if (segments[id] == null || segments[id].Length == 0)
        {
            return;
        }
        // Recalculated on each slide, because scaling and moving the parts changes their renderer
        // bounds.
        bounds[id] = nullBounds;
        for (int i = 0; i < segments[id].Length; ++i)
        {
            //Cyklus pro kalkulaci boundsu, jednotlivych castí segmentu.
            List<Renderer> renderers = new List<Renderer>();
            if (segments[id][i].gameObject.renderer != null)
            {
                renderers.Add(segments[id][i].gameObject.renderer);
            }
            renderers.AddRange(segments[id][i].GetComponentsInChildren<Renderer>());

            if (renderers.Count > 0)
            {
                if (bounds[id] == nullBounds)
                {
                    bounds[id] = new Bounds(renderers[0].bounds.center, renderers[0].bounds.size);
                }
                for (int j = 1; j < renderers.Count; j++)
                {
                    bounds[id].Encapsulate(renderers[j].bounds);
                }
            }
        }
    }

    /// <summary>
    /// Callback volan pri stisknutí slideButtonu.
    /// </summary>
    /// <param name="touch">
    /// <see cref="ObserverTouch"/>
    /// </param>
    private void HandleColliderTouchUp(ObserverTouch touch)
    {
        MoveList();
    }

    private void MoveList()
    {
        MoveList(true);
    }

    private void MoveList(bool animate)
    {
        // Sliding only happens in portrait and never while a previous slide is still running.
        if (IsAnimating || OrientationManager.Instance.CurrentOrientation == Orientation.Horizontal) return;

        if (isMoved)
        {
            HideSegment(2, animate);
            // No recalculation in this branch: segment 0 is collapsed now, so the width stored
            // when the list moved is what brings the middle back.
            MoveSegment(1, bounds[0].size.x, animate);
            ShowSegment(0, 0, animate);

            isMoved = false;

            Util.MoveToLayer(collider.transform, Config.NO_RENDER_LAYER);
        }
        else if (!isMoved)
        {
            // Bounds must be fresh before the left segment is collapsed, since its width sets the
            // shift.
            CalcSegmentsBounds();

            HideSegment(0, animate);
            // With a left segment 3 wide, the middle moves 3 to the left and the right segment
            // opens at its base position minus 3.
            MoveSegment(1, -bounds[0].size.x, animate);
            ShowSegment(2, -bounds[0].size.x, animate);

            isMoved = true;

            // Moved into the GUI layer so the slide-back button becomes visible.
            Util.MoveToLayer(collider.transform, Config.GUI_LAYER);
        }
    }

    /// <summary>
    /// Schova segment dle jeho indexu.
    /// </summary>
    /// <param name="id">
    /// Index segmentu.
    /// <see cref="System.Int32"/>
    /// </param>
    private void HideSegment(int id)
    {
        HideSegment(id, true);
    }

    private void HideSegment(int id, bool animate)
    {
        hiddenSegment = id;

        int offset1 = AnimationId.SlidePageHideAnimation;
        // Move ids start at base plus id times the part count, and scale ids one part count
        // further, so moves and scales of one segment never share an id; for id 0 with 3 parts,
        // moves use base+0..2 and scales base+3..5.
        for (int i = 0; i < id; ++i)
        {
            offset1 += segments[id].Length;
        }

        int offset2 = AnimationId.SlidePageHideAnimation;

        for (int i = 0; i <= id; ++i)
        {
            offset2 += segments[id].Length;
        }

        Vector3 posX = bounds[id].center;
        posX.x -= bounds[id].size.x / 2f;

        //Cyklus pro skryti jednotlivych castis segmentu.
        for (int i = 0; i < segments[id].Length; ++i)
        {
            Vector3 localPos = segments[id][i].transform.localPosition;
            // All parts collapse to the same x, the segment's left edge converted into the first
            // part's parent space.
            localPos.x = segments[id][0].transform.parent.InverseTransformPoint(posX).x;

            // Colliders are switched off at once, so a collapsing segment takes no touches.
            SetChildrenState(segments[id][i], false);

            AnimateSegment(segments[id][i].transform, localPos, scaleSmall, speed, i + offset1, i + offset2, animate);
        }
    }

    private void AnimateSegment(Transform segment, Vector3 pos, Vector3 scale, float speed, int moveId, int scaleId, bool animate)
    {
        if (animate)
        {
            Animate.Instance.MoveTo(moveId, segment, pos, speed);
            Animate.Instance.ScaleTo(scaleId, segment, scale, speed);
            // Only animated calls are counted; snapped changes leave animCounter untouched.
            animCounter++;
            StartCoroutine(WaitForAnimationFinish());
        }
        else
        {
            segment.transform.localPosition = pos;
            segment.transform.localScale = scale;
        }
    }

    /// <summary>
    /// Posune segment nejdal od current pozice ve smeru x.
    /// </summary>
    /// <param name="id">
    /// Index segmentu
    /// <see cref="System.Int32"/>
    /// </param>
    /// <param name="xOffset">
    /// Offset ve smeru x od current pozice k cilove pozici.
    /// <see cref="System.Single"/>
    /// </param>
    private void MoveSegment(int id, float xOffset)
    {
        MoveSegment(id, xOffset, true);
    }

    private void MoveSegment(int id, float xOffset, bool animate)
    {
        int offset = AnimationId.SlidePageMoveAnimation;
        for (int i = 0; i < id; ++i)
        {
            offset += segments[id].Length;
        }

        //Cyklus pro posun jednotlivych castí segmentu.
        for (int i = 0; i < segments[id].Length; ++i)
        {
            // Positions are read from segments[id] but written to segments[1]; every call shown
            // passes 1.
            Vector3 pos = segments[id][i].transform.localPosition;
            pos.x += xOffset;

            if (animate)
            {
                Animate.Instance.MoveTo(i + offset, segments[1][i].transform, pos, speed);
                animCounter++;
                StartCoroutine(WaitForAnimationFinish());
            }
            else
            {
                segments[1][i].transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Zobrazi segment dle jeho indexu.
    /// </summary>
    /// <param name="id">
    /// Index segmentú pro zobrazeni.
    /// <see cref="System.Int32"/>
    /// </param>
    private void ShowSegment(int id, float xOffset)
    {
        ShowSegment(id, xOffset, true);
    }

    private void ShowSegment(int id, float xOffset, bool animate)
    {
        int offset1 = AnimationId.SlidePageShowAnimation;
        for (int i = 0; i < id; ++i)
        {
            offset1 += segments[id].Length;
        }

        int offset2 = AnimationId.SlidePageShowAnimation;

        for (int i = 0; i <= id; ++i)
        {
            offset2 += segments[id].Length;
        }

        for (int i = 0; i < segments[id].Length; ++i)
        {
            // Targets the captured base position, not the current one, so repeated slides do not
            // drift.
            Vector3 pos = basePosition[id][i];
            pos.x += xOffset;

            SetChildrenState(segments[id][i], true);

            AnimateSegment(segments[id][i].transform, pos, Vector3.one, speed, i + offset1, i + offset2, animate);
        }
    }

    private IEnumerator WaitForAnimationFinish(Transform elem, bool newRendState)
    {
        yield return new WaitForSeconds(1.0f / speed);
        animCounter--;
    }

    private IEnumerator WaitForAnimationFinish()
    {
        yield return new WaitForSeconds(1.0f / speed);
        animCounter--;
    }

}
