/*
 * Plays one animation strip from the repository by counting down the time left for the current
 * frame on each Update, stepping through the strip's frame list and counting down cycles. Trigger
 * picks the strip and resets the countdowns; Update does nothing while IsActive is false. When the
 * last cycle ends, the controller holds the last frame, clears IsActive and raises IsImageDirty
 * until the owner calls CleanImage. GetTombStoneState and SetTombStoneState copy the strip and
 * every countdown, so playback can resume partway through a frame.
 */
using System.Collections.Generic;

namespace GP.Animations
{
	/// <summary>
	/// Plays the AnimationStrip the repository holds for an expression change, frame by frame.
	/// While it plays IsActive is true and CurrentAnimationFrameImageName is the frame to draw. When the strip
	/// has played all its cycles the controller stops on the last frame and sets IsImageDirty, telling its owner
	/// that the image shown changed; the owner calls CleanImage once it has dealt with it.
	/// </summary>
	public class AnimationController
	{
		AnimationRepository				_animationRepository;
		/// <summary>
		/// Null after a Trigger that found no strip; Update reads it only while IsActive, and
		/// Trigger sets IsActive only together with a non-null strip.
		/// </summary>
		AnimationStrip					_animationStrip;

		float							_totalTimePerFrame;
		/// <summary>
		/// Goes negative inside Update and is refilled by adding _totalTimePerFrame, so the time
		/// left over carries into the next frame instead of being lost.
		/// </summary>
		float							_remainingTimeForThisFrame;
		int								_totalFrames;
		/// <summary>
		/// Counts down from _totalFrames to 1; the shown frame's index is _totalFrames minus this,
		/// so the full count points at index 0 and 1 points at the last index.
		/// </summary>
		int								_remainingFramesForThisCycle;
		int								_totalCycles;
		int								_remainingCycles;

		public bool						IsActive							{ get; private set; }
		public bool						IsImageDirty						{ get; private set; }
		public string					CurrentAnimationFrameImageName		{ get; private set; }
		public string					FirstAnimationFrameImageName		{ get; private set; }
		public string					LastAnimationFrameImageName			{ get; private set; }

		public AnimationController( AnimationRepository animationRepository )
		{
			_animationRepository		= animationRepository;
		}

		/// <summary>
		/// Starts the animation for the change of expression from -> to of an image of the given colour and
		/// configuration; when there is none, nothing plays (IsActive false).
		/// </summary>
		public void Trigger( ExprState from, ExprState to, string color = null, string config = null )
		{
			AnimationStrip	animationStrip = _animationRepository.GetAnimationStrip(from, to, color, config);

			// Rejecting an empty strip keeps Frames[0] and Frames[_totalFrames - 1] below in
			// range; this path leaves the frame names and IsImageDirty as they were.
			if (animationStrip == null || animationStrip.Frames.Count == 0)
			{
				_animationStrip			= null;
				IsActive				= false;
				return;
			}

			_animationStrip					= animationStrip;
			_totalTimePerFrame				= animationStrip.TimePerFrame;
			// The first frame gets a whole TimePerFrame before the first step.
			_remainingTimeForThisFrame		= _totalTimePerFrame;
			_totalFrames					= animationStrip.Frames.Count;
			_remainingFramesForThisCycle	= _totalFrames;
			// Ignored by Update when the strip has InfiniteRepeats.
			_totalCycles					= animationStrip.CycleCount;
			_remainingCycles				= _totalCycles;

			FirstAnimationFrameImageName	= animationStrip.Frames[0];
			LastAnimationFrameImageName		= animationStrip.Frames[_totalFrames - 1];
			CurrentAnimationFrameImageName	= FirstAnimationFrameImageName;

			IsActive						= true;
			// A new trigger drops any dirty flag still pending from the previous strip.
			IsImageDirty					= false;
		}

		/// <summary>
		/// Makes the first and last frames of the animation from -> to known without playing it.
		/// </summary>
		public void ReadyBeginEndFrames( ExprState from, ExprState to )
		{
			AnimationStrip	animationStrip = _animationRepository.GetAnimationStrip(from, to, null, null);

			// Any playing animation stops even when no strip is found; _animationStrip and the
			// countdowns are left untouched.
			IsActive						= false;
			if (animationStrip == null || animationStrip.Frames.Count == 0)
				return;

			FirstAnimationFrameImageName	= animationStrip.Frames[0];
			LastAnimationFrameImageName		= animationStrip.Frames[animationStrip.Frames.Count - 1];
			CurrentAnimationFrameImageName	= FirstAnimationFrameImageName;
		}

		public void CleanImage()
		{
			IsImageDirty					= false;
		}

