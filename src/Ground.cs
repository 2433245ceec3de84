using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;

namespace GP
{
    /// <summary>
    /// Static ground piece, built either as a centred rectangle or from a vertex path split into
    /// convex shapes. Blocks are indestructible and, when drawn, draw themselves without calling
    /// the base draw.
    /// </summary>
    public class Ground : Actor
    {
        // Variables for drawable blocks.
        private Rectangle _textureRect;
        private Rectangle _textureBorderRect;
        private Color _borderColor;

        // Information about the ground piece path shape (if available).
        private Vertices _vertices = new Vertices();
        private bool _isPolygon;

        // Data about original ground block width and height - need to store this for later.
        // (See _groundWidth and _groundHeight).
        private float _groundWidth;
        private float _groundHeight;

        // TextureItem list for ground - those with high scrollrates (>= 2, typically) are not in level editor
        // (we bypass serialization), but they are added here after game level is set for background zone structures (0-3).
        private List<TextureItem> _textureItems;

        // Keep track of texture item offset from parent position.
        private List<Vector2> _textureItemOffsets;

        /// <summary>
        /// Block platform class constructor.
        /// </summary>
        public Ground(string tagName, float x, float y, float blockWidth, float blockHeight, bool isDrawn, bool isFailureBlock, bool createFixture, float friction, float restitution, Color gradiantUpperColor, Color gradiantLowerColor, Color borderColor, World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager, Category collisionCategory, bool isSilent)
            : base(tagName, x, y, physicsSimulator, gameScreen, screenManager)
        {
            _supportsDrawing = isDrawn;
            _isFailureBlock = isFailureBlock;
            _isSilent = isSilent;

            // Blocks of all kinds are ignored when setting level difficulty.
            // Adjust here for specific features.
            _isIgnoredByThreshold = true;

            // Don't check for gameplay-relevant actor collisions, since ground blocks are checked separately for importance in gameplay.
            _isGameplayRelevant = false;

            // False selects the border-and-infill drawing in Draw. The path constructor sets it
            // true and draws only edges.
            _isPolygon = false;

            _body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(_position), this);
            _body.BodyType = BodyType.Static;

            // Fixed grid scale factor for all ground blocks.
            float gridScale = 1.111f;
            // CreateRectangle takes half extents centred on the body origin, so a 100 x 40 px
            // block passes 50 and 20 px before conversion to simulation units.
            Vertices rect = PolygonTools.CreateRectangle(ConvertUnits.ToSimUnits(blockWidth / 2), ConvertUnits.ToSimUnits(blockHeight / 2));
            // The second PolygonShape argument is the shape density.
            _shape = new PolygonShape(rect, gridScale);

            // Without a fixture the body collides with nothing and OnCollision is never attached.
            if (createFixture)
            {
                _fixture = _body.CreateFixture(_shape);

                // Collision group 200 is shared by all ground pieces.
                _fixture.CollisionGroup = 200;

                // Categories and what they collide with are entirely uniform for static particles (maybe).
                _fixture.CollisionCategories = collisionCategory;
                // Category and mask are the same value, so this block only meets fixtures whose
                // categories overlap collisionCategory.
                _fixture.CollidesWith = collisionCategory;

                _fixture.OnCollision += OnCollision;
            }

            // The body friction and restitution setters only reach fixtures already attached, so
            // these follow CreateFixture.
            _body.Friction = friction;
            _body.Restitution = restitution;

            // Create texture for block - but don't show it.
            if (_supportsDrawing)
            {
                // Create square block texture with gradiant.
                _texture = DrawingHelper.CreateGradientTexture(GerbilPhysicsGame.GraphicsDevice, (int)blockHeight - 2, gradiantUpperColor, gradiantLowerColor);

                // Stored only for drawn blocks; UpdateAfterPhysics uses them to re-centre both
                // rectangles on the current position.
                _groundHeight = blockHeight;
                _groundWidth = blockWidth;

                // Top-left is centre minus half size: x 400 and width 100 give X 350. The integer
                // casts truncate each term separately.
                _textureBorderRect = new Rectangle((int)x - (int)blockWidth / 2, (int)y - (int)blockHeight / 2, (int)blockWidth, (int)blockHeight);

                int trim = 3;
                // Inner rect is trimmed 3 px per side, so a 100 px block gets a 94 px infill
                // starting at X 353. The same 3 appears in UpdateAfterPhysics.
                _textureRect = new Rectangle((int)x - (int)blockWidth / 2 + trim, (int)y - (int)blockHeight / 2 + trim, (int)blockWidth - 2 * trim, (int)blockHeight - 2 * trim);

                _borderColor = borderColor;
            }
        }

