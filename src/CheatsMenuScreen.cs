/*
 * A gameplay cheats menu with five one-shot actions. They delete the saved progress files, unlock
 * every level, complete every level at two different settings, or complete the trial levels. Each
 * handler calls the level repository or the screen manager's managers, sets its flag and rewrites
 * the labels, adding "(Done)" to every action that has run on this screen instance. The flags are
 * never cleared, so "(Done)" stays until the screen is created again. The level repository is
 * taken from the screen manager in LoadContent, so every handler that uses it depends on
 * LoadContent having run first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Localisation;

namespace GP
{
    class CheatsMenuScreen : MenuScreen
    {
        MenuEntry _deleteSaveFilesEntry;
        MenuEntry _openAllLevelsEntry;
        MenuEntry _bronzeAllLevelsEntry;
        MenuEntry _goldAllLevelsEntry;
        MenuEntry _completeTrialLevelsEntry;
        LevelRepository _levelRepository;
 

        bool _toggleOverlaysAreOn = false;
        bool _deletedFiles = false;
        bool _openAllLevels = false;
        bool _bronzeAllLevels = false;
        bool _goldAllLevels = false;
        bool _completeTrialLevels = false;

        /// <summary>
        /// The entries are added in the order they appear on the menu, with the top position set at
        /// the end.
        /// </summary>
        public CheatsMenuScreen()
            : base("Cheats for Gameplay", true, 6) 
        {
              _hasBackButton = true;
              _lineHeightAdjustment = -10;

            _deleteSaveFilesEntry = new MenuEntry("Delete Saved Files");
            _deleteSaveFilesEntry.Selected += DeleteSaveFilesEntrySelected;
            MenuEntries.Add(_deleteSaveFilesEntry);

            _openAllLevelsEntry = new MenuEntry("Open All Levels");
            _openAllLevelsEntry.Selected += OpenAllLevelsEntrySelected;
            MenuEntries.Add(_openAllLevelsEntry);

            _bronzeAllLevelsEntry = new MenuEntry("Bronze All Levels");
            _bronzeAllLevelsEntry.Selected += BronzeAllLevelsEntrySelected;
            MenuEntries.Add(_bronzeAllLevelsEntry);

            _goldAllLevelsEntry = new MenuEntry("Gold Wipeout All Levels");
            _goldAllLevelsEntry.Selected += GoldAllLevelsEntrySelected;
            MenuEntries.Add(_goldAllLevelsEntry);

            _completeTrialLevelsEntry = new MenuEntry("Complete Most Trial Levels");
            _completeTrialLevelsEntry.Selected += CompleteTrialLevelsEntrySelected;
            MenuEntries.Add(_completeTrialLevelsEntry);

            _positionTopMenuItem = Dashboard.menuItemTopLeft_CheatsMenuScreen;
        }

        public override void Initialize()
        {
            base.Initialize();

            cz.ConfigureForMenuUsage();
        }


        public override void LoadContent()
        {
            base.LoadContent();
            // The repository is cached here for the handlers, then the labels are synced with the
            // flags.
            _levelRepository = this.ScreenManager.LevelRepository;

            SetMenuEntryText();
        }


        public override void HandleInput(InputState input, GameTime gameTime)
        {
            //Deny HandleInput duty to the base, as any player can control
            ControllingPlayer = null;

            base.HandleInput(input, gameTime);
        }


        /// <summary>
        /// All five labels are recomputed together. Any flag that is true gives the "(Done)" form
        /// of its label; the rest keep their plain text.
        /// </summary>
        void SetMenuEntryText()
        {
            if (_deletedFiles)
            {
                _deleteSaveFilesEntry.Text = "Delete Saved Files (Done)";
            }
            else
            {
                _deleteSaveFilesEntry.Text = "Delete Saved Files";
            }

            if (_openAllLevels)
            {
                _openAllLevelsEntry.Text = "Open All Levels (Done)";
            }
            else
            {
                _openAllLevelsEntry.Text = "Open All Levels";
            }

            if (_bronzeAllLevels)
            {
                _bronzeAllLevelsEntry.Text = "Bronze All Levels (Done)";
            }
            else
            {
                _bronzeAllLevelsEntry.Text = "Bronze All Levels";
            }
            if (_goldAllLevels)
            {
                _goldAllLevelsEntry.Text = "Gold Wipeout All Levels (Done)";
            }
            else
            {
                _goldAllLevelsEntry.Text = "Gold Wipeout All Levels";
            }
            if (_completeTrialLevels)
            {
                _completeTrialLevelsEntry.Text = "Complete Most Trial Levels (Done)";
            }
            else
            {
                _completeTrialLevelsEntry.Text = "Complete Most Trial Levels";
            }
        }

        /// <summary>
        /// Resets four separate stores in turn: the achievements save file, the saved tutorials and
        /// their list, the level save file (deleted and created again), and this session's award
        /// flags. The label then shows "(Done)".
        /// </summary>
        void DeleteSaveFilesEntrySelected(object sender, EventArgs e)
        {
            this._screenManager.AchievementManager.DeleteAchievementsSaveDataFile();
            this._screenManager.TutorialManager.DeleteSavedTutorialsFileAndList();
            this._levelRepository.DeleteAndRecreateSaveFile();
            this._screenManager.AwardRepository.SetAllAwardsAsNotAwardedThisSession();
            _deletedFiles = true;
            SetMenuEntryText();
        }

        void OpenAllLevelsEntrySelected(object sender, EventArgs e)
        {
            // Sets every level to Unlocked with 0 and false, then saves.
            this._levelRepository.SetLevelEntriesAllAndSave(LevelOpenStatus.Unlocked, 0, false);
            _openAllLevels = true;
            SetMenuEntryText();
        }

        void BronzeAllLevelsEntrySelected(object sender, EventArgs e)
        {
            // Sets every level to Completed with 1 and false, then saves.
            this._levelRepository.SetLevelEntriesAllAndSave(LevelOpenStatus.Completed, 1, false);
            _bronzeAllLevels = true;
            SetMenuEntryText();
        }
        void GoldAllLevelsEntrySelected(object sender, EventArgs e)
        {
            // Also uses Completed, but with 5000 and true instead of the bronze action's 1 and
            // false.
            this._levelRepository.SetLevelEntriesAllAndSave(LevelOpenStatus.Completed, 5000, true);
            _goldAllLevels = true;
            SetMenuEntryText();
        }
        void CompleteTrialLevelsEntrySelected(object sender, EventArgs e)
        {
            // Uses the repository's trial-specific method instead of the all-levels one.
            this._levelRepository.SetLevelEntriesForTrialAndSave();
            _completeTrialLevels = true;
            SetMenuEntryText();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void UnloadContent()
        {
            // Dispose runs before the base unload.
            Dispose();
            base.UnloadContent();
        }

        /// <summary>
        /// The base update handles the menu; the elapsed time is not used further here.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            base.Draw(gameTime);

            // Only the back button is drawn in this batch, under the HUD matrix; the menu entries
            // come from the base Draw.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);


            DrawBackButton(gameTime);
            spriteBatch.End();
        }

     

    }
}
