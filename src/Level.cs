/*
 * Keeps every object of one level in lists that outside code fills and reads, and ticks and draws
 * them each frame. Update drains the level clock unless stopTimeLevel is set and advances shapes,
 * rectangles, items, shots and enemy explosions. It spawns a shot whenever a circle reports that
 * it shoots, then prunes finished explosions and any shot that hit a level rectangle or the
 * ground. Draw renders the lists scaled by a screen ratio and prints the whole seconds left.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Geometry_Pang
{
    //Level is contains circles, boxes, hexagons and the player must collapse
    class Level
    {

        /// <summary>
        /// Only circles can spawn shots; boxes and hexagons are just updated and drawn.
        /// </summary>
        public List<Circle> circles;
        public List<Box> boxes;
        public List<Hexagon> hexagons;

        public List<Enemy> enemies;
        /// <summary>
        /// Apart from construction and Reset, this class neither reads nor writes removedEnemies,
        /// removedItems or brokenRectangles.
        /// </summary>
        public List<Enemy> removedEnemies;

        public List<AnimatedSprite> enemyExplosions;
        public List<AnimatedSprite> circleExplosions;
        public List<AnimatedSprite> boxExplosions;
        public List<AnimatedSprite> hexagonExplosions;

        public List<LevelRectangle> levelRectangles;
        public List<LevelRectangle> levelRectanglesExplosions;

        public List<Elevator> elevators;

        public List<LevelRectangle> brokenRectangles;

        public List<Item> removedItems;
        public List<Item> items;

        public List<EnemyShot> enemyShots;

        public Song song;

        /// <summary>
        /// CreateShoot picks one of these textures by matching a circle's color string.
        /// </summary>
        public Texture2D textureZombiePuke, textureMummyToxic, textureAtom, textureDraculaLaser, texturePumpkinBall, textureDemonBall, textureSkullBall;

        /// <summary>
        /// When true, Update leaves TimeLevel unchanged, but everything else still updates.
        /// </summary>
        public bool stopTimeLevel = false;

        public string backgroundName
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the seconds left, which can go negative. Draw truncates it toward zero, so 12.7
        /// shows as TIME 12 and -0.4 shows as TIME 0.
        /// </summary>
        public float TimeLevel
        {
            get;
            set;
        }

        public SpriteFont Font
        {
            get;
            set;
        }
        
        public Texture2D Background
        {
            get;
            set;
        }

        /// <summary>
        /// This class never reads or changes it, and Reset does not restore it.
        /// </summary>
        public float levelCountDown = 2.99f;



        //Constructor: initializing lists
        public Level()
        {
            // Every list starts empty and non-null, so Update, Draw and Reset can walk them
            // without null checks.
            enemies = new List<Enemy>();
            removedEnemies = new List<Enemy>();

            circles = new List<Circle>();
            boxes = new List<Box>();
            hexagons = new List<Hexagon>();

            enemyExplosions = new List<AnimatedSprite>();
            circleExplosions = new List<AnimatedSprite>();
            boxExplosions = new List<AnimatedSprite>();
            hexagonExplosions = new List<AnimatedSprite>();

            levelRectangles = new List<LevelRectangle>();
            levelRectanglesExplosions = new List<LevelRectangle>();

            elevators = new List<Elevator>();

            brokenRectangles = new List<LevelRectangle>();

            removedItems = new List<Item>();
            items = new List<Item>();

            enemyShots = new List<EnemyShot>();
        }

        //For updating state of every component in the level and decreasing level Time
        public void Update(GameTime gameTime)
        {
            //Decreasing level time-------------------------
            if (!stopTimeLevel) TimeLevel = TimeLevel - (float)gameTime.ElapsedGameTime.TotalSeconds;
            //----------------------------------------------
            foreach (Circle circle in circles)
            {
                // The circle updates before Shoot is asked, so a new shot starts from this frame's
                // sprite position.
                circle.Update(gameTime);

                if (circle.Shoot())
                {
                    // CreateShoot adds to enemyShots, not circles, so the list being walked is not
                    // modified.
                    CreateShoot(circle);
                }
            }

            foreach (Box box in boxes)
            {
                box.Update(gameTime);
            }

            foreach (Hexagon hexagon in hexagons)
            {
                hexagon.Update(gameTime);
            }

            foreach (AnimatedSprite exp in enemyExplosions)
            {
                exp.Update(gameTime);
            }

            foreach (LevelRectangle rect in levelRectangles)
            {
                rect.Update(gameTime);
            }

            foreach (Item item in items)
            {
                item.Update(gameTime);
            }

            foreach (LevelRectangle exp in levelRectanglesExplosions)
            {
                exp.Update(gameTime);
            }

            // Shots move before RemoveEnemyShots checks them, so a shot is dropped in the same
            // frame it reaches a rectangle or the ground.
            foreach (EnemyShot shot in enemyShots)
            {
                shot.Update(gameTime);
            }

            // Pruning runs after all the loops above, because removing from a List during its
            // foreach would throw InvalidOperationException.
            RemoveExplosions();

            RemoveEnemyShots();
        }

        //For drawing every component in the level
        private Vector2 Ratio;
        public void Draw(SpriteBatch batch, Vector2 ratio)
        {
            Ratio = ratio;

            foreach (Circle circle in circles)
            {
                circle.Draw(batch, ratio);
            }
            foreach (Box box in boxes)
            {
                box.Draw(batch, ratio);
            }
            foreach (Hexagon hexagon in hexagons)
            {
                hexagon.Draw(batch, ratio);
            }
            foreach (AnimatedSprite exp in enemyExplosions)
            {
                exp.Draw(batch, ratio);
            }

            foreach (LevelRectangle rect in levelRectangles)
            {
                rect.Draw(batch, ratio);
            }

            // Elevators are drawn here, but Update does not tick them.
            foreach (Elevator elevator in elevators)
            {
                elevator.Draw(batch, ratio);
            }

            foreach (Item item in items)
            {
                item.Draw(batch, ratio);
            }

            foreach (EnemyShot shot in enemyShots)
            {
                shot.Draw(batch, ratio);
            }

            foreach (LevelRectangle exp in levelRectanglesExplosions)
            {
                exp.Draw(batch, ratio);
            }

            //Drawing Level Time-------------------------------
            batch.DrawString(Font, "TIME " + ((int)TimeLevel), new Vector2(330, 385)*ratio, Color.Orange, 0.0f, Vector2.Zero, ratio, SpriteEffects.None, 0);
            //-------------------------------------------------
        }

        //To remove all explosions that stop their animation
        private void RemoveExplosions()
        {
            //Enemies
            List<AnimatedSprite> exps = new List<AnimatedSprite>();
            // Finished explosions are gathered first and removed in a second pass, since a List
            // cannot change while foreach walks it.
            foreach (AnimatedSprite exp in enemyExplosions)
            {
                if (!exp.IsAnimationRunning())
                {
                    exps.Add(exp);
                }
            }
            foreach (AnimatedSprite exp in exps)
            {
                enemyExplosions.Remove(exp);
            }
            exps.Clear();

            //LevelRectangles
            List<LevelRectangle> expsLR = new List<LevelRectangle>();
            // Rectangle explosions get the same two-pass removal, based on each one's own
            // animation state.
            foreach (LevelRectangle exp in levelRectanglesExplosions)
            {
                if (!exp.IsAnimationRunning())
                {
                    expsLR.Add(exp);
                }
            }
            foreach (LevelRectangle rects in expsLR)
            {
                levelRectanglesExplosions.Remove(rects);
            }
        }

        /// <summary>
        /// Drops each shot whose collision rectangle overlaps any level rectangle or whose bottom
        /// is at or below GROUND_SCREEN.
        /// </summary>
        private void RemoveEnemyShots()
        {
            List<EnemyShot> shotsToRemove = new List<EnemyShot>();
            foreach (EnemyShot shot in enemyShots)
            {
                Rectangle sh = shot.GetCollisionRectangle();

                foreach (LevelRectangle rect in levelRectangles)
                {
                    // A shot touching several rectangles, or a rectangle and the ground, is queued
                    // more than once. The extra Remove calls find nothing and return false.
                    if (rect.rectangle.Intersects(sh))
                    {
                        shotsToRemove.Add(shot);
                    }
                }

                // For example, a shot at Y 300 with Height 20 has its bottom at 320, so it is
                // removed whenever GROUND_SCREEN is 320 or less.
                if ((sh.Y + sh.Height) >= Constants.GROUND_SCREEN)
                {
                    shotsToRemove.Add(shot);
                }
            }

            foreach (EnemyShot shot in shotsToRemove)
            {
                enemyShots.Remove(shot);
            }

            shotsToRemove.Clear();
        }

        //Reseting components in Level
        public void Reset()
        {
            // Only the lists are emptied; TimeLevel, levelCountDown, stopTimeLevel, the textures,
            // song, font and background keep their values.
            enemies.Clear();
            removedEnemies.Clear();

            circles.Clear();
            boxes.Clear();
            hexagons.Clear();

            enemyExplosions.Clear();
            circleExplosions.Clear();
            boxExplosions.Clear();
            hexagonExplosions.Clear();
            levelRectangles.Clear();
            levelRectanglesExplosions.Clear();
            elevators.Clear();

            brokenRectangles.Clear();

            removedItems.Clear();
            items.Clear();

            enemyShots.Clear();
        }

        /// <summary>
        /// Chooses a shot texture from the circle's color string and places the shot at the
        /// circle's scaled horizontal center on its top edge. A color outside the seven listed
        /// makes no shot.
        /// </summary>
        private void CreateShoot(Circle circle)
        {
            EnemyShot newShot = null;
            // circle.color must be non-null, since the instance Equals call is made on it.
            if (circle.color.Equals("zombie"))
            {
                newShot = new EnemyShot(textureZombiePuke, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("pumpkin"))
            {
                newShot = new EnemyShot(texturePumpkinBall, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("mummy"))
            {
                newShot = new EnemyShot(textureMummyToxic, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("dracula"))
            {
                newShot = new EnemyShot(textureDraculaLaser, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("demon"))
            {
                newShot = new EnemyShot(textureDemonBall, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("radioactive"))
            {
                newShot = new EnemyShot(textureAtom, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }
            else if (circle.color.Equals("skull"))
            {
                newShot = new EnemyShot(textureSkullBall, new Vector2(circle.spritePos.X + circle.frameWidth * circle.Scale.X / 2, circle.spritePos.Y), 1, 1);
            }

            // Only a matched color reaches this block and adds a shot.
            if (newShot != null)
            {
                // The scale is the reciprocal of the circle's TextureDivisor, so a divisor of 2
                // gives 0.5.
                newShot.Scale = 1.0f / circle.TextureDivisor();

                // Shifts the shot left by half its scaled width so that its center, not its left
                // edge, sits on the circle's center. For example, frameWidth 40 at scale 0.5 moves
                // it 10 left.
                newShot.Position.X -= newShot.frameWidth * newShot.Scale / 2;

                int space = 100;
                // Starts the shot 100 units lower, scaled with the shot; at scale 0.5 that is 50
                // units.
                newShot.Position.Y += space * newShot.Scale;

                enemyShots.Add(newShot);
            }
        }
    }
}