        /// <summary>
        /// Block platform class constructor that takes a vertices path and outputs several convex shapes.
        /// </summary>
        public Ground(string tagName, float x, float y, bool isDrawn, Vertices vertices, bool isFailureBlock, bool createFixture, float friction, float restitution, Color gradiantUpperColor, Color gradiantLowerColor, Color borderColor, World physicsSimulator, GameplayScreen gameplayScreen, ScreenManager screenManager, bool isSilent)
            : base(tagName, x, y, physicsSimulator, gameplayScreen, screenManager)
        {
            _supportsDrawing = isDrawn;
            _isFailureBlock = isFailureBlock;
            _isSilent = isSilent;

            // Blocks of all kinds are ignored when setting level difficulty.
            // Adjust here for specific features.
            _isIgnoredByThreshold = true;

            // Don't check for gameplay-relevant actor collisions, since ground blocks are checked separately for importance in gameplay.
            _isGameplayRelevant = false;

            _isPolygon = true;

            _body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(_position), this);
            _body.BodyType = BodyType.Static;

            _body.Friction = friction;
            _body.Restitution = restitution;

            // We must compile an array of vertices with simulation units for the physics simulator.
            float gridScale = 1.111f;
            // Path vertices are offsets from the block position, since Draw adds _position to
            // each. They are converted to simulation units in a new list.
            Vertices convertedVertices = new Vertices(vertices.Count);
            foreach (Vector2 v in vertices)
            {
                // Convert each vertex to simulation units.
                convertedVertices.Add(ConvertUnits.ToSimUnits(v));
            }
            // Farseer shapes and the convexity test expect counter-clockwise winding. Only the
            // converted copy is reordered; _vertices keeps the caller's order.
            convertedVertices.ForceCounterClockWise();

            var pieces = new List<Vertices>(2);
            var shapes = new List<Shape>(2);
            if (convertedVertices.IsConvex())
            {
                pieces.Add(convertedVertices);
            }
            else
            {
                // A concave path is replaced by its convex partition. A count above six is only
                // logged, never limited.
                pieces = EarclipDecomposer.ConvexPartition(convertedVertices);
                if (pieces.Count > 6)
                {
                    Logging.WriteLine("LOG: Warning: Decomposed polygon has >6 shapes - was this intended?");
                }
            }

            // Apply same density to all shapes.
            // Create shape array and add first of the shapes to it.
            _shape = new PolygonShape(pieces[0], gridScale);
            // The first piece goes to _shape and the main _fixture, the rest to extra fixtures. An
            // empty piece list throws at pieces[0].
            pieces.RemoveAt(0);
            foreach (Vertices piece in pieces)
            {
                // The rest of the shapes are added to the _shapes list for later fixture assignment.
                shapes.Add(new PolygonShape(piece, gridScale));
            }

            // We need a special way of creating this fixture - multiple shapes.
            if (createFixture)
            {
                _fixture = _body.CreateFixture(_shape);

                _fixture.CollisionGroup = 200;
                // Unlike the rectangle constructor, path fixtures take every category and collide
                // with all.
                _fixture.CollisionCategories = Category.All;
                _fixture.CollidesWith = Category.All;

                _fixture.OnCollision += OnCollision;
                // Only path fixtures also hook AfterCollision.
                _fixture.AfterCollision += OnAfterCollision;
            }

            // Create fixture for given shape.
            if (createFixture && shapes.Count > 0)
            {
                // Holds only the extra pieces, and stays null when the path yields a single convex
                // shape.
                _fixtureList = new List<Fixture>(4);

                foreach (Shape shape in shapes)
                {
                    // Create fixture.
                    Fixture fixture = _body.CreateFixture(shape);
                    fixture.CollisionGroup = 200;
                    fixture.CollisionCategories = Category.All;
                    fixture.CollidesWith = Category.All;
                    fixture.OnCollision += OnCollision;
                    fixture.AfterCollision += OnAfterCollision;

                    _fixtureList.Add(fixture);
                }

                // The logged total adds one for the piece held in _fixture.
                Logging.WriteLine("LOG: Info: Decomposed concave path {0} into {1} shapes", _tagName, shapes.Count + 1);
            }

            // Set again now that every fixture exists, since the earlier set ran before any
            // fixture was attached.
            _body.Friction = friction;
            _body.Restitution = restitution;

