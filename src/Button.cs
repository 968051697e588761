using System;

namespace Geometry_Pang
{
    /// <summary>
    /// One button of a PhoneMenuScreen. Tapped is raised when it is tapped or clicked.
    /// </summary>
    class Button
    {
        public string Text;

        public event EventHandler<EventArgs> Tapped;

        public Button(string text)
        {
            Text = text;
        }

        public void OnTapped()
        {
            if (Tapped != null)
                Tapped(this, EventArgs.Empty);
        }
    }
}
