using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Geometry_Pang
{
    /// <summary>
    /// Follows the touch held on the left half of the screen, the virtual left thumbstick.
    /// </summary>
    static class VirtualThumbsticks
    {
        static int leftId = -1;

        /// <summary>
        /// Where the touch now held on the left half of the screen began, in screen pixels; null
        /// while there is none.
        /// </summary>
        public static Vector2? LeftThumbstickCenter { get; private set; }

        public static void Update(InputState input, int screenWidth)
        {
            bool held = false;

            foreach (TouchLocation touch in input.TouchState)
            {
                if (touch.Id == leftId)
                {
                    held = touch.State != TouchLocationState.Released;
                    break;
                }

                if (leftId == -1 && touch.State == TouchLocationState.Pressed && touch.Position.X < screenWidth / 2)
                {
                    leftId = touch.Id;
                    LeftThumbstickCenter = touch.Position;
                    held = true;
                    break;
                }
            }

            if (!held)
            {
                leftId = -1;
                LeftThumbstickCenter = null;
            }
        }
    }
}
