using UnityEngine;

/// <summary>
/// Shape historable.
/// </summary>
public interface IHistorable
{
    /// <summary>
    /// Occurs when action done.
    /// </summary>
    event ActionDoneEventHandler ActionDone;

    /// <summary>
    /// Clears the further history.
    /// </summary>
    void ClearFurtherHistory();

    /// <summary>
    /// Goes the back.
    /// </summary>
    void GoBack();

    /// <summary>
    /// Goes the forward.
    /// </summary>
    void GoForward();
}
