using System;

using Microsoft.Xna.Framework;

namespace GP
{
    #region PlayerIndexEventArgs

    /// <summary>
    /// Event arguments carrying the index of the player who raised the event.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor and exposed without a setter, so every handler of one event
        /// sees the same player index.
        /// </summary>
        PlayerIndex playerIndex;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the index of the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        #endregion
    }
    #endregion
}
