using System;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate for handling invitations received from other players.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}


namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Specifies that this event is hidden from players.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Specifies that this event is revealed for players.
        /// </summary>
        Revealed = 2,
    }
}
