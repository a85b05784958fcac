/// <summary>
/// Message codes outside the base and game message sets: the keep-alive that a client sends and the server answers.
/// </summary>
public static class MessageCodes
{
    public const byte REQUEST_ALIVE = 1;
    public const byte ALIVE_RESPONCE = 90;
}
