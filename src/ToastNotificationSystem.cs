using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
	/// <summary>
	/// Pop-up notices ("toasts") such as a newly earned achievement: queued, then shown one after the other, each
	/// sliding in at the top of the screen, staying a while and sliding out (timings Dashboard.Toasts*).
	/// Timed in Update, drawn over everything by ScreenManager.Draw.
	/// </summary>
	public sealed class ToastNotificationSystem : GameComponent
	{
		private readonly Queue<string> _toastsWaiting = new Queue<string>();

		// the toast on screen (null when none) and the time since it started,
		// negative while waiting for the delay between toasts
		private string _toastCurrent;
		private float _toastTimer;

		private const float _constTextScale = 0.8f;
		private const float _constPanelWidth = 760f;
		private const float _constPanelHeight = 70f;
		private const float _constPanelTop = 20f;
		private readonly Color _panelColor = new Color(0, 0, 0, 180);

		public ToastNotificationSystem(Game game) : base(game)
		{
			Logging.WriteLine("LOG: ToastNotificationSystem Constructor");

			game.Services.AddService(typeof(ToastNotificationSystem), this);
		}

		/// <summary>
		/// Queues a notice, shown once those before it have gone
		/// </summary>
		public void AddToast(string message)
		{
			Logging.WriteLine("LOG: ToastNotificationSystem queued toast: {0}", message);
			_toastsWaiting.Enqueue(message);
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			if (_toastCurrent == null)
			{
				if (_toastsWaiting.Count == 0)
				{
					return;
				}

				_toastCurrent = _toastsWaiting.Dequeue();
				// Starts negative, so the toast waits ToastsDelayBetweenStarting seconds before
				// sliding in; Draw skips it meanwhile.
				_toastTimer = -Dashboard.ToastsDelayBetweenStarting;
			}

			_toastTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

			// When slide-in, hold and slide-out are over, the slot frees and the next queued toast
			// starts on the next update.
			if (_toastTimer > Dashboard.ToastsDurationTransitionOn + Dashboard.ToastsDurationOn + Dashboard.ToastsDurationTransitionOff)
			{
				_toastCurrent = null;
			}
		}

		public void Draw(GameTime gameTime)
		{
			if (_toastCurrent == null || _toastTimer < 0)
			{
				return;
			}

			// how far the toast is in: 0 hidden above the screen, 1 fully in
			float shown;
			float holdEnd = Dashboard.ToastsDurationTransitionOn + Dashboard.ToastsDurationOn;

			if (_toastTimer < Dashboard.ToastsDurationTransitionOn)
			{
				shown = _toastTimer / Dashboard.ToastsDurationTransitionOn;
			}
			else if (_toastTimer < holdEnd)
			{
				shown = 1.0f;
			}
			else
			{
				// Clamped so a timer past the end gives 0 instead of a negative value.
				shown = MathHelper.Clamp(1.0f - (_toastTimer - holdEnd) / Dashboard.ToastsDurationTransitionOff, 0.0f, 1.0f);
			}

			ScreenManager screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));
			SpriteBatch spriteBatch = screenManager.SpriteBatch;
			SpriteFont spriteFont = screenManager.SpriteFonts.MenuSpriteFontSmall;

			// slide down from above the top of the screen (HUD space 1280x720)
			float top = _constPanelTop - (1.0f - shown) * (_constPanelTop + _constPanelHeight);
			// top runs from -70 at shown 0 to 20 at shown 1; e.g. shown 0.5 gives 20 - 0.5 * 90 =
			// -25. Panel X is (1280 - 760) / 2 = 260.
			Rectangle panel = new Rectangle((int)((1280f - _constPanelWidth) / 2f), (int)top, (int)_constPanelWidth, (int)_constPanelHeight);
			Vector2 textPos = new Vector2(640f, top + _constPanelHeight / 2f);
			// Origin at the text centre, so textPos centres the text in the panel.
			Vector2 textOrigin = spriteFont.MeasureString(_toastCurrent) / 2f;

			spriteBatch.Begin();
			spriteBatch.Draw(screenManager.BlankTexture, panel.ToCurrentBackBuffer(), _panelColor);
			spriteBatch.DrawString(spriteFont, _toastCurrent, textPos.ToCurrentBackBuffer(), Color.Wheat, 0.0f,
				textOrigin, _constTextScale.ToCurrentScale(), SpriteEffects.None, 0);
			spriteBatch.End();
		}
	}
}
