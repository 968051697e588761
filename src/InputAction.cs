#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Geometry_Pang
{
    /// <summary>
    /// Helper describes an abstract input operation, such as moving the
    /// player character, or selecting an object. This lets us write input handling
    /// code that is not tied directly to specific buttons or keys. The helper can
    /// also be useful for supporting rebindable key layouts.
    /// </summary>
    public class InputAction
    {
        #region Fields

        private readonly Buttons[] buttons;
        private readonly Keys[] keys;
        private readonly bool newPressOnly;

        /// <summary>
        /// Constructs a new input action description.
        /// </summary>
        public InputAction(Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            // The arrays are copied so later changes by the caller do not alter the binding, and
            // null becomes an empty array so Evaluate never needs a null check.
            this.buttons = (buttons != null) ? (Buttons[])buttons.Clone() : new Buttons[0];
            this.keys = (keys != null) ? (Keys[])keys.Clone() : new Keys[0];
            this.newPressOnly = newPressOnly;
        }

        #endregion

        #region Public Methods
        // Delegate type for InputState's IsButtonPress and IsKeyPress methods
        delegate bool ButtonPress(Buttons button,
                                  PlayerIndex? controllingPlayer,
                                  out PlayerIndex playerIndex);
        delegate bool KeyPress(Keys key,
                                  PlayerIndex? controllingPlayer,
                                  out PlayerIndex playerIndex);


        /// <summary>
        /// Checks whether any of the buttons or keys for this action are being
        /// pressed.
        /// <param name="controllingPlayer">Input will be processed if it came
        /// from this player, or if controllingPlayer is null.</param>
        /// <returns>True is the action was pressed.</returns>
        /// </summary>
        public bool Evaluate(InputState state,
                             PlayerIndex? controllingPlayer,
                             out PlayerIndex player)
        {
            ButtonPress isInputPressed;
            KeyPress isKeyPressed;

            // Processing for any click or button press
            if (newPressOnly)
            {
                isInputPressed = delegate(Buttons button, PlayerIndex? trig, out PlayerIndex playerIndex)
                {
                    return state.IsNewButtonPress(button, trig, out playerIndex);
                };
                isKeyPressed = delegate(Keys key, PlayerIndex? trig, out PlayerIndex playerIndex)
                {
                    return state.IsNewKeyPress(key, trig, out playerIndex);
                };
            }
            // Processing for button holds
            else
            {
                isInputPressed = delegate(Buttons button, PlayerIndex? trig, out PlayerIndex playerIndex)
                {
                    return state.IsButtonPressed(button, trig, out playerIndex);
                };
                isKeyPressed = delegate(Keys key, PlayerIndex? trig, out PlayerIndex playerIndex)
                {
                    return state.IsKeyPressed(key, trig, out playerIndex);
                };
            }

            // Iterate the buttons and keys to check all the values
            foreach (Buttons button in buttons)
            {
                if (isInputPressed(button, controllingPlayer, out player))
                {
                    return true;
                }
            }

            foreach (Keys key in keys)
            {
                if (isKeyPressed(key, controllingPlayer, out player))
                {
                    return true;
                }
            }

            // Nothing is pressed
            player = 0;
            return false;
        }
        #endregion
    }
}