		public void Update( float elapsedTime )
		{
			if (!IsActive)
				return;

			_remainingTimeForThisFrame -= elapsedTime;

			// Looping lets one long elapsedTime step over several frames: with TimePerFrame 0.1,
			// 0.05 left and 0.27 elapsed, the remainder goes -0.22, -0.12, -0.02, 0.08, which is
			// three frames advanced.
			while (IsActive && _remainingTimeForThisFrame <= 0.0f)
			{
				_remainingTimeForThisFrame += _totalTimePerFrame;
				_remainingFramesForThisCycle--;

				if (_remainingFramesForThisCycle <= 0)
				{
					if (!_animationStrip.InfiniteRepeats)
					{
						_remainingCycles--;
						// With CycleCount 2, the first wrap leaves 1 and restarts, and the second
						// reaches 0 and finishes; a CycleCount of 0 or less finishes at the first
						// wrap, like 1.
						if (_remainingCycles <= 0)
						{
							// finished: stay on the last frame
							CurrentAnimationFrameImageName	= LastAnimationFrameImageName;
							IsActive						= false;
							IsImageDirty					= true;
							// Returning here leaves the countdowns as they are, so a later Update
							// stays idle until Trigger runs again.
							return;
						}
					}

					_remainingFramesForThisCycle = _totalFrames;
				}

				// Example with 4 frames: remaining 3 shows index 1; right after a restart,
				// remaining 4 shows index 0.
				CurrentAnimationFrameImageName = _animationStrip.Frames[_totalFrames - _remainingFramesForThisCycle];
			}
		}

		/// <summary>
		/// The strip is saved as a separate state object with new lists, so the saved frames do not
		/// change if the strip's lists change later.
		/// </summary>
		public AnimationControllerTombStoneState GetTombStoneState()
		{
			AnimationControllerTombStoneState	actss = new AnimationControllerTombStoneState();

			actss.CurrentAnimationFrameImageName	= CurrentAnimationFrameImageName;
			actss.FirstAnimationFrameImageName		= FirstAnimationFrameImageName;
			actss.LastAnimationFrameImageName		= LastAnimationFrameImageName;
			actss.IsActive							= IsActive;
			actss.IsImageDirty						= IsImageDirty;

			if (_animationStrip != null)
			{
				actss.AnimationStripTombStoneState	= new AnimationStripTombStoneState
				{
					Key_StateFrom			= new List<ExprState>(_animationStrip.Key_StateFrom),
					Key_StateTo				= new List<ExprState>(_animationStrip.Key_StateTo),
					Key_ImageColorString	= _animationStrip.Key_ImageColorString,
					Key_ImageConfigString	= _animationStrip.Key_ImageConfigString,
					Frames					= new List<string>(_animationStrip.Frames),
					InfiniteRepeats			= _animationStrip.InfiniteRepeats,
					CycleCount				= _animationStrip.CycleCount,
					CycleDuration			= _animationStrip.CycleDuration,
					TimePerFrame			= _animationStrip.TimePerFrame,
				};
			}

			actss.TotalTimePerFrame					= _totalTimePerFrame;
			actss.RemainingTimeForThisFrame			= _remainingTimeForThisFrame;
			actss.TotalFrames						= _totalFrames;
			actss.RemainingFramesForThisCycle		= _remainingFramesForThisCycle;
			actss.TotalCycles						= _totalCycles;
			actss.RemainingCycles					= _remainingCycles;

			return actss;
		}

		public void SetTombStoneState( AnimationControllerTombStoneState actss )
		{
			CurrentAnimationFrameImageName	= actss.CurrentAnimationFrameImageName;
			FirstAnimationFrameImageName	= actss.FirstAnimationFrameImageName;
			LastAnimationFrameImageName		= actss.LastAnimationFrameImageName;
			IsActive						= actss.IsActive;
			IsImageDirty					= actss.IsImageDirty;

			// Cleared first so that a saved state without a strip leaves none; the strip is
			// rebuilt from the saved values instead of being looked up again, and Frames, having a
			// private setter, is filled through AddRange.
			_animationStrip					= null;
			AnimationStripTombStoneState	astss = actss.AnimationStripTombStoneState;
			if (astss != null)
			{
				_animationStrip = new AnimationStrip
				{
					Key_StateFrom			= astss.Key_StateFrom,
					Key_StateTo				= astss.Key_StateTo,
					Key_ImageColorString	= astss.Key_ImageColorString,
					Key_ImageConfigString	= astss.Key_ImageConfigString,
					InfiniteRepeats			= astss.InfiniteRepeats,
					CycleCount				= astss.CycleCount,
					CycleDuration			= astss.CycleDuration,
					TimePerFrame			= astss.TimePerFrame,
				};
				_animationStrip.Frames.AddRange(astss.Frames);
			}

			// TimePerFrame and the countdowns come straight from the saved state, so playback
			// resumes at the same point in the frame.
			_totalTimePerFrame				= actss.TotalTimePerFrame;
			_remainingTimeForThisFrame		= actss.RemainingTimeForThisFrame;
			_totalFrames					= actss.TotalFrames;
			_remainingFramesForThisCycle	= actss.RemainingFramesForThisCycle;
			_totalCycles					= actss.TotalCycles;
			_remainingCycles				= actss.RemainingCycles;
		}
	}
}
