using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GP
{
	// game switches to this screen some frames after it has loaded and started drawing.  This screen keeps deferring content loading
	// and rendering 2 frames splash screen until all content is loaded.
	class ContentLoadScreen : GameScreen
	{
		/// <summary>
		/// Components that implement ILoadContentDeferrable, loaded one per Update in the order the
		/// game lists them.
		/// </summary>
		List<ILoadContentDeferrable> _components;
		/// <summary>
		/// Index of the next component to load; it equals _components.Count once everything is
		/// loaded.
		/// </summary>
		int _componentCount = 0;

		bool _haveDrawnOnce = false;
		bool _allContentLoaded = false;

		float _timer;

		public ContentLoadScreen()
		{
			
		}

		public override void Initialize()
		{
			base.Initialize();

            cz.ConfigureForMenuUsage();

			// build list of Deferred Loadable components in game
			// these will be loaded in one per frame until all are loaded
			// then this screen is replaced by the main game screens
			_components = new List<ILoadContentDeferrable>(8);
			foreach (var component in ScreenManager.Game.Components)
			{
				if (component is ILoadContentDeferrable)
				{
					_components.Add( component as ILoadContentDeferrable );
				}
			}
		}

		public override void HandleInput(InputState input, GameTime gameTime)
		{
            if (input.GetRawInput_Gamepad(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                this.ScreenManager.Game.Exit();
            }
			base.HandleInput(input, gameTime);
		}

		public override void LoadContent()
		{
			base.LoadContent();
		}

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			_timer += elapsed;

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// Draw sets _haveDrawnOnce, so nothing loads until the splash frame has been rendered
			// at least once.
			if (!_haveDrawnOnce)
			{	// wait until first render before loading content, so we can show the splash screen
				return;
			}
			
			if (!_allContentLoaded)
			{
				// load one content loadable item per frame		
				Logging.WriteLine( "LOG: ContentLoadScreen is about to Deferred Load {0}", _components[_componentCount].ToString() );
				_components[_componentCount].LoadContentDeferred();
				_componentCount++;

				if (_componentCount == _components.Count)
				{       // yay. its all loaded
					_allContentLoaded = true;
				}
			}

			// Unless the game is recovering from tombstone or FAS, this screen stays up until at
			// least 4 seconds have passed. Loading carries on during that time.
			if (!GerbilPhysicsGame.IsRecoveringFromTombstoneOrFAS && _timer < 4f)
			{
				return;
			}
			
			if (_allContentLoaded)
			{
				ExitScreen();	// remove self from active screens

				if ( ( (GerbilPhysicsGame)_screenManager.Game ).IsDeSerialized )
				{   // resurrect screens like after FAS or tombstone
					var game = (GerbilPhysicsGame)_screenManager.Game;
										
					_screenManager.Resurrect( game.ScreenManagerTombStone);
					List<GameScreen> gsList = new List<GameScreen>(game.TombstoneScreenStackList.Count);
	                for (int index = 0; index < game.TombstoneScreenStackList.Count; index++)
					{
						string screenTypeString = game.TombstoneScreenStackList[index];
						Type screenType = Type.GetType( screenTypeString );
						// Splash and load screens are not recreated, so a resurrected stack never
						// re-enters this loading sequence.
						if (screenType == typeof( SplashScreen ) ||  screenType == typeof( ContentLoadScreen ) )
						{
							continue;
						}
						GameScreen gs = Activator.CreateInstance( screenType ) as GameScreen;
						// TombStoneStateList is read by the same index as
						// TombstoneScreenStackList, so the two lists must stay parallel.
						gs.Resurrect( _screenManager, game.TombStoneStateList[index] );
						gsList.Add( gs );
					}
					// If every saved screen was skipped, fall back to the normal main menu rather
					// than leave no screens.
					if (gsList.Count == 0)
					{	// safety
						AddMainGameScreens();
						return;
					}
					foreach (GameScreen gs in gsList)
					{
						ScreenManager.AddScreen( gs, PlayerIndex.One );
					}
				}
				else
				{
					AddMainGameScreens();
				}
			}
		}

		private void AddMainGameScreens()
		{
			this.ScreenManager.AddScreen( new BackgroundScreen(), PlayerIndex.One );
            this.ScreenManager.AddScreen( new MainMenuScreen(), PlayerIndex.One );

		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			// Set after base.Draw so the first frame has been drawn before Update starts loading.
			_haveDrawnOnce = true;
		}
	}
}
