using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using GP.Helpers;

namespace GP
{
    /// <summary>
    /// Light dynamic block that collisions fling around. The message variant sizes itself from text
    /// and draws that text on a widened plate.
    /// </summary>
    public class PlainBlock : Actor
    {
        // Variables used for layout editing.
        private float _width;
        private float _height;

        // Variables for messages created in level, has differing draw mechanism.
        private bool _isMessage;
        private string _message;
        private Vector2 _messageScale;
        private Vector2 _messageOrigin;
        private SpriteFont _spriteFont;

        /// <summary>
        /// Plain block class constructor.
        /// </summary>
        public PlainBlock(string tagName, float x, float y, float width, float height, World physicsSimulator,
            GameScreen gameScreen, ScreenManager screenManager, Category collisionCategory)
            : base(tagName, x, y, physicsSimulator, gameScreen, screenManager)
        {
            // Create the plain block.
            CreatePlainBlock(tagName, x, y, width, height, physicsSimulator, gameScreen, screenManager, false, string.Empty, 1.0f, collisionCategory);
        }

        /// <summary>
        /// Constructor for plain blocks that are added in the .level file to draw a message.
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="physicsSimulator"></param>
        /// <param name="gameScreen"></param>
        /// <param name="screenManager"></param>
        /// <param name="message"></param>
        public PlainBlock(string tagName, float x, float y, World physicsSimulator,
            GameScreen gameScreen, ScreenManager screenManager, string message, float scale, Category collisionCategory)
            : base(tagName, x, y, physicsSimulator, gameScreen, screenManager)
        {
            // Get font and estimate size.
            _spriteFont = _gameScreen.ScreenManager.SpriteFonts.MenuSpriteFont;
            // Block size is the measured text times scale, so 200 x 40 px at scale 0.5 gives 100 x
            // 20. A null message throws here.
            Vector2 messageSize = _spriteFont.MeasureString(message.ToString());

            // Create the plain block.
            CreatePlainBlock(tagName, x, y, messageSize.X * scale, messageSize.Y*scale, physicsSimulator, gameScreen, screenManager, true, message, scale, collisionCategory);
        }

        /// <summary>
        /// Method we call that joins actual constructors.
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="physicsSimulator"></param>
        /// <param name="gameScreen"></param>
        /// <param name="screenManager"></param>
        /// <param name="isMessage"></param>
        private void CreatePlainBlock(string tagName, float x, float y, float width, float height, World physicsSimulator,
            GameScreen gameScreen, ScreenManager screenManager, bool isMessage, string message, float scale, Category collisionCategory)
        {
            // Set draw switches.
            _supportsDrawing = true;        // Image should crop up on screen.
            _isFailureBlock = false;
            
            // Blocks are ignored when setting level difficulty.
            // Adjust here for specific features.
            _isIgnoredByThreshold = true;

            // Don't check for gameplay-relevant actor collisions, since blocks are ignored.
            _isGameplayRelevant = false;

            // Set message.
            _isMessage = isMessage;
            _message = message;
            // Both scales start at scale, and Load replaces them for message blocks.
            _scale = new Vector2(scale, scale);
            _messageScale = new Vector2(scale, scale);

            // Save dims.
            _width = width;
            _height = height;

            // Default.
            // Mass.
            float mass = 2.0f;      // Light weight gives effect of gerbils flinging blocks a long way when they hit.

            // Message blocks are lighter still.
            if (_isMessage)
            {
                mass = 0.5f;
            }

            // Width extender for message blocks.
            // Additional width is 10px each side.
            float extraLengths = 0;
            if (_isMessage)
            {
                // For messages the physics shape is 20 px wider than _width, so 100 px of text
                // gives a 120 px body. Load widens the plate texture by the same 20.
                extraLengths = 20f;     
            }

            _body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(_position), this);
            _body.BodyType = BodyType.Dynamic;

            // Let's be a bit less fussy about resolution - use Comic sans resolution.
            float gridScale = 1.111f;

