/*
 * A tick-style button bound to one game list filter. Animation frame 1 marks it as the current
 * filter. It drops back to frame 0 whenever the game list reports that a different filter was
 * chosen.
 */
using UnityEngine;

public class FilterButton : Button {

    public GameList.Filter filter;

    protected override void Start()
    {
        base.Start();

        collider.animation2D.InitAnimationMesh();
        collider.animation2D.SetFrame(0);

        // Tick corresponding button
        if (GameList.Instance.CurrentFilter == filter)
        {
            // From frame 0 this gives frame 1, the ticked look, for the filter that is already
            // current at start.
            collider.animation2D.NextFrame();
        }

        GameList.Instance.FilterChanged += HandleGameListInstanceFilterChanged;
    }

    private void HandleGameListInstanceFilterChanged(GameList.Filter filter)
    {
        // The change handler only unticks, because the pressed button ticks itself in its touch
        // handler.
        if (filter != this.filter)
        {
            collider.animation2D.SetFrame(0);
        }
    }

    protected override void ColliderTouchUpHandler(ObserverTouch touch)
    {
        base.ColliderTouchUpHandler(touch);
        collider.animation2D.SetFrame(1);
        GameList.Instance.CurrentFilter = filter;
    }
}
