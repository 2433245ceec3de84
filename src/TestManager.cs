/*
 * Builds and runs scripted automated play-throughs of the game's levels, started from a "test"
 * debug console command. Each script is queued in advance as a chain of one-shot timers at rising
 * start times in one shared TimerCollection, which Update advances every frame. Each timer fires a
 * step that either loads a level or sends a level command string to the ScreenManager. The begin
 * step sets the running flag, changes game settings and adds repeating memory and FPS logging
 * timers. The end step clears the flag and calls StopAll on the collection. Initialize must run
 * once before Instance returns anything but null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GP.Helpers;
namespace GP
{
    /// <summary>
    /// Provides automated testing tools.
    /// </summary>
    public class TestManager : GameComponent
    {
        #region Fields

        /// <summary>
        /// Assigned only inside Initialize, so Instance stays null until that has been called.
        /// </summary>
        private static TestManager _singletonInstance;
        private ScreenManager _screenManager;
        private Monitoring _monitoring;
        /// <summary>
        /// Holds every queued script step plus the repeating snapshot timers. Update feeds it
        /// elapsed seconds each frame, so the start times passed to Create here are measured on
        /// that clock.
        /// </summary>
        private TimerInterpolator.TimerCollection _timerCollection;
        /// <summary>
        /// Set by PerformTestStep_BeginScript and cleared by PerformTestStep_EndScript and
        /// PerformTestStep_RepeatContinuously.
        /// </summary>
        private bool _isRunningTests;
        /// <summary>
        /// Start time of the first step of every script, giving the game a short pause before any
        /// command is sent.
        /// </summary>
        private const int _timerInitialStartDelay = 3;
        /// <summary>
        /// Repeat intervals for the two logging timers that PerformTestStep_BeginScript creates
        /// with the repeat flag set.
        /// </summary>
        private const int _timerSnapshotIntervalMemory = 2;
        private const int _timerSnapshotIntervalFPS = 1;

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets the singleton instance of this class after this class has been initialized.
        /// </summary>
        public static TestManager Instance
        {
            get { return _singletonInstance; }
        }
        /// <summary>
        /// Returns whether or not tests are currently running.
        /// </summary>
        public bool IsRunningTests
        {
            get { return _isRunningTests; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor (private).
        /// </summary>
        private TestManager(Game game) : base(game)
        {
            //nothing to do
        }

        /// <summary>
        /// Initializes the singleton instance of this class.
        /// Once initialized, the other properties will work.
        /// </summary>
        public static TestManager Initialize(Game game)
        {
            // Later calls return the existing instance and ignore their game argument, so the
            // component and command are registered only once.
            if (_singletonInstance != null)
            {
                //already done
                return _singletonInstance;
            }
            //create instance and store
            _singletonInstance = new TestManager(game);

            #region Menu Command

            _singletonInstance._isRunningTests = false;
            _singletonInstance._timerCollection = new TimerInterpolator.TimerCollection();
            // These services come from GerbilPhysicsGame.GameServices rather than game.Services.
            // ScreenManager must already be registered, because the test steps use it without a
            // null check.
            _singletonInstance._screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));
            // Monitoring is optional; both snapshot steps skip logging when it is null.
            _singletonInstance._monitoring = (Monitoring)GerbilPhysicsGame.GameServices.GetService(typeof(Monitoring));
            PerformanceUtility.GameDebugTools.DebugManager dm = GerbilPhysicsGame.GameServices.GetService(typeof(PerformanceUtility.GameDebugTools.DebugManager)) as PerformanceUtility.GameDebugTools.DebugManager;
            if (dm == null)
            {
                // DebugManager is only checked for presence here and is not stored.
                throw new System.InvalidOperationException("DebugManager is not registered.");
            }
            PerformanceUtility.GameDebugTools.IDebugCommandHost host = GerbilPhysicsGame.GameServices.GetService(typeof(PerformanceUtility.GameDebugTools.IDebugCommandHost)) as PerformanceUtility.GameDebugTools.IDebugCommandHost;
            // The command host is optional; without it no "test" command exists, and no script can
            // be started through this class.
            if (host != null)
            {
                host.RegisterCommand("test", "Automated testing commands (use /? for details)", _singletonInstance.CommandExecuteTestManager);
            }

            #endregion

            // Registering in game.Services lets other code fetch this instance by type, separately
            // from the GameServices lookups above.
            game.Services.AddService(typeof(TestManager), _singletonInstance);
            //must add ourselves to the game's list so that our Update gets called
            //note that we don't have to do this via GameServices, we can do via Game object model
            game.Components.Add(_singletonInstance);

            //return reference
            return _singletonInstance;
        }
        #endregion

        #region Command Execute
        /// <summary>
        /// Handles the "test" console command. Arguments are processed in order, so "test stop ap"
        /// first stops any running script and then queues the all-pass script.
        /// </summary>
        private void CommandExecuteTestManager(PerformanceUtility.GameDebugTools.IDebugCommandHost host, string command, IList<string> arguments)
        {
            if (arguments.Count == 0)
            {
                // An empty argument list is turned into the help request by adding "/?" to the
                // caller's list.
                arguments.Add("/?");
            }
            foreach (string argument in arguments)
            {
                // Matching ignores case, so "AP" and "ap" select the same script.
                switch (argument.ToLower())
                {
                    #region Enable Test

                    //enable:
                    case "c":

                        host.Echo("testing continuous level play, type 'stop' to end");
                        // Starting a script does not stop one already queued; both add timers to
                        // the same collection, so their steps would interleave.
                        CreateTestScript_Continuous();
                        break;
                    case "ap":

                        host.Echo("testing all levels as passed");
                        CreateTestScript_AllPass();
                        break;
                    case "aw":

                        host.Echo("testing all levels as wiped out");
                        CreateTestScript_AllWipeout();
                        break;
                    case "ar":

                        host.Echo("testing all levels on random walkthrough");
                        CreateTestScript_Random();
                        break;
                    case "stop":

                        host.Echo("test stopped");
                        StopTestScript();
                        break;
                    #endregion

                    #region Help

                    //list commands:
                    case "/?":
                    case "-h":

                        host.Echo("Usage: test [c|ap|aw|ar|stop]");
                        host.Echo("Options:");
                        host.Echo("    c      continuous (never ends).");
                        host.Echo("    ap     all levels pass.");
                        host.Echo("    aw     all levels wipeout.");
                        host.Echo("    ar     all levels random.");
                        host.Echo("    stop   stop test.");
                        break;
                    // Unknown arguments are ignored without any message.
                    default:
                        break;
                    #endregion
                }
            }
        }

        #endregion

        #region Update & Draw

        /// <summary>
        /// Called once per frame.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // TimerCollection works in seconds, so elapsed game time is converted before advancing
            // every timer.
            float deltaTimeSec = (float)gameTime.ElapsedGameTime.TotalSeconds;
            _timerCollection.Update(deltaTimeSec);
        }
        #endregion

        #region Tests

        /// <summary>
        /// Queues load, then a pass and tap-to-skip pair per level, then the end. With 3 levels:
        /// load at 3, pass 8, skip 13, pass 18, skip 23, pass 28, skip 33, end 38. In general the
        /// end falls at 8 + 10 × levelCount seconds.
        /// </summary>
        private void CreateTestScript_AllPass()
        {
            int levelCount = _screenManager.LevelRepository.LevelCount;
            int gapTime = 5;
            int timerStartTime = _timerInitialStartDelay;
            PerformTestStep_BeginScript("Passing all levels in order, once, from 1", false);
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                // Only level 1 is ever loaded explicitly. Later levels are reached only when each
                // tap-to-skip step moves the game on.
                PerformTestStep_LoadLevel(1, true);
                timer = null;
            });
            timerStartTime += gapTime;
            // The loop index only counts levels. With zero levels the script just loads level 1 at
            // 3 seconds and ends at 8.
            for (int levelIndex = 0; levelIndex < levelCount; ++levelIndex)
            {
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_PassLevel();
                    timer = null;
                });
                timerStartTime += gapTime;
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_TapToSkip();
                    timer = null;
                });
                timerStartTime += gapTime;
            }
            //finish
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_EndScript();
                timer = null;
            });
        }

        /// <summary>
        /// Same timing as the all-pass script, but each level is wiped out instead of passed before
        /// tapping to skip.
        /// </summary>
        private void CreateTestScript_AllWipeout()
        {
            int levelCount = _screenManager.LevelRepository.LevelCount;
            int gapTime = 5;
            int timerStartTime = _timerInitialStartDelay;
            PerformTestStep_BeginScript("Wiping out all levels in order, once, from 1", false);
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_LoadLevel(1, true);
                timer = null;
            });
            timerStartTime += gapTime;
            for (int levelIndex = 0; levelIndex < levelCount; ++levelIndex)
            {
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_WipeoutLevel();
                    timer = null;
                });
                timerStartTime += gapTime;
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_TapToSkip();
                    timer = null;
                });
                timerStartTime += gapTime;
            }
            //finish
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_EndScript();
                timer = null;
            });
        }

        /// <summary>
        /// Same frame as the other whole-run scripts, but each level gets a random step sequence.
        /// The end time therefore varies from run to run.
        /// </summary>
        private void CreateTestScript_Random()
        {
            int levelCount = _screenManager.LevelRepository.LevelCount;
            int gapTime = 5;
            int timerStartTime = _timerInitialStartDelay;
            PerformTestStep_BeginScript("Randomly pass, fail (1 to 3 times) or wipeout every level in order from 1", false);
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_LoadLevel(1, true);
                timer = null;
            });
            timerStartTime += gapTime;
            for (int levelIndex = 0; levelIndex < levelCount; ++levelIndex)
            {
                CreateTestScript_Random_OneLevel(ref timerStartTime, gapTime);
            }
            //finish
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_EndScript();
                timer = null;
            });
        }

        /// <summary>
        /// Queues a single random level and ends with a repeat step that rebuilds this script, so
        /// it runs until "test stop" is given.
        /// </summary>
        private void CreateTestScript_Continuous()
        {
            int levelCount = _screenManager.LevelRepository.LevelCount;
            int gapTime = 5;
            int timerStartTime = _timerInitialStartDelay;
            // Passing true unlocks every level first, so whichever random level is picked can be
            // loaded.
            PerformTestStep_BeginScript("Continuous random play, fail (1 to 3 times) or wipeout random level,then repeat", true);
            // Picked once when the script is built and captured by the load delegate, so each
            // repeat draws a new level.
            int levelNum = RandomHelper.NextInt(1, levelCount);
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_LoadLevel(levelNum, true);
                timer = null;
            });
            timerStartTime += gapTime;
            CreateTestScript_Random_OneLevel(ref timerStartTime, gapTime);
            //finish
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_RepeatContinuously();
                timer = null;
            });
        }

        /// <summary>
        /// Queues one level's random steps and advances the caller's time through ref, so later
        /// steps follow on. Example with two failures and a pass from t: fail t, retry t+5, fail
        /// t+10, retry t+15, pass t+20, skip t+25, returning t+30.
        /// </summary>
        private void CreateTestScript_Random_OneLevel(ref int timerStartTime, int stepDelay)
        {
            // With no failures the level takes two steps (pass or wipeout, then skip); each
            // failure adds a fail and retry pair.
            bool mustFail = RandomHelper.NextBool();
            if (mustFail)
            {
                int numTimesFailed = RandomHelper.NextInt(1, 4);
                for (int level = 0; level < numTimesFailed; ++level)
                {
                    _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                    {
                        PerformTestStep_FailLevel();
                        timer = null;
                    });
                    timerStartTime += stepDelay;
                    _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                    {
                        PerformTestStep_TapToRetry();
                        timer = null;
                    });
                    timerStartTime += stepDelay;
                }
            }
            // Drawn independently of the failure choice, so a level may fail several times and
            // then still be wiped out.
            bool shouldWipeout = RandomHelper.NextBool();
            if (shouldWipeout)
            {
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_WipeoutLevel();
                    timer = null;
                });
                timerStartTime += stepDelay;
            }
            else
            {
                _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
                {
                    PerformTestStep_PassLevel();
                    timer = null;
                });
                timerStartTime += stepDelay;
            }
            _timerCollection.Create(timerStartTime, false, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_TapToSkip();
                timer = null;
            });
            timerStartTime += stepDelay;
        }

        /// <summary>
        /// Runs the end step at once, whether or not a script is queued.
        /// </summary>
        private void StopTestScript()
        {
            Logging.WriteLine("AUTO TEST: Received request to stop");
            PerformTestStep_EndScript();
        }
        #endregion
        #region Test Steps

        private void PerformTestStep_LoadLevel(int levelNaturallyNumbered, bool useNewContentManager)
        {
            // Level numbers start at 1. Each load goes through a LoadingScreen with a new
            // GameplayScreen for that level.
            LoadingScreen.Load(_screenManager, BackButtonBehaviour.Pause, false, PlayerIndex.One, new GameplayScreen(levelNaturallyNumbered, useNewContentManager));
        }
        private void PerformTestStep_PassLevel()
        {
            // The level steps send the same "l ..." command strings that ScreenManager's own
            // console handling receives, so their behaviour is defined there.
            _screenManager.CommandExecute("l p");
        }

        private void PerformTestStep_FailLevel()
        {
            _screenManager.CommandExecute("l f");
        }

        private void PerformTestStep_WipeoutLevel()
        {
            _screenManager.CommandExecute("l w");
        }

        private void PerformTestStep_TapToSkip()
        {
            _screenManager.CommandExecute("l tapn");
        }

        private void PerformTestStep_TapToRetry()
        {
            _screenManager.CommandExecute("l tapr");
        }

        private void PerformTestStep_SnapshotMemory()
        {
            // Snapshot steps are driven by the repeating timers from PerformTestStep_BeginScript
            // and do nothing without Monitoring.
            if (_monitoring != null)
            {
                // The placeholder order differs from the argument order: the level number is {3},
                // the last argument.
                Logging.WriteLine("AUTO TEST MEM: Level: {3}: GC: {0}: Phone: {1}: PhonePeak: {2}:", _monitoring.MemUsedGC, _monitoring.PhoneMemoryCurrent, _monitoring.PhoneMemoryPeak, _screenManager.LevelRepository.CurrentLevelNumber);
            }
        }

        private void PerformTestStep_SnapshotFPS()
        {
            if (_monitoring != null)
            {
                Logging.WriteLine("AUTO TEST FPS: Level: {0}: FPS: {1}", _screenManager.LevelRepository.CurrentLevelNumber, _monitoring.FrameRate);
            }
        }

        /// <summary>
        /// Sets up the game so a script can run unattended. These settings changes are not undone
        /// by PerformTestStep_EndScript, which only clears the flag and the timers.
        /// </summary>
        private void PerformTestStep_BeginScript(string testDetails, bool forceAllLevelsOpen)
        {
            _isRunningTests = true;
            Logging.WriteLine("AUTO TEST: Begins for test: {0}", testDetails);
            Logging.WriteLine("AUTO TEST: Disabling Xbox LIVE and Popups");
            _screenManager.GamerManager.SetLivePermissionsToNone();
            Logging.WriteLine("AUTO TEST: Buying game");
            _screenManager.GamerManager.BuyGame();
            Logging.WriteLine("AUTO TEST: Disabling tutorials");
            _screenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.Never;
            // Only the continuous script asks for this, since it loads random levels; the in-order
            // scripts start from level 1.
            if (forceAllLevelsOpen)
            {
                Logging.WriteLine("AUTO TEST: Forcing all levels open");
                _screenManager.LevelRepository.SetLevelEntriesAllAndSave(LevelOpenStatus.Unlocked, 0, false);
                _screenManager.LevelRepository.CheckLevelStatusAndSave();
            }
            //routines
            _timerCollection.Create(_timerSnapshotIntervalMemory, true, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_SnapshotMemory();
                timer = null;
            });
            _timerCollection.Create(_timerSnapshotIntervalFPS, true, delegate (TimerInterpolator.Timer timer)
            {
                PerformTestStep_SnapshotFPS();
                timer = null;
            });
        }

        /// <summary>
        /// Reached either from a script's final timer or from the "stop" argument.
        /// </summary>
        private void PerformTestStep_EndScript()
        {
            _isRunningTests = false;
            _timerCollection.StopAll();
            Logging.WriteLine("AUTO TEST: Ends");
        }

        /// <summary>
        /// StopAll also removes the snapshot timers. Rebuilding then goes through
        /// PerformTestStep_BeginScript again, which adds a fresh pair, so the snapshot timers are
        /// not duplicated on each repeat.
        /// </summary>
        private void PerformTestStep_RepeatContinuously()
        {
            _isRunningTests = false;
            _timerCollection.StopAll();
            Logging.WriteLine("AUTO TEST: Repeating");
            CreateTestScript_Continuous();
        }
        #endregion
    }
}
