/*
 * Lists three chat states. With no explicit values they are numbered 0, 1 and 2.
 */
namespace Photon.Chat
{
    public enum ChatState
    {
        disabled,
        hidden,
        showed
    }
}
