/// <summary>
/// What came of making a move in an async game.
/// </summary>
public enum EMakeMoveResult
{
    Ok,
    MoveError,
    PlayerNotInTurn,
    GameNotFound
}
