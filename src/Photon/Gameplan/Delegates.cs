/*
 * Declares callback types for Gameplan messages: drawing and editing board objects, waypoints,
 * colours, map and layer changes, history steps, game-state exchange and player data. Each takes
 * one instance of its message class and returns nothing, except DelegateMessagePing, which takes
 * nothing.
 */
namespace Photon.Gameplan
{
    public delegate void DelegateMessagePing                          ();
    /// <summary>
    /// Shares its name with the init delegates in the Alhambra, Razzia and RushBros namespaces; the
    /// namespace keeps them apart.
    /// </summary>
    public delegate void DelegateMessageIncomeInit                    (MessageSendInit Message);
    public delegate void DelegateMessageUniqueID                      (MessageUniqueID Message);
    /// <summary>
    /// The state request, its confirmation and the state itself each get their own callback type,
    /// so each step has its own handler.
    /// </summary>
    public delegate void DelegateMessageGameStateRequest              (MessageGameStateRequest Message);
    public delegate void DelegateMessageGameStateRequestConfirm       (MessageGameStateRequestConfirm Message);
    public delegate void DelegateMessageGameState                     (MessageGameState Message);
    public delegate void DelegateMessageColorChange                   (MessageColorChange Message);
    public delegate void DelegateMessageColorChangeRequest            (MessageColorChangeRequest Message);
    public delegate void DelegateMessageRemoveObject                  (MessageRemoveObject Message);
    public delegate void DelegateMessageStroke                        (MessageStroke Message);
    public delegate void DelegateMessagePlaceFigure                   (MessagePlaceFigure Message);
    public delegate void DelegateMessageEditObject                    (MessageEditObject Message);
    public delegate void DelegateMessageHistoryChange                 (MessageHistoryChange Message);
    public delegate void DelegateMessagePlaceText                     (MessagePlaceText Message);
    public delegate void DelegateMessagePlaceIcon                     (MessagePlaceIcon Message);
    public delegate void DelegateMessagePlaceWaypoint                 (MessagePlaceWaypoint Message);
    public delegate void DelegateMessageStartWaypoint                 (MessageStartWaypoint Message);
    public delegate void DelegateMessageFinishWaypoint                (MessageFinishWaypoint Message);
    public delegate void DelegateMessagePlayerData                    (MessagePlayerData Message);
    public delegate void DelegateMessagePlayerDataUpdate              (MessagePlayerDataUpdate Message);
    public delegate void DelegateMessageChangeMap                     (MessageChangeMap Message);
    /// <summary>
    /// MessageType also lists setupPhase, messageSimple and newMapConfirm, which have no callback
    /// type here.
    /// </summary>
    public delegate void DelegateMessageClearLayer                    (MessageClearLayer Message);
}
