/*
 * Turns right mouse button input into pinch GestureSamples for play without a touch screen. Update
 * polls the mouse once per frame, keeps the two simulated finger positions and the pinch flag, and
 * queues gestures in _gestures. Callers drain that queue through IsGestureAvailable and
 * ReadGesture, while Draw reuses the same positions for the blobs. LoadContent builds the sprite
 * batch and blob texture that Draw needs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP
{
    /// <summary>
    /// Multitouch from a PC: dragging with the right mouse button held simulates a two finger pinch, one finger
    /// at the mouse and the other mirrored around the centre of the screen. Each movement gives a Pinch gesture,
    /// releasing the button a PinchComplete; InputState reads them with IsGestureAvailable / ReadGesture.
    /// With DrawBlobs set, a blob is drawn at each simulated finger.
    /// </summary>
    public class MultitouchSimulator : DrawableGameComponent
    {
        private const int _blobRadius = 16;

        private readonly Queue<GestureSample> _gestures = new Queue<GestureSample>();

        private bool _isPinching;
        private Vector2 _touchPosition1;
        private Vector2 _touchPosition2;

        private SpriteBatch _spriteBatch;
        private Texture2D _blobTexture;

        public bool DrawBlobs { get; set; }

        public bool IsGestureAvailable
        {
            get { return _gestures.Count > 0; }
        }

        public MultitouchSimulator(Game game)
            : base(game)
        {
            // blobs go over everything else
            DrawOrder = int.MaxValue;
        }

        public GestureSample ReadGesture()
        {
            // Dequeue throws InvalidOperationException on an empty queue, so check
            // IsGestureAvailable first.
            return _gestures.Dequeue();
        }

        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);

            int diameter = _blobRadius * 2;
            Color[] data = new Color[diameter * diameter];
            for (int y = 0; y < diameter; y++)
            {
                for (int x = 0; x < diameter; x++)
                {
                    // Each pixel's centre (hence the +0.5) is tested against the blob centre at
                    // (16,16). With radius 16 the texture is 32x32, and pixels outside the circle
                    // stay transparent.
                    bool inside = Vector2.Distance(new Vector2(x + 0.5f, y + 0.5f), new Vector2(_blobRadius, _blobRadius)) <= _blobRadius;
                    data[y * diameter + x] = inside ? Color.White : Color.Transparent;
                }
            }

            _blobTexture = new Texture2D(GraphicsDevice, diameter, diameter, false, SurfaceFormat.Color);
            _blobTexture.SetData(data);
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouseState = Mouse.GetState();

            if (mouseState.RightButton == ButtonState.Pressed)
            {
                Vector2 centre = new Vector2(GraphicsDevice.Viewport.Width / 2.0f, GraphicsDevice.Viewport.Height / 2.0f);
                Vector2 position1 = new Vector2(mouseState.X, mouseState.Y);
                // Reflects the mouse through the screen centre. On an 800x480 viewport the centre
                // is (400,240), so the mouse at (500,300) puts the second finger at (300,180).
                Vector2 position2 = centre * 2.0f - position1;

                // The first pressed frame only records positions, and a frame where the mouse has
                // not moved queues nothing. So every Pinch carries a non-zero delta from the
                // previous sample.
                if (_isPinching && position1 != _touchPosition1)
                {
                    _gestures.Enqueue(new GestureSample(GestureType.Pinch, gameTime.TotalGameTime,
                        position1, position2, position1 - _touchPosition1, position2 - _touchPosition2));
                }

                _isPinching = true;
                _touchPosition1 = position1;
                _touchPosition2 = position2;
            }
            else if (_isPinching)
            {
                _isPinching = false;
                // Sent once when the button is released after a pinch; its positions and deltas
                // are all zero.
                _gestures.Enqueue(new GestureSample(GestureType.PinchComplete, gameTime.TotalGameTime,
                    Vector2.Zero, Vector2.Zero, Vector2.Zero, Vector2.Zero));
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (DrawBlobs && _isPinching)
            {
                Vector2 origin = new Vector2(_blobRadius, _blobRadius);
                // Multiplying Color.Orange by 0.6 scales all four channels, giving a 60%
                // translucent orange in premultiplied form.
                Color blobColor = Color.Orange * 0.6f;

                _spriteBatch.Begin();
                _spriteBatch.Draw(_blobTexture, _touchPosition1, null, blobColor, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
                _spriteBatch.Draw(_blobTexture, _touchPosition2, null, blobColor, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
                _spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
