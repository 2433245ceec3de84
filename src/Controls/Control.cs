using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP.Controls
{
    /// <summary>
    /// Base of the touch controls the menu screens lay out in HUD coordinates.
    /// A control is a rectangle (Position relative to its parent, Size) holding child controls.
    /// Input, update and draw pass down the tree; taps reach the control under the finger.
    /// </summary>
    public class Control
    {
        private Vector2 _position;
        private Vector2 _size;
        private Control _parent;
        private readonly List<Control> _children = new List<Control>();

        private static RasterizerState _rasterizerStateClipped;     // made for the graphics device in use

        /// <summary>
        /// Top left, relative to the parent control (HUD coordinates for a root control)
        /// </summary>
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Control Parent
        {
            get { return _parent; }
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public Control this[int index]
        {
            get { return _children[index]; }
        }

        /// <summary>
        /// Top left in HUD coordinates
        /// </summary>
        public Vector2 AbsolutePosition
        {
            // Walks the whole parent chain on every call, so the result always reflects parents
            // moved since the last call.
            get { return (_parent == null) ? _position : _parent.AbsolutePosition + _position; }
        }

        public void AddChild(Control child)
        {
            child._parent = this;
            _children.Add(child);
        }

        public void RemoveAllChildren()
        {
            foreach (Control child in _children)
            {
                child._parent = null;
            }
            _children.Clear();
        }

        /// <summary>
        /// Is the point (in the parent's coordinates) inside this control?
        /// </summary>
        public bool Contains(Vector2 positionInParent)
        {
            // Half-open bounds: the left and top edges are inside, the right and bottom edges are
            // not. Two touching controls never both contain a shared edge point, and a zero-size
            // control contains nothing.
            return positionInParent.X >= _position.X && positionInParent.X < _position.X + _size.X &&
                   positionInParent.Y >= _position.Y && positionInParent.Y < _position.Y + _size.Y;
        }

        /// <summary>
        /// Reads this tick's gestures. The base passes the input on to the children.
        /// </summary>
        public virtual void HandleInput(InputState input)
        {
            foreach (Control child in _children)
            {
                child.HandleInput(input);
            }
        }

        /// <summary>
        /// A tap at a point in the parent's coordinates. The base passes it to the child under the point.
        /// Returns true when a control took the tap.
        /// </summary>
        public virtual bool HandleTap(Vector2 positionInParent, PlayerIndex playerIndex)
        {
            // A tap outside this control is not offered to its children, even to a child that
            // reaches past this control's area.
            if (!Contains(positionInParent))
            {
                return false;
            }

            Vector2 positionLocal = positionInParent - _position;
            // Last child first: later children draw on top, so the topmost control under the
            // finger gets the tap first.
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (_children[i].HandleTap(positionLocal, playerIndex))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Is a finger still on the screen? (a drag ends when it is lifted)
        /// </summary>
        protected static bool IsTouchHeld(InputState input)
        {
            foreach (TouchLocation touchLocation in input.TouchState)
            {
                // A Released touch does not count, and an empty touch state gives false.
                if (touchLocation.State == TouchLocationState.Pressed || touchLocation.State == TouchLocationState.Moved)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void Update(GameTime gameTime)
        {
            foreach (Control child in _children)
            {
                child.Update(gameTime);
            }
        }

        /// <summary>
        /// Draws the control inside an open SpriteBatch. parentOrigin is the parent's top left in HUD coordinates.
        /// The base draws the children.
        /// </summary>
        public virtual void Draw(GameScreen screen, SpriteBatch spriteBatch, Vector2 parentOrigin, GameTime gameTime)
        {
            Vector2 origin = parentOrigin + _position;
            foreach (Control child in _children)
            {
                child.Draw(screen, spriteBatch, origin, gameTime);
            }
        }

        /// <summary>
        /// The HUD area the control may draw in, given its parent's top left. Drawing outside it is clipped.
        /// </summary>
        public virtual Rectangle GetClipRectangle(Vector2 parentOrigin)
        {
            Vector2 origin = parentOrigin + _position;
            // Coordinates are truncated to whole pixels, so an origin at 10.7 gives 10.
            return new Rectangle((int)origin.X, (int)origin.Y, (int)_size.X, (int)_size.Y);
        }

        /// <summary>
        /// Draws a control tree in HUD space with its own SpriteBatch Begin/End, clipped to the control's area.
        /// </summary>
        public static void BatchDraw(GameScreen screen, Control control, Camera camera, GraphicsDevice graphicsDevice,
                                     SpriteBatch spriteBatch, Vector2 offset, GameTime gameTime)
        {
            // clip rectangle: HUD -> screen coordinates, kept inside the viewport
            Rectangle clipHUD = control.GetClipRectangle(offset);
            Vector2 topLeft = camera.ToScreenPositionFromHUD(new Vector2(clipHUD.Left, clipHUD.Top));
            Vector2 bottomRight = camera.ToScreenPositionFromHUD(new Vector2(clipHUD.Right, clipHUD.Bottom));
            // Width and height come from the mapped corners, so a camera scale between HUD and
            // screen carries over to the clip size.
            Rectangle clipScreen = new Rectangle((int)topLeft.X, (int)topLeft.Y,
                                                 (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y));
            // An area wholly off screen becomes an empty rectangle, so nothing of the control
            // draws.
            clipScreen = Rectangle.Intersect(clipScreen, graphicsDevice.Viewport.Bounds);

            // Saved so that drawing after this batch is not clipped to this control.
            Rectangle scissorRectangleBefore = graphicsDevice.ScissorRectangle;
            graphicsDevice.ScissorRectangle = clipScreen;

            // a state is bound to the first device that uses it: a game made again (Android recreating the activity) has a new device
            if (_rasterizerStateClipped == null || _rasterizerStateClipped.GraphicsDevice != graphicsDevice)
            {
                _rasterizerStateClipped = new RasterizerState() { CullMode = CullMode.None, ScissorTestEnable = true };
            }

            // The scissor rectangle only applies through a rasterizer state with ScissorTestEnable
            // set. The HUD matrix maps the sprites to screen space, where the clip was computed.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, _rasterizerStateClipped, null,
                              camera.CameraMatrixHUD);
            // The same offset that built the clip rectangle, so the drawing and its clip line up.
            control.Draw(screen, spriteBatch, offset, gameTime);
            spriteBatch.End();

            graphicsDevice.ScissorRectangle = scissorRectangleBefore;
        }
    }
}
