/// <summary>
/// Read-only description of a listed game: its endpoint, names and player count and limit, plus
/// IsChanged for comparing against another IGame.
/// </summary>
public interface IGame
{
    string IP
    {
        get;
    }

    int Port
    {
        get;
    }

    string Name
    {
        get;
    }

    string HostName
    {
        get;
    }

    string MapName
    {
        get;
    }

    string GameName
    {
        get;
    }

    int PlayersCount
    {
        get;
    }

    int PlayersLimit
    {
        get;
    }

    bool IsChanged(IGame game);
}