            // Keeps the caller's pixel-unit list by reference, not the converted copy; Draw uses
            // it for the outline.
            _vertices = vertices;
        }

        /// <summary>
        /// Blocks are indestructible - nothing happens if this is called.
        /// </summary>
        /// <param name="contactPoint"></param>
        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            // Empty method.
        }

        public override void UpdateAfterPhysics(float elapsedTime)
        {
            base.UpdateAfterPhysics(elapsedTime);

            if (_supportsDrawing)
            {
                // Gradiant texture, adjust sizes but only if no texture items are present
                // (Ground blocks may be given texture items if that feature is used in future).
                if (_textureItems == null || _textureItems.Count == 0)
                {
                    _textureBorderRect.X = (int)_position.X - (int)_groundWidth / 2;
                    _textureBorderRect.Y = (int)_position.Y - (int)_groundHeight / 2;

                    // Inner rect keeps its 3 px trim inside the border rect.
                    _textureRect.X = (int)_position.X - (int)_groundWidth / 2 + 3;
                    // The +3 keeps the inner rect inside the border, matching the trim in the
                    // constructor.
                    _textureRect.Y = (int)_position.Y - (int)_groundHeight / 2 + 3;
                }
                else
                {
                    int i = 0;
                    foreach (TextureItem ti in _textureItems)
                    {
                        // Offsets line up by index with _textureItems because SetAsDrawable fills
                        // both lists in the same order.
                        ti.Position = _position + _textureItemOffsets[i];
                        ++i;
                    }
                }
            }
        }

        /// <summary>
        /// Draws ground actor.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time (stopwatch time) for time-based motion calculation.</param>
        /// <param name="spriteBatch">Drawing sprite batch.</param>
        /// <param name="spriteFont">Font used for drawing text.</param>
        /// <param name="fade">Fade from transition effects.</param>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            // Show waypoints if enabled.
            if (_screenManager.DebugPhysicsEnabled && _waypointController != null)
            {
                // Draw waypoints.
                LineBrush wpPen = _screenManager.MarkerPens.RedThick;
                // Starts at 1 so each segment joins waypoint i-1 to i. Fewer than two waypoints
                // draws nothing, and the path is not closed.
                for (int i = 1; i < _waypointController.Waypoints.Count; ++i)
                {
                    Vector2 prev = _waypointController.Waypoints[i - 1];
                    wpPen.Draw(spriteBatch, prev, _waypointController.Waypoints[i]);
                }
            }

            // Draw ground piece if it isn't invisible.
            if (_supportsDrawing)
            {
                // Draw gradiant texture pieces.
                if (_textureItems == null || _textureItems.Count == 0)
                {
                    LineBrush borderPen = _screenManager.MarkerPens.YellowThick;

                    if (_isPolygon)
                    {
                        // Draw polygon edges.
                        for (int v = 1; v < _vertices.Count; ++v)
                        {
                            Vector2 v2 = _vertices[v - 1];
                            borderPen.Draw(spriteBatch, _position + v2, _position + _vertices[v]);
                        }
                        // Closing edge from the last vertex back to the first.
                        borderPen.Draw(spriteBatch, _position + _vertices[_vertices.Count - 1], _position + _vertices[0]);

                        // Returns before the rectangle drawing; path blocks never create the
                        // gradient texture.
                        return;
                    }

                    // Default.
                    // Border + infill.
                    _gameScreen.ScreenManager.SpriteBatch.Draw(_screenManager.BlankTexture, _textureBorderRect, _borderColor);
                    // The border is drawn first as a solid fill, then the inner texture over it,
                    // leaving a 3 px frame. Reversing the order would hide the infill.
                    _gameScreen.ScreenManager.SpriteBatch.Draw(_texture, _textureRect, Color.White);
                }
                // Texture items are set.
                else
                {
                    foreach (TextureItem ti in _textureItems)
                    {
                        ti.draw(spriteBatch);
                    }
                }
            }

            // No call to base method as we already draw.
        }

        /// <summary>
        /// Sets the texture item list and updates offset vectors.
        /// </summary>
        /// <param name="tiList"></param>
        public void SetAsDrawable(List<TextureItem> tiList)
        {
            // Turns on drawing even for blocks built with isDrawn false.
            _supportsDrawing = true;
            // New lists replace any earlier ones, and the items are copied rather than keeping the
            // caller's list.
            _textureItems = new List<TextureItem>(1);
            _textureItemOffsets = new List<Vector2>(1);
            foreach (TextureItem ti in tiList)
            {
                _textureItems.Add(ti);
                // Offset is taken from the current position, so call this after the block is
                // placed. An item at (420, 300) on a block at (400, 300) stores (20, 0).
                _textureItemOffsets.Add(ti.Position - Position);
            }
        }
    }
}
