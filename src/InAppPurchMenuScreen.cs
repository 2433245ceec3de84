/*
 * Shows a column of status lines over the main menu and tries to buy the "fullgame" product as
 * soon as content loads. LoadContent adds a line saying whether billing is supported, then starts
 * PurchaseItemAsync. That method connects to the billing service, requests the purchase, writes
 * each outcome to the log and adds it as another on-screen line, and disconnects in a finally
 * block. Draw renders the collected lines centred in HUD coordinates, along with a back button.
 */
#region Using Statements

using System;
using System.Linq;
using System.Threading.Tasks;



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Emitters;
using System.Xml.Serialization;

using GerbilPhysics;
using FarseerPhysics;
using FarseerPhysics.DebugViews;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

#endregion

namespace GP
{
    /// <summary>
    /// The in-app purchase screen is brought up over the top of the main menu
    /// screen, and tries to purchase the full game for the user.
    /// </summary>
    class InAppPurchMenuScreen : MenuScreen
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public InAppPurchMenuScreen()
            : base("IAP", true, 2)
        {
            // Uses the About screen's top-left anchor for the first menu item, and turns on the
            // back button that Draw renders through DrawBackButton.
            _positionTopMenuItem = Dashboard.menuItemTopLeft_AboutMenuScreen;
            _hasBackButton = true;
        }

        /// <summary>
        /// Every status line gets the same scale and colour. Lines build up in _strings until
        /// LoadContent clears them.
        /// </summary>
        private void AddToStrings(string s)
        {
            _strings.Add(new MenuScreenString()
            {
                Text = s,
                Scale = 1.05f,
                Color = Color.Wheat
            });
        }

        public override void Initialize()
        {
            base.Initialize();
            cz.ConfigureForMenuUsage();
        }

        public override async void LoadContent()
        {
            base.LoadContent();
            // Clearing first stops a repeated LoadContent from duplicating earlier status lines.
            _strings.Clear();

            // The support result is added before any purchase is attempted, so it stays on screen
            // even if the purchase later fails.
            AddToStrings("IAP supported = " + Plugin.InAppBilling.CrossInAppBilling.IsSupported.ToStringYesNo());

            // LoadContent is async void, so its caller carries on without waiting for the
            // purchase. The returned bool is discarded; the outcome is visible only through the
            // lines PurchaseItemAsync adds.
            await PurchaseItemAsync("fullgame", "somestringconstantforpayload").ConfigureAwait(false);
        }


        /// <summary>
        /// Tries to purchase the given product and reports the outcome.
        /// </summary>
        /// <param name="productId"></param>
        public async Task<bool> PurchaseItemAsync(string productId, string payload)
        {
            // Starts false, so every path except a Purchased state reports failure.
            bool isPurchaseOk = false;
            var billing = Plugin.InAppBilling.CrossInAppBilling.Current;

            // The outer try exists only for its finally. DisconnectAsync runs after the inner
            // catches have dealt with any exception, and also after the early return when
            // connecting fails.
            try // YES it MUST be a try in a try!
            {
                try
                {
                    var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
                    if (!connected)
                    {
                        Logging.WriteLine("IAP cannot connect");
                        AddToStrings("IAP cannot connect");
                        // The finally block still disconnects before this false is returned.
                        return false;
                    }

                    var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, payload);
                    if (purchase == null)
                    {
                        //Not purchased, alert the user
                        isPurchaseOk = false;
                        Logging.WriteLine("IAP got null");
                        AddToStrings("IAP got null");
                    }
                    else
                    {
                        // Any other non-null state leaves isPurchaseOk false and adds no line, so
                        // the screen shows nothing for that outcome.
                        if (purchase.State == PurchaseState.Purchased)
                        {
                            isPurchaseOk = true;
                            Logging.WriteLine("PURCHASED!!!");
                            AddToStrings("PURCHASED!!!");
                        }
                    }
                }
                catch (InAppBillingPurchaseException pEx)
                {
                    // Billing-specific failures are caught before the general handler. The whole
                    // exception text, not just its message, goes to both the log and the screen.
                    isPurchaseOk = false;
                    Logging.WriteLine("IAP Error: " + pEx);
                    AddToStrings("IAP Error: " + pEx);
                    // Error will be information in pEx
                }
                catch (Exception ex)
                {
                    // Any other exception, whether from connecting or purchasing, is labelled as a
                    // connection issue.
                    isPurchaseOk = false;
                    Logging.WriteLine("IAP Issue connecting: " + ex);
                    AddToStrings("IAP Issue connecting: " + ex);
                }
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return isPurchaseOk;
        }

        private async Task GetInAppPurchDisplayAsync()
        {
            var billing = Plugin.InAppBilling.CrossInAppBilling.Current;

            try
            {
                // Asks only about "fullgame". Each description returned becomes a line styled the
                // same way AddToStrings styles its lines.
                var productIds = new string[] { "fullgame" };
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                // Returning here still runs the finally, so a failed connect is followed by a
                // disconnect.
                if (!connected)
                    return;

                var productList = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);

                foreach (var p in productList)
                {
                    _strings.Add(new MenuScreenString()
                    {
                        Text = p.Description,
                        Scale = 1.05f,
                        Color = Color.Wheat
                    });
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // Unlike PurchaseItemAsync, this shows only the exception message and logs
                // nothing.
                _strings.Add(new MenuScreenString()
                {
                    Text = purchaseEx.Message,
                    Scale = 1.05f,
                    Color = Color.Wheat
                });
            }
            catch (Exception ex)
            {
                _strings.Add(new MenuScreenString()
                {
                    Text = ex.Message,
                    Scale = 1.05f,
                    Color = Color.Wheat
                });
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }


        /// <summary>
        /// Responds to user input, changing menu selection.
        /// </summary>
        public override void HandleInput(
            InputState input, GameTime gameTime)
        {
            // Allow input to come from ANY connected controller.
            ControllingPlayer = null;
            base.HandleInput(input, gameTime);
        }

        /// <summary>
        /// Draws the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont spriteFont = ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;

            // The base screen draws first, outside this batch, so the status text and back button
            // end up on top of it.
            base.Draw(gameTime);

            // begin batch
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, samplerState: null, depthStencilState: null, rasterizerState: null, effect: null, cz.CameraMatrixHUD);
            // These are set on every frame just before DrawTextStrings, so the spacing and
            // centring are already in place when the lines are laid out.
            _stringVerticalSpacingHUDCoords = 60f;
            _stringCentreHorizontally = true;
            // Lines are anchored at (635, 240) in HUD coordinates. The last argument is 1 -
            // TransitionPosition, for example 0.75 when TransitionPosition is 0.25.
            DrawTextStrings(spriteBatch, spriteFont, new Vector2(635f, 240f), 1f - TransitionPosition);
            DrawBackButton(gameTime);
            // end batch
            spriteBatch.End();
        }
    }
}
