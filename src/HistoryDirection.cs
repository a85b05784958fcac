/// <summary>
/// History direction.
/// </summary>
public enum HistoryDirection 
{ 
    /// <summary>
    /// Undo direction.
    /// </summary>
    Undo,

    /// <summary>
    /// Redo direction.
    /// </summary>
    Redo 
}
