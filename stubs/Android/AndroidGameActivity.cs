// Stand-in for MonoGame's Android members (MonoGame.Framework.Android), which DesktopGL lacks:
// AndroidGameActivity, the activity a MonoGame Android game runs in, and the static Game.Activity.
// Off a device the mouse is the touch screen: MonoGame DesktopGL has the switches for it
// (TouchPanel.EnableMouseTouchPoint/EnableMouseGestures) but does not feed the mouse to the TouchPanel,
// so the activity does, as the device's touch screen would.
using System;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		/// <summary>
		/// The running activity, set when it is created.
		/// </summary>
		internal static AndroidGameActivity Running { get; set; }

		protected internal override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Running = this;
		}

		/// <summary>
		/// The game's view goes on screen and takes the touches.
		/// </summary>
		public override void SetContentView(Android.Views.View view)
		{
			base.SetContentView(view);
			TouchPanel.EnableMouseTouchPoint = true;
			TouchPanel.EnableMouseGestures = true;

			var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			game.Components.Add(new MouseTouchScreen(game));
		}

		/// <summary>
		/// Turns the left mouse button into one finger on the TouchPanel, before the game reads its input.
		/// </summary>
		private sealed class MouseTouchScreen : GameComponent
		{
			private static readonly MethodInfo _addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
				null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

			private int _touchId;
			private bool _isDown;
			private Vector2 _lastPosition;

			public MouseTouchScreen(Game game) : base(game)
			{
				UpdateOrder = int.MinValue;
			}

			public override void Update(GameTime gameTime)
			{
				MouseState mouse = Mouse.GetState();
				var position = new Vector2(mouse.X, mouse.Y);
				bool isDown = mouse.LeftButton == ButtonState.Pressed && Game.IsActive;

				if (isDown && !_isDown)
				{
					_touchId++;
					AddEvent(TouchLocationState.Pressed, position);
				}
				else if (isDown && position != _lastPosition)
				{
					AddEvent(TouchLocationState.Moved, position);
				}
				else if (!isDown && _isDown)
				{
					AddEvent(TouchLocationState.Released, position);
				}

				_isDown = isDown;
				_lastPosition = position;
			}

			private void AddEvent(TouchLocationState state, Vector2 position)
			{
				_addEvent.Invoke(null, new object[] { _touchId, state, position, true });

			}
		}
	}

	public static class AndroidGameExtensions
	{
		extension(Game)
		{
			/// <summary>
			/// The activity the game runs in.
			/// </summary>
			public static AndroidGameActivity Activity
			{
				get { return AndroidGameActivity.Running; }
			}
		}
	}
}
