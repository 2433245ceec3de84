using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using GP.Localisation;

namespace GP.Live_Integration
{
	/// <summary>
	/// The player's side of the store and of LIVE: whether the game is still the trial (the full game is bought in the
	/// Play Store as the "fullgame" product), buying it, restoring an earlier purchase and the upsell popup shown at the
	/// end of the trial. There is no LIVE service on this platform: the gamer is the local player.
	/// The store answers asynchronously; its answers are taken up in Update, on the game thread, where the result
	/// message boxes are shown.
	/// </summary>
	public class GamerManager : GameComponent
	{
		/// <summary>
		/// Must match the product id set up in the store.
		/// </summary>
		private const string _constFullGameProductId = "fullgame";
		/// <summary>
		/// Passed to PurchaseAsync with every purchase.
		/// </summary>
		private const string _constPurchasePayload = "GerbilPhysicsFullGame";
		private const int _constMessageBoxWidth = 580;

		/// <summary>
		/// The name the local player goes by (on the device's leaderboards)
		/// </summary>
		internal const string LocalGamerTag = "Player";

		private enum BillingResult
		{
			Purchased,
			NotPurchased,
			CannotConnect,
			CouldNotStart,
		}

		private ScreenManager _screenManager;

		/// <summary>
		/// Starts as trial, and stays as it is whenever the store gives no answer.
		/// </summary>
		private bool _isTrialMode = true;
		public bool IsTrialMode { get { return _isTrialMode; } }

		// the store requests in progress (null when none)
		private Task<bool?> _isFullGamePurchasedTask;
		private Task<BillingResult> _buyGameTask;
		private Task<BillingResult> _restorePurchaseTask;

		// (the XNA type: GP.Live_Integration.LivePermissions is the achievements' own)
		private Microsoft.Xna.Framework.GamerServices.LivePermissions _livePermissions = Microsoft.Xna.Framework.GamerServices.LivePermissions.ReadWrite;
		public Microsoft.Xna.Framework.GamerServices.LivePermissions LivePermissions { get { return _livePermissions; } }

		/// <summary>
		/// Always false.
		/// </summary>
		public bool TitleUpdateWasRefused { get { return false; } }

		/// <summary>
		/// The local player, null when LIVE permissions have been taken away
		/// </summary>
		public string GamerTag { get { return _livePermissions == Microsoft.Xna.Framework.GamerServices.LivePermissions.None ? null : LocalGamerTag; } }

		public GamerManager(Game game) : base(game)
		{
			Logging.WriteLine("LOG: GamerManager Constructor");

			// Registered in the constructor, so other components can find it before Initialize.
			game.Services.AddService(typeof(GamerManager), this);
		}

		public override void Initialize()
		{
			Logging.WriteLine("LOG: GamerManager.Initialize");

			// The ScreenManager must already be in GameServices when Initialize runs.
			_screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));

			UpdateIsTrialMode();

