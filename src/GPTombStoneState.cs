/*
 * Defines serializable snapshots of gameplay state, so a session can be written out and later
 * rebuilt: actors, physics bodies and chains, animation and appearance, camera, score overlay,
 * awards, buttons, music, letter box and tutorial progress. Apart from the ScoreSnapshot struct,
 * each type is a plain data holder marked DataContract, and the data contract serializer writes
 * only its DataMember fields. GameplayScreenTombStoneState is the root that nests the other state
 * objects. ScoreSnapshot copies itself field by field to and from its serializable twin,
 * ScoreSnapshotTombStoneState. The root also offers linear lookups by tag name over its actor,
 * joint and chain-body collections.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Runtime.Serialization;


namespace GP
{
    /// <summary>
    /// A value type with no DataContract attribute, so it is not stored directly; GetTombStoneState
    /// and SetTombStoneState convert it to and from the serializable class with the same six
    /// fields.
    /// </summary>
    public struct ScoreSnapshot
    {
        public int LevelScore;
        public bool LevelIsWipedout;
        public LevelChestStatus LevelChestStatus;
        public int GameScore;
        public int GameWipeoutCount;
        public int GameGoldCount;

        /// <summary>
        /// Each call returns a new object holding a copy of all six values, so later changes to
        /// this struct do not reach it. A field added to the struct must also be added here and in
        /// SetTombStoneState, or it is silently lost between save and restore.
        /// </summary>
        public ScoreSnapshotTombStoneState GetTombStoneState()
        {
            ScoreSnapshotTombStoneState sstss = 
                new ScoreSnapshotTombStoneState { 
                    LevelScore = this.LevelScore,
                    LevelIsWipedout = this.LevelIsWipedout,
                    LevelChestStatus = this.LevelChestStatus,
                    GameScore = this.GameScore,
                    GameWipeoutCount = this.GameWipeoutCount,
                    GameGoldCount = this.GameGoldCount,
                };
            return sstss;
        }

        /// <summary>
        /// Overwrites all six fields from sstss, which must not be null or the first read throws
        /// NullReferenceException. Because this is a struct, calling it on a copy, such as a value
        /// returned from a property, updates only that copy.
        /// </summary>
        public void SetTombStoneState(ScoreSnapshotTombStoneState sstss)
        {
            this.LevelScore = sstss.LevelScore;
            this.LevelIsWipedout = sstss.LevelIsWipedout;
            this.LevelChestStatus = sstss.LevelChestStatus;
            this.GameScore = sstss.GameScore;
            this.GameWipeoutCount = sstss.GameWipeoutCount;
            this.GameGoldCount = sstss.GameGoldCount;
        }

    }

    /// <summary>
    /// Keeps the drawn transform (Position, Rotation) apart from the physics body values, and
    /// stores both linear and angular velocity, so a restored body keeps moving the same way rather
    /// than starting from rest.
    /// </summary>
    [DataContract()]
    public class ActorTombStoneState
    {
        /// <summary>
        /// Key matched by GetActorStateWithTagName and IsTagNamePresentInActorTombStoneState;
        /// comparison is exact and case-sensitive.
        /// </summary>
        [DataMember()] public String TagName;

        [DataMember()] public Vector2 Position;
        [DataMember()] public float Rotation;
        [DataMember()] public bool BodyEnabled;
        [DataMember()] public Vector2 BodyPosition;
        [DataMember()] public float BodyRotation;

        [DataMember()] public Vector2 BodyLinearVelocity;
        [DataMember()] public float BodyAngularVelocity;

        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerState;

        [DataMember()] public WaypointControllerTombStoneState WaypointControllerState;

        [DataMember()] public int PickupsCollectedTotal;
        [DataMember()] public float FlyingMaximumTime;
        [DataMember()] public float FlyingMaximumSpeed;
        [DataMember()] public float PlayTimeFullPrecision;

        [DataMember()] public bool IsRunning;

        [DataMember()] public float FuseRemaining;
        [DataMember()] public float FuseTotal;
        [DataMember()] public float BombIntroTimerRemaining;
    }


    /// <summary>
    /// Frames are stored as image name strings, so the state holds only serializable data and the
    /// image has to be looked up again by name on restore.
    /// </summary>
    [DataContract()]
    public class AnimationControllerTombStoneState
    {
        [DataMember()] public String CurrentAnimationFrameImageName;
        [DataMember()] public String FirstAnimationFrameImageName;
        [DataMember()] public String LastAnimationFrameImageName;

        [DataMember()] public bool IsActive;
        [DataMember()] public bool IsImageDirty;

        [DataMember()] public AnimationStripTombStoneState AnimationStripTombStoneState;

        [DataMember()] public float TotalTimePerFrame;
        [DataMember()] public float RemainingTimeForThisFrame;

        /// <summary>
        /// Each total is stored beside its remaining counter, so a restored animation continues
        /// partway through a frame, cycle or run instead of starting over.
        /// </summary>
        [DataMember()] public int TotalFrames;
        [DataMember()] public int RemainingFramesForThisCycle;
        [DataMember()] public int TotalCycles;
        [DataMember()] public int RemainingCycles;
    }


    /// <summary>
    /// Frames holds one string per frame of the strip; together with the timing fields it lets a
    /// strip be rebuilt when restored.
    /// </summary>
    [DataContract()]
    public class AnimationStripTombStoneState
    {
        [DataMember()] public List<ExprState> Key_StateFrom;
        [DataMember()] public List<ExprState> Key_StateTo;
        [DataMember()] public String Key_ImageColorString;
        [DataMember()] public String Key_ImageConfigString;

        [DataMember()] public List<String> Frames;

        [DataMember()] public bool InfiniteRepeats;
        [DataMember()] public int CycleCount;
        [DataMember()] public float CycleDuration;
        [DataMember()] public float TimePerFrame;
    }


    [DataContract()]
    public class AppearanceControllerTombStoneState
    {
        [DataMember()] public float Alpha;
        [DataMember()] public Vector2 Scale;
        [DataMember()] public float Fade;
        [DataMember()] public float FadeSpeed;
        [DataMember()] public bool IsActive;
    }


    /// <summary>
    /// Award progress counters and timers for the current play, stored so progress toward awards
    /// survives a save and restore.
    /// </summary>
    [DataContract()]
    public class AwardRepositoryTombStoneState
    {
        [DataMember()] public bool ContentLoaded;

        [DataMember()] public string LevelCompletedName;
        [DataMember()] public string LevelPlayingName;
        [DataMember()] public float LevelCompletedTimer;

        [DataMember()] public int RedGerbilsPoppedCount;
        [DataMember()] public int RedGerbilsDisintegratedCount;
        [DataMember()] public int HighSpeedMaxForSingleGerbilCount;
        [DataMember()] public float FlyingMaxForSingleGerbilTimer;
        [DataMember()] public int PenguinsExplodedCount;
        [DataMember()] public int WeaponsUsedCount;
        [DataMember()] public int WeaponsUsedBombCount;
        [DataMember()] public int WeaponsUsedDistintegratorCount;
        [DataMember()] public int WeaponsUsedExploderCount;
        [DataMember()] public int PickupsCollectedCount;
        [DataMember()] public int PickupsMaxForSingleGerbilCount;
        [DataMember()] public int RotationsMaxForSingleGerbilCount;
    }


    [DataContract()]
    public class CameraTombStoneState
    {
        [DataMember()] public Vector2 Position;
        [DataMember()] public float Rotation;
        [DataMember()] public float Zoom;
    }


    /// <summary>
    /// Unlike ActorTombStoneState it has no separate drawn transform, only physics body values,
    /// keyed by TagName for GetChainBodyStateWithTagName.
    /// </summary>
    [DataContract()]
    public class ChainBodyTombStoneState
    {
        [DataMember()] public String TagName;

        [DataMember()] public bool BodyEnabled;
        [DataMember()] public Vector2 BodyPosition;
        [DataMember()] public float BodyRotation;
        [DataMember()] public Vector2 BodyLinearVelocity;
        [DataMember()] public float BodyAngularVelocity;
    }


    /// <summary>
    /// Derives from TombStoneState; the fields here add the button's look, touch area, position,
    /// size, color, text and state.
    /// </summary>
    [DataContract()]
    public class GameplayScreenButtonTombStoneState : TombStoneState
    {
        [DataMember()] public bool IsActive;
        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerTombStoneState;
        [DataMember()] public Rectangle TouchRectangleHUD;
        [DataMember()] public float TransitionAmount;

        [DataMember()] public Vector2 Position;
        [DataMember()] public int WidthMid;
        [DataMember()] public int Height;


        [DataMember()] public GPSButtonColor GPSButtonColor;

        [DataMember()] public String Message;

        [DataMember()] public GPSButtonState GPSButtonState;
        [DataMember()] public float Fade;
        [DataMember()] public Vector2 PositionTextOffset;
    }


    /// <summary>
    /// Root of the saved gameplay state; every other snapshot in this file is reached through its
    /// fields.
    /// </summary>
    [DataContract()]
    public class GameplayScreenTombStoneState : TombStoneState
    {
        [DataMember()] public MusicManagerTombStoneState MusicManagerTombStoneState;

        /// <summary>
        /// Bombs are kept in their own list; the tag-name lookups below search ActorStates only,
        /// never BombStates.
        /// </summary>
        [DataMember()] public List<ActorTombStoneState> BombStates;
        [DataMember()] public List<ActorTombStoneState> ActorStates;
        [DataMember()] public CameraTombStoneState CameraState;

        // Weapons group
        [DataMember()] public WeaponType WeaponSelectedType;

        [DataMember()] public bool NoWeaponsLeft;

        [DataMember()] public float WeaponUsageTimeFirst;
        [DataMember()] public float WeaponUsageTimeLast;
        [DataMember()] public float GameTimeTotal;
        [DataMember()] public ScoreOverlayTombStoneState ScoreOverlayState;

        [DataMember()] public int Score;
        [DataMember()] public int BombsLeft;
        [DataMember()] public int DisintsLeft;
        [DataMember()] public int ExplodersLeft;
        [DataMember()] public int LevelNumber;
        [DataMember()] public LevelStatus LevelStatus;
        [DataMember()] public bool IsFrozen;
        [DataMember()] public ActorTombStoneState PlayTimer;

        [DataMember()] public bool LevelStatusWipeout;

        [DataMember()] public LevelStatusWipeoutReason LevelStatusWipeoutReason;

        [DataMember()] public LevelStatusFailureReason LevelStatusFailureReason;

        [DataMember()] public float CrossFadeTimer;
        [DataMember()] public float CrossFadeTimerForInitialDelay;


        /// <summary>
        /// Nested lists of chain bodies; both chain-body lookups scan the outer list in order and
        /// each inner list in order.
        /// </summary>
        [DataMember()] public List<List<ChainBodyTombStoneState>> ChainStates;

        [DataMember()] public int FailureCollisionAudioRemaining;

        [DataMember()] public bool RunOnceOnLevelPassed;
        [DataMember()] public bool RunOnceWipeout;
        [DataMember()] public bool RunOnceFailure;

        [DataMember()] public bool RunOnceHurry;

        [DataMember()] public float TimerSinceLastWeapon;

        [DataMember()] public int LetterBlockMessageFailureChoice;
        [DataMember()] public int LetterBlockMessageWipeoutChoice;

        /// <summary>
        /// Holds joint tag names only, no joint data; IsTagNamePresentInJointTombStoneState
        /// searches it.
        /// </summary>
        [DataMember()] public List<String> JointList;

        [DataMember()] public AwardRepositoryTombStoneState AwardRepositoryState;
        [DataMember()] public TutorialSystemTombStoneState TutorialSystemTombStoneState;

        [DataMember()] public GameplayScreenButtonTombStoneState ButtonSkipTombStoneState;
        [DataMember()] public GameplayScreenButtonTombStoneState ButtonRetryTombStoneState;
        [DataMember()] public GameplayScreenButtonTombStoneState ButtonLevelSelectTombStoneState;

        [DataMember()] public LetterBoxTombStoneState LetterBoxTombStoneState;


        /// <summary>
        /// The data contract serializer creates objects without running constructors, so after
        /// deserialization these lists hold whatever was stored; the constructor only matters for a
        /// freshly built state. The capacities are starting sizes only; the lists grow as needed.
        /// </summary>
        public GameplayScreenTombStoneState()
        {
            ActorStates = new List<ActorTombStoneState>(32); // Guess at initial capacity
            BombStates = new List<ActorTombStoneState>(4);
            JointList = new List<string>(4); // Guess at initial capacity
            ChainStates = new List<List<ChainBodyTombStoneState>>();
        }

        /// <summary>
        /// Linear scan of ActorStates using string ==, an ordinal, case-sensitive comparison.
        /// Returns the first match, so with duplicate tag names later entries are never returned;
        /// returns null when there is no match. A null tagNameToFind matches an actor whose TagName
        /// is null.
        /// </summary>
        public ActorTombStoneState GetActorStateWithTagName(string tagNameToFind)
        {
            foreach( ActorTombStoneState a in this.ActorStates ) {
                if (a.TagName == tagNameToFind) {
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same test as GetActorStateWithTagName and returns true exactly when that method
        /// would return a non-null result.
        /// </summary>
        public bool IsTagNamePresentInActorTombStoneState(string tagNameToFind)
        {
            foreach (ActorTombStoneState a in this.ActorStates)
            {
                if (a.TagName == tagNameToFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive match against every name in JointList; returns false for an empty
        /// list.
        /// </summary>
        public bool IsTagNamePresentInJointTombStoneState(string tagNameToFind)
        {
            foreach (String jtn in this.JointList)
            {
                if (jtn == tagNameToFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first body whose TagName matches in any chain; empty chains are skipped
        /// because their inner loop never runs.
        /// </summary>
        public bool IsTagNamePresentInChainBodyTombStoneState(string tagNameToFind)
        {
            foreach (List<ChainBodyTombStoneState> lcbss in this.ChainStates)
            {
                foreach (ChainBodyTombStoneState cbss in lcbss)
                {
                    if (cbss.TagName == tagNameToFind)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching body across all chains, or null. It does not say which chain
        /// the body came from, and with a duplicate tag the body from the earliest chain wins.
        /// </summary>
        public ChainBodyTombStoneState GetChainBodyStateWithTagName(string tagNameToFind)
        {
            foreach (List<ChainBodyTombStoneState> lcbss in this.ChainStates)
            {
                foreach (ChainBodyTombStoneState cbss in lcbss)
                {
                    if (cbss.TagName == tagNameToFind)
                    {
                        return cbss;
                    }
                }
            }
            return null;
        }
    }


    /// <summary>
    /// Letter box state plus its timer, restored as a pair.
    /// </summary>
    [DataContract()]
    public class LetterBoxTombStoneState
    {
        [DataMember()] public LetterBoxState LetterBoxState;
        [DataMember()] public float Timer;
    }


    /// <summary>
    /// Only the song index is stored, so playback can pick the same track again but not the
    /// position within it.
    /// </summary>
    [DataContract()]
    public class MusicManagerTombStoneState
    {
        [DataMember()] public int CurrentSongIndex;
    }


    /// <summary>
    /// The Before and After snapshots hold the score at two points in time, and the appearance
    /// controllers hold the visual state of each overlay element.
    /// </summary>
    [DataContract()]
    public class ScoreOverlayTombStoneState
    {
        [DataMember()] public ScoreOverlay.ScoreOverlayState State; 
        [DataMember()] public bool IsFullyDisplayed;

        [DataMember()] public ScoreSnapshotTombStoneState ScoreSnapshotBefore;
        [DataMember()] public ScoreSnapshotTombStoneState ScoreSnapshotAfter;

        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerScores;
        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerImprove;
        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerWipeout;
        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerNoLockChest;
        [DataMember()] public AppearanceControllerTombStoneState AppearanceControllerGamerScore;

        [DataMember()] public AnimationControllerTombStoneState AnimationControllerTombStoneStateTest1;

        /// <summary>
        /// Not a DataMember, so the data contract serializer never writes it; XmlIgnore affects
        /// XmlSerializer only. After a restore this texture is null until code sets it again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] public Texture2D ChestToDraw;

        /// <summary>
        /// One flag per overlay sound, stored so a restored overlay carries the same record of
        /// which of these sounds have played.
        /// </summary>
        [DataMember()] public bool PopInSoundPlayed;
        [DataMember()] public bool ChestOpenSoundPlayed;
        [DataMember()] public bool ScoreTallySoundPlayed;
        [DataMember()] public bool WipeoutSoundPlayed;

        [DataMember()] public bool FirstScoreDraw;
        [DataMember()] public bool FirstChestCoinDraw;

        [DataMember()] public bool CoinExplodeSoundPlayed;

        [DataMember()] public bool IsWipeoutable;
    }


    /// <summary>
    /// Serializable counterpart of ScoreSnapshot, holding the same six fields, filled and read by
    /// that struct's GetTombStoneState and SetTombStoneState.
    /// </summary>
    [DataContract()]
    public class ScoreSnapshotTombStoneState
    {
        [DataMember()] public int LevelScore;
        [DataMember()] public bool LevelIsWipedout;
        [DataMember()] public LevelChestStatus LevelChestStatus;
        [DataMember()] public int GameScore;
        [DataMember()] public int GameWipeoutCount;
        [DataMember()] public int GameGoldCount;
    }


    /// <summary>
    /// Saves only the tutorial script's step number, so the script resumes at that step.
    /// </summary>
    [DataContract()]
    public class TutorialSystemTombStoneState
    {
        [DataMember()] public int ScriptStepNumber;
    }

    /// <summary>
    /// WaypointsActiveIsList1 is a boolean, so it can pick between only two waypoint lists;
    /// CurrentTargetWaypoint is an index, and the delay and timer fields keep a pause partway
    /// through after a restore.
    /// </summary>
    [DataContract()]
    public class WaypointControllerTombStoneState
    {
        [DataMember()] public bool IsActive;
        [DataMember()] public Vector2 Position;
        [DataMember()] public Vector2 Direction;
        [DataMember()] public float Speed;
        [DataMember()] public bool WaypointsActiveIsList1;
        [DataMember()] public bool OnceOnlyIsComplete;
        [DataMember()] public float StartDelay;
        [DataMember()] public float EndDelay;
        [DataMember()] public float EndDelayTimer;
        [DataMember()] public bool RunOnce;
        [DataMember()] public int CurrentTargetWaypoint;
    }

}
