/*
 * Reads every input device once per frame in Update and keeps the previous keyboard, pad and mouse
 * states, so callers can tell a new press from a held one. Keyboard and pad queries go through
 * AnyPlayer, which checks either one player's slot or all four. For touch it keeps both the raw
 * touch collection and the gestures queued since the last read. GetTaps merges tap gestures and a
 * new left click into one list of screen positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Geometry_Pang
{
    /// <summary>
    /// The keyboard, pads, mouse and touch as read once a frame by the ScreenManager, with the
    /// previous frame's states for telling a new press from a held one.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// A slot's flag is set the first time its pad reports connected, and nothing in this class
        /// clears it.
        /// </summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        public TouchCollection TouchState;

        /// <summary>
        /// The tap gestures read this frame.
        /// </summary>
        public readonly List<GestureSample> Gestures = new List<GestureSample>();

        public MouseState CurrentMouseState;
        public MouseState LastMouseState;

        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // The current states are copied before the new read, so Last holds the previous
                // frame. Calling Update twice in one frame would leave Last and Current holding
                // the same state.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // Every slot gets the same Keyboard.GetState() reading; only the pad states differ
                // from player to player.
                CurrentKeyboardStates[i] = Keyboard.GetState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }

            LastMouseState = CurrentMouseState;
            CurrentMouseState = Mouse.GetState();

            TouchState = TouchPanel.GetState();

            // The list is cleared first so it holds only this frame's gestures. Draining the queue
            // completely leaves nothing over for the next frame.
            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
                Gestures.Add(TouchPanel.ReadGesture());
        }

        public bool IsNewLeftMouseClick()
        {
            return CurrentMouseState.LeftButton == ButtonState.Pressed && LastMouseState.LeftButton == ButtonState.Released;
        }

        /// <summary>
        /// This frame's taps and new left click, in screen pixels, for the menus that take both
        /// alike.
        /// </summary>
        public List<Vector2> GetTaps()
        {
            List<Vector2> taps = Gestures.Where(g => g.GestureType == GestureType.Tap).Select(g => g.Position).ToList();
            if (IsNewLeftMouseClick())
                taps.Add(new Vector2(CurrentMouseState.X, CurrentMouseState.Y));
            return taps;
        }

        public bool IsKeyPressed(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return AnyPlayer(controllingPlayer, out playerIndex, i => CurrentKeyboardStates[i].IsKeyDown(key));
        }

        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return AnyPlayer(controllingPlayer, out playerIndex,
                i => CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key));
        }

        public bool IsButtonPressed(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return AnyPlayer(controllingPlayer, out playerIndex, i => CurrentGamePadStates[i].IsButtonDown(button));
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return AnyPlayer(controllingPlayer, out playerIndex,
                i => CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button));
        }

        /// <summary>
        /// Tests the controlling player, or every player when it is null, and gives the first one
        /// whose input passes.
        /// </summary>
        bool AnyPlayer(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex, Func<int, bool> pressed)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                // When controllingPlayer is null, every slot passes the first test; otherwise only
                // the matching slot can. Example: with controllingPlayer Two and a press only on
                // slot Two, the method returns true with playerIndex Two.
                if ((controllingPlayer == null || controllingPlayer == playerIndex) && pressed(i))
                    return true;
            }
            // On failure, playerIndex is the controlling player, or One when none is set, so
            // callers never get an unassigned value.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }
    }
}
