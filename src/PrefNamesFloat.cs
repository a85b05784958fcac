/// <summary>
/// Key for float-valued stored preferences; editDelay, at 0, is its only member.
/// </summary>
public enum PrefNamesFloat
{
    editDelay = 0
}
