using System;
using Microsoft.Xna.Framework;

namespace Geometry_Pang
{
    /// <summary>
    /// Custom EventArgs which includes the PlayerIndex of the player
    /// that triggered the event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {

        #region Fields

        /// <summary>
        /// Fixed at construction and read-only. It records which player's input raised the event.
        /// </summary>
        PlayerIndex playerIndex;

        #endregion


        #region Properties
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        #endregion

        #region Initialization
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }


        #endregion
    }
}