            // Half extents: a 120 x 20 px message block passes 60 and 10 px.
            Vertices rect = PolygonTools.CreateRectangle(ConvertUnits.ToSimUnits((_width+extraLengths)/2), ConvertUnits.ToSimUnits(_height / 2));
            _shape = new PolygonShape(rect, gridScale);
            _fixture = _body.CreateFixture(_shape);

            // Assignable collision categories.
            _fixture.CollisionCategories = collisionCategory;
            // Category and mask share one value, so blocks only meet fixtures whose categories
            // overlap it.
            _fixture.CollidesWith = collisionCategory;

            // Set kinematic properties.
            _body.Friction = 1f;    // Good for large landing area - they can brace.
            // Body friction and restitution reach the fixture created above.
            _body.Restitution = 0.1f;
            // Set after CreateFixture, which recomputes mass from density and would otherwise
            // replace this value.
            _body.Mass = mass;      // This allows gerbils to kick them away.
                                    
            // Setup collisions.
            _fixture.OnCollision += OnCollision;
            _fixture.AfterCollision += OnAfterCollision;

            // Give it a kick (they start squashed together).
            _body.ApplyAngularImpulse(RandomHelper.NextFloat(-3f, +3f));
        }

        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            // Call base method to load texture.
            base.Load(texture, useThisNonCenterOrigin);

            // Make a gradiant grey texture, adjust sizes.
            if (_isMessage)
            {
                // Replaces whatever base.Load set with a plate 20 px wider than the text area,
                // matching the widened physics shape.
                _texture = DrawingHelper.CreateRectangleTexture(GerbilPhysicsGame.GraphicsDevice, (int)_width + 20, (int)_height, 2, 0, 0, Dashboard.LetterTopLeft, Color.DarkGray, Dashboard.LetterBottomLeft);
                
                // The plate is built at block size, so it draws unscaled.
                _scale = Vector2.One;
                // Origin sits at the plate centre, (60, 10) for a 100 x 20 block, so the plate
                // turns about the body centre.
                _origin = new Vector2((_width+20) / 2, _height / 2);

                Vector2 messageSize = _spriteFont.MeasureString(_message.ToString());
                float sx = _width / messageSize.X;
                float sy = _height / messageSize.Y;
                // Scales the text to fill the block: measured 200 px and _width 100 give 0.5, the
                // constructor scale again.
                _messageScale = new Vector2(sx, sy);
                // A centred origin lets the text rotate with the block about the same point.
                _messageOrigin = new Vector2(messageSize.X / 2, messageSize.Y / 2);
            }
            // Texture isn't null for not message blocks (i.e. in editing).
            else if (_texture != null)
            {
                // New method uses texture sizes.
                float sx = _width / _texture.Width;
                // Stretches the texture to the block, so a 64 px texture on a 128 px block gives
                // scale 2.
                float sy = _height / _texture.Height;
                _scale = new Vector2(sx, sy);
            }
        }

        /// <summary>
        /// Blocks are indestructible - nothing happens if this is called.
        /// </summary>
        /// <param name="contactPoint"></param>
        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            // Empty method.
        }

        /// <summary>
        /// Public name for set texture that we call when loading level layout.
        /// </summary>
        /// <param name="texture"></param>
        public void SetTexture(Texture2D texture)
        {
            // Only stores the texture; the sizing scale is worked out in Load.
            _texture = texture;
        }

        /// <summary>
        /// Draws plain block.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time (stopwatch time) for time-based motion calculation.</param>
        /// <param name="spriteBatch">Drawing sprite batch.</param>
        /// <param name="spriteFont">Font used for drawing text.</param>
        /// <param name="fade">Fade from transition effects.</param>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            // The base draw puts the plate down first so the text lands on top.
            base.Draw(elapsedTime, spriteBatch, spriteFont, fade);

            // Draw message if needed.
            if (_isMessage)
            {
                Color color = Color.LightBlue * fade;
                // Uses the same position and rotation as the body, so the text turns with the
                // block; fade dims it during screen transitions.
                spriteBatch.DrawString(_spriteFont, _message.ToString(), _position, color, _rotation, _messageOrigin, _messageScale, SpriteEffects.None, 0);
            }
        }
    }
}
