/// <summary>
/// Action done.
/// </summary>
public delegate void ActionDoneEventHandler(IHistorable origin);
