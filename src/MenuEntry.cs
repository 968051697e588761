using System;
using Microsoft.Xna.Framework;

namespace Geometry_Pang
{
    /// <summary>
    /// One line of a MenuScreen. Selected is raised when the player picks it.
    /// </summary>
    class MenuEntry
    {
        public string Text;

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public MenuEntry(string text)
        {
            Text = text;
        }

        public void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }
    }
}
