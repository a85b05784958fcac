/// <summary>
/// Figure begin placing eventh handler.
/// </summary>
public delegate void FigureBeginPlacingEventHandler();
