/*
 * Controls the player sprite. Move turns a signed speed into a unit heading, chooses the walk
 * animation, stops at screen edges and red level rectangles, and steps the position. Update runs
 * timed states: an elevator fade that jumps to the target at its midpoint, a steady fall while
 * isFalling, a five-second coffee boost, and a dying sequence that spins the body off screen after
 * 0.75 s. Coffee and dying share one elapsed timer, and Reset returns the player to the start
 * position, idle tile and cleared flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    //Class for the human player: many methods for movements, animations and actions
    class Player : AnimatedSprite
    {
        private long frameDuration = 300;

        private const float acceleration = 0.08f;

        /// <summary>
        /// Update places the hitbox 10 units right of and 8 units below spritePos. Move uses the
        /// two half-width side boxes for wall contact.
        /// </summary>
        public Rectangle rectangle, leftRectangle, rightRectangle;

        /// <summary>
        /// Move sets left while Velocity.X is positive and right while it is negative; the dying
        /// drift in Update uses the same pairing.
        /// </summary>
        public enum Direction
        {
            idle = 0,
            left = 1,
            right = 2,
            up = 3,
            down = 4
        }
        public Direction direction;

        /// <summary>
        /// Set by HitZone; only left or right makes the dying body drift and spin.
        /// </summary>
        public Direction dieJump;

        public bool isDying = false;
        public bool shieldActive = false;

        public Texture2D shield;

        private float alphaShield = 0.5f;

        private bool alphaShieldDown = true;
        private bool alphaShieldUp = false;

        private bool coffeeSpeed = false;
        /// <summary>
        /// Shared by the coffee countdown and the dying delay.
        /// </summary>
        private float elapsed = 0;

        /// <summary>
        /// Accumulates 0.008 radians for each dying update; Reset sets it back to zero.
        /// </summary>
        private float rotation = 0;

        public bool isFalling = false;

        private Vector2 Velocity;
        /// <summary>
        /// The spawn point, which Reset restores.
        /// </summary>
        private Vector2 initPosition;

        //Constructor: super Constructor and initializing private variables
        public Player(Texture2D texture, Texture2D textureShield, Vector2 position, int rows, int columns, int origin, int destination, int framesperSec, bool loopAnimation) : base(texture, position, rows, columns, origin, destination, framesperSec, loopAnimation)
        {
            shield = textureShield;

            initPosition = position;

            // Field initializers run before this body, so the widths are already 16 and 58 here.
            // Each side box is 8 by 56 and starts one unit above the hitbox.
            rectangle = new Rectangle(0, 0, widthPlayerSprite, heightPlayerSprite);
            leftRectangle = new Rectangle(rectangle.X, rectangle.Y-1, widthPlayerSprite / 2, heightPlayerSprite - 2);
            rightRectangle = new Rectangle(rectangle.X + widthPlayerSprite / 2, rectangle.Y - 1, widthPlayerSprite / 2, heightPlayerSprite - 2);

            // Tile 12 is also the tile that SetIdlePosition and Reset return to.
            SetCurrentTileIndex(12);
        }

        public override void Update(GameTime gameTime)
        {
            // The base update runs first, and the hitbox then follows whatever spritePos it left.
            base.Update(gameTime);

            rectangle.X = (int)spritePos.X + 10;
            rectangle.Y = (int)spritePos.Y + 8;


            // elapsedAlphaElevator counts seconds. At 0.25 alpha is 0.5; at 0.5 the player moves
            // to elevatorPosition with alpha 0; at 0.75 alpha is back at 0.5. From 1 on, the
            // flags, alpha and timer reset and inElevator ends.
            if (inElevator)
            {
                elapsedAlphaElevator += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (elapsedAlphaElevator < 1)
                {
                    if (alphaPlayerDown)
                    {
                        alphaPlayer = 1 - elapsedAlphaElevator * 2;
                        if (elapsedAlphaElevator >= 0.5)
                        {
                            alphaPlayerDown = false;
                            alphaPlayerUp = true;
                            alphaPlayer = 0;
                            SetPosition(elevatorPosition);
                        }
                    }
                    else if (alphaPlayerUp)
                    {
                        alphaPlayer = elapsedAlphaElevator * 2 - 1;
                    }
                }
                else
                {
                    alphaPlayerDown = true;
                    alphaPlayerUp = false;
                    alphaElevatorPercent = 0;
                    alphaPlayer = 1;
                    inElevator = false;
                    elapsedAlphaElevator = 0;
                }
            }

            if(isFalling)
            {
                // Falls 100 units per second, which is about 1.67 units in a 1/60 s frame.
                spritePos.Y += 100 * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }


            //Decreasing time for using coffee--------------------
            if (coffeeSpeed)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // The boost ends after a little over 5 s of accumulated frame time, and elapsed is
                // zeroed for the next use.
                if (elapsed > 5)
                {
                    elapsed = 0;
                    SetCoffeeSpeed(false);
                }
            }//-------------------------------------------------
            //State of Dying------------------------------------
            if (isDying)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // For 0.75 s after a hit the body stays still. After that, tiles 0 to 3 loop and
                // the body drifts.
                if (elapsed >= 0.75)
                {
                    if (!IsAnimationRunning())
                    {
                        SetAnimationInterval(0, 3, true);
                        Play();
                    }
                    // Dying ends when the sprite is more than 10 units off the left, 70 past the
                    // right edge, or 80 below the screen.
                    if (spritePos.X + GetWidth() < -10 || spritePos.X > Constants.SCREEN_SIZEX + 70 || spritePos.Y > Constants.SCREEN_SIZEY + 80) isDying = false;
                    else
                    {
                        // Each update adds 0.008 radians of spin and moves 1.2 sideways and 0.8
                        // down, counted per call rather than per second.
                        rotation += 0.008f;
                        if (dieJump == Direction.left)
                        {
                            spritePos.X += 1.2f;
                            spritePos.Y += 0.8f;

                            Rotation = rotation;
                        }
                        else if (dieJump == Direction.right)
                        {
                            spritePos.X -= 1.2f;
                            spritePos.Y += 0.8f;

                            Rotation = -rotation;
                        }
                    }
                }
            }
        }

        //Move method: it controls the position of player if he is keypressed and animation
        public void Move(List<LevelRectangle> rectangles, float velocityX)
        {   
            //Player's direction according to the given velocity
            // A zero velocityX leaves the previous Velocity.X unchanged, so the player keeps his
            // last heading.
            if (velocityX > 0)
            {
                Velocity.X = 1;
            }
            else if (velocityX < 0)
            {
                Velocity.X = -1;
            }

            //Animation for walking according to side
            if (Velocity.X > 0 && direction != Direction.left)
            {
                direction = Direction.left;
                SetAnimationInterval(8, 11, true);
                Play();
            }
            else if (Velocity.X < 0 && direction != Direction.right)
            {
                direction = Direction.right;
                SetAnimationInterval(4, 7, true);
                Play();
            }

            //Stoping in limits of screen
            if (((spritePos.X <= Constants.LEFT_SCREEN) && Velocity.X < 0) || ((spritePos.X + frameWidth >= Constants.RIGHT_SCREEN) && Velocity.X > 0))
            {
                Velocity.X = 0;
            }

            // parar ends the scan at the first rectangle that blocks.
            bool parar = false;

            // Re-anchors both halves to the current hitbox, without the one-unit upward offset
            // used in the constructor.
            leftRectangle.Location = new Point(rectangle.X, rectangle.Y);
            rightRectangle.Location = new Point(rectangle.X + (int)(widthPlayerSprite * 0.5f), rectangle.Y);

            for (int i = 0; i < rectangles.Count && !parar; i++)
            {
                LevelRectangle rect = rectangles.ElementAt(i);
                // Only red rectangles block sideways motion.
                if (rect.color.Equals("red"))
                {
                    if ((leftRectangle.Intersects(rect.rectangle)) && Velocity.X < 0)
                    {
                        // Contact counts as a wall only when the rectangle's top is more than 6
                        // units from the side box's bottom. A side bottom at 300 against a top at
                        // 302 is ignored, so a floor under the feet doesn't stop walking.
                        if ((Math.Abs(rect.rectangle.Y - (leftRectangle.Y + leftRectangle.Height))) > 6)
                        {
                            Velocity.X = 0;
                            parar = true;
                            // Pushes the sprite 4 units back, away from the blocked side.
                            spritePos.X += 4;
                        }
                    }
                    else if ((rightRectangle.Intersects(rect.rectangle)) && Velocity.X > 0 && (Math.Abs(rect.rectangle.Y - (rightRectangle.Y + rightRectangle.Height))) > 6)
                    {
                        Velocity.X = 0;
                        parar = true;
                        spritePos.X -= 4;
                    }
                }
            }

            //Adding to display
            if (!(isFalling || inElevator))
            {
                if (coffeeSpeed) spritePos += (Velocity * 2.5f);
                else
                    spritePos += (Velocity * 2.0f);
            }
        }

        //Setting player idle
        public void SetIdlePosition()
        {
            Stop();
            SetCurrentTileIndex(12);
            direction = Direction.idle;
        }

        //Make player contact some zone
        public void HitZone(string str)
        {
            // Only "left" and "right" change dieJump; any other string keeps its earlier value.
            if (str.Equals("left")) dieJump = Direction.left;
            else if (str.Equals("right")) dieJump = Direction.right;
            // Coffee ends and the timer is zeroed, so the 0.75 s dying delay counts from the hit
            // alone.
            coffeeSpeed = false;
            elapsed = 0;
            isDying = true;
            Stop();
        }

        public void StopWalking()
        {
        }

        //Coffee makes player faster
        public void SetCoffeeSpeed(bool action)
        {
            coffeeSpeed = action;
        }

        //For changing transparency of shield
        private void SetAlphaShield()
        {
            // Changes by 0.01 per call. Starting at 0.5, it takes about 16 calls to drop below
            // 0.35, then it climbs back to 0.60 and reverses.
            if (alphaShieldDown)
            {
                alphaShield -= 0.01f;
                if (alphaShield < 0.35)
                {
                    alphaShieldDown = false;
                    alphaShieldUp = true;
                }
            }
            else if (alphaShieldUp)
            {
                alphaShield += 0.01f;
                if (alphaShield >= 0.60)
                {
                    alphaShieldDown = true;
                    alphaShieldUp = false;
                }
            }
        }

        //Player is safe
        public void OhYeah()
        {
            // Freezes the animation on tile 0.
            Stop();
            SetCurrentTileIndex(0);
        }

        public bool inElevator = false;
        private Vector2 elevatorPosition;
        private float posElevatorX, posElevatorY;
        private float alphaElevatorPercent = 0;
        private float elapsedAlphaElevator = 0;
        
        /// <summary>
        /// Only records the target and starts the fade; Update moves the player there at the fade's
        /// midpoint.
        /// </summary>
        public void Elevator(float pX, float pY)
        {
            posElevatorX = pX;
            posElevatorY = pY;
            elevatorPosition = new Vector2(pX, pY);
            inElevator = true;
        }

        private bool alphaPlayerUp = false;
        private float alphaPlayer = 1;
        private bool alphaPlayerDown = true;
        private int heightPlayerSprite = 58;
        private int widthPlayerSprite = 16;

        //RESETTING
        public void Reset()
        {
            Stop();

            spritePos = initPosition;
            SetCurrentTileIndex(12);
            rotation = 0;
            // The drawn Rotation is zeroed together with the private accumulator, so the player
            // stands upright again after dying.
            Rotation = rotation;
            elapsed = 0;
            inElevator = false;
            isFalling = false;
            coffeeSpeed = false;
            isDying = false;
            direction = Direction.idle;
            shieldActive = false;
            StopWalking();
        }

        public void ActivateShield(bool action)
        {
            shieldActive = action;
        }

        /// <summary>
        /// Re-anchors the side halves to the hitbox the same way Move does, without moving the
        /// player.
        /// </summary>
        public void SetSideRectangles()
        {
            leftRectangle.X = rectangle.X;
            leftRectangle.Y = rectangle.Y;
            rightRectangle.X = rectangle.X + (int)(widthPlayerSprite * 0.5f);
            rightRectangle.Y = rectangle.Y;
        }
    }
}