			base.Initialize();
		}

		/// <summary>
		/// Asks the store again whether the full game has been bought. Cheap: does nothing while a request is in progress.
		/// </summary>
		public void UpdateIsTrialMode()
		{
			// No check starts while any store request is running. The answer arrives later, in
			// Update.
			if (_isFullGamePurchasedTask != null || _buyGameTask != null || _restorePurchaseTask != null)
			{
				return;
			}

			_isFullGamePurchasedTask = IsFullGamePurchasedAsync();
		}

		public void BuyGame()
		{
			// A second press while a purchase is running is ignored.
			if (_buyGameTask != null)
			{
				return;
			}

			Logging.WriteLine("LOG: GamerManager.BuyGame starts the purchase of {0}", _constFullGameProductId);
			_buyGameTask = BuyGameAsync();
		}

		public void RestorePurchase()
		{
			if (_restorePurchaseTask != null)
			{
				return;
			}

			Logging.WriteLine("LOG: GamerManager.RestorePurchase looks for earlier purchases");
			_restorePurchaseTask = RestorePurchaseAsync();
		}

		/// <summary>
		/// The end of the trial: offer the full game (one upsell box at a time)
		/// </summary>
		public void TrialModeExpiredPopupUpsellDisplay(PlayerIndex playerIndex)
		{
			if (_screenManager.IsThereAnyOtherUpsellScreensBeingDisplayed())
			{
				return;
			}

			MessageBoxUpsellScreen upsellScreen = new MessageBoxUpsellScreen(
				LiveIntegrationResource.MessageBox_EndOfTrialModeTitle,
				LiveIntegrationResource.MessageBox_EndOfTriaMode,
				MessageBoxButtons.OKCancel);
			// Only Accept starts the purchase. Cancel just closes the box.
			upsellScreen.Accepted += UpsellScreenAccepted;
			_screenManager.AddScreen(upsellScreen, playerIndex);
		}

		private void UpsellScreenAccepted(object sender, PlayerIndexEventArgs e)
		{
			BuyGame();
		}

		public void SetLivePermissionsToNone()
		{
			_livePermissions = Microsoft.Xna.Framework.GamerServices.LivePermissions.None;
		}

		//-------------------
		// on every frame: take up the store's answers
		//-------------------
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// Tasks are only polled here, so the results and boxes are handled on the game thread.
			// Result does not block, because the task has completed.
			if (_isFullGamePurchasedTask != null && _isFullGamePurchasedTask.IsCompleted)
			{
				bool? isFullGamePurchased = _isFullGamePurchasedTask.Result;
				// Cleared before handling, so a new request can start.
				_isFullGamePurchasedTask = null;

				// no answer from the store: keep what we knew
				if (isFullGamePurchased.HasValue)
				{
					// The answer goes both ways: false sets the trial back on.
					_isTrialMode = !isFullGamePurchased.Value;
				}
			}

			if (_buyGameTask != null && _buyGameTask.IsCompleted)
			{
				BillingResult result = _buyGameTask.Result;
				_buyGameTask = null;

				Logging.WriteLine("LOG: GamerManager.BuyGame result {0}", result);

				ShowBillingResult(result, LiveIntegrationResource.IAP_Msgbox_PurchaseOkTitle,
					LiveIntegrationResource.IAP_Msgbox_PurchaseFailedTitle, LiveIntegrationResource.IAP_PurchaseError);
			}

			if (_restorePurchaseTask != null && _restorePurchaseTask.IsCompleted)
			{
				BillingResult result = _restorePurchaseTask.Result;
				_restorePurchaseTask = null;

				Logging.WriteLine("LOG: GamerManager.RestorePurchase result {0}", result);

				ShowBillingResult(result, LiveIntegrationResource.IAP_Msgbox_RestoreOkTitle,
					LiveIntegrationResource.IAP_Msgbox_RestoreFailedTitle, LiveIntegrationResource.IAP_Restore_No_Purchases_Found);
			}
		}

		/// <summary>
		/// The box that tells the player what the store answered to a purchase or a restore.
		/// </summary>
		private void ShowBillingResult(BillingResult result, string okTitle, string failedTitle, string notPurchasedMessage)
		{
			switch (result)
			{
				case BillingResult.Purchased:
					// A purchase or restore ends the trial at once, without waiting for the next
					// check.
					_isTrialMode = false;
					ShowMessageBox(okTitle, LiveIntegrationResource.IAP_PurchaseOk);
					break;
				case BillingResult.CannotConnect:
					ShowMessageBox(failedTitle, LiveIntegrationResource.IAP_CannotConnect);
					break;
				case BillingResult.CouldNotStart:
					ShowMessageBox(failedTitle, LiveIntegrationResource.IAP_NullSetup);
					break;
				// NotPurchased lands here. The purchase shows the error text; the restore shows
				// "no purchases found".
				default:
					ShowMessageBox(failedTitle, notPurchasedMessage);
					break;
			}
		}

		private void ShowMessageBox(string title, string message)
		{
			MessageBoxScreen messageBox = new MessageBoxScreen(title, message, MessageBoxButtons.OK, _constMessageBoxWidth);
			_screenManager.AddScreen(messageBox, null);
		}

		//-------------------
		// the store requests (these run off the game thread)
		//-------------------
		private static bool IsFullGameAmong(IEnumerable<InAppBillingPurchase> purchases)
		{
			// A null purchase list counts as not bought.
			if (purchases == null)
			{
				return false;
			}

			foreach (InAppBillingPurchase purchase in purchases)
			{
				// Only a purchase in the Purchased state counts.
				if (purchase.ProductId == _constFullGameProductId && purchase.State == PurchaseState.Purchased)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// true or false as the store says, null when the store could not be asked
		/// </summary>
		private static async Task<bool?> IsFullGamePurchasedAsync()
		{
			IInAppBilling billing = CrossInAppBilling.Current;

			try
			{
				try
				{
					// Could not connect: null, so the trial state is kept.
					if (!await billing.ConnectAsync(ItemType.InAppPurchase))
					{
						return null;
					}

					IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
					return IsFullGameAmong(purchases);
				}
				finally
				{
					// The finally disconnects on every path, including the early returns. The
					// outer catch also covers an exception thrown by DisconnectAsync.
					await billing.DisconnectAsync();
				}
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: GamerManager could not read the purchases: {0}", e.Message);
				return null;
			}
		}

		private static async Task<BillingResult> BuyGameAsync()
		{
			if (!CrossInAppBilling.IsSupported)
			{
				return BillingResult.CouldNotStart;
			}

			IInAppBilling billing = CrossInAppBilling.Current;

			try
			{
				try
				{
					if (!await billing.ConnectAsync(ItemType.InAppPurchase))
					{
						return BillingResult.CannotConnect;
					}

					InAppBillingPurchase purchase = await billing.PurchaseAsync(_constFullGameProductId, ItemType.InAppPurchase, _constPurchasePayload);
					// A null purchase or any other state counts as not purchased.
					if (purchase != null && purchase.State == PurchaseState.Purchased)
					{
						return BillingResult.Purchased;
					}

					return BillingResult.NotPurchased;
				}
				finally
				{
					await billing.DisconnectAsync();
				}
			}
			catch (InAppBillingPurchaseException e)
			{
				Logging.WriteLine("LOG: WARNING: GamerManager purchase error: {0}", e.Message);
				return BillingResult.NotPurchased;
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: GamerManager could not start the purchase: {0}", e.Message);
				return BillingResult.CouldNotStart;
			}
		}

		private static async Task<BillingResult> RestorePurchaseAsync()
		{
			if (!CrossInAppBilling.IsSupported)
			{
				return BillingResult.CouldNotStart;
			}

			IInAppBilling billing = CrossInAppBilling.Current;

			try
			{
				try
				{
					if (!await billing.ConnectAsync(ItemType.InAppPurchase))
					{
						return BillingResult.CannotConnect;
					}

					IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
					// Restore only reads the purchases already made; nothing is bought here.
					return IsFullGameAmong(purchases) ? BillingResult.Purchased : BillingResult.NotPurchased;
				}
				finally
				{
					await billing.DisconnectAsync();
				}
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING: GamerManager could not read the purchases: {0}", e.Message);
				return BillingResult.CouldNotStart;
			}
		}
	}
}
