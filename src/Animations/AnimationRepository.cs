/*
 * Builds and serves a fixed catalogue of AnimationStrip objects. Each strip is keyed by a list of
 * source states, a list of target states, a colour string and a configuration string.
 * LoadContentDeferred replaces the list and runs the per-category loaders in a fixed order. Each
 * loader appends strips whose frames are either listed by name or produced by
 * AnimationStrip.GenerateFrames from a name prefix and a spec string, and every strip's Initialise
 * runs once all are added. GetAnimationStrip scans the list in insertion order and returns the
 * first strip whose four keys match, or null. Initialise or LoadContentDeferred must run before
 * any lookup, since both create the list that the scan walks.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace GP.Animations
{
	/// <summary>
	/// Strips are created here and handed out by reference from GetAnimationStrip. A caller that
	/// changes a returned strip therefore changes what every later lookup with the same keys
	/// receives.
	/// </summary>
	public class AnimationRepository
	{
		/// <summary>
		/// The flag is only stored and exposed here; nothing in this class reads it, so its effect
		/// lies entirely with callers.
		/// </summary>
		public bool				DebugAnimationEnabled	{ get { return(_debugAnimationEnabled); } }

		// Backing data.
		bool							_debugAnimationEnabled;
		/// <summary>
		/// The order of Add calls is the search order for GetAnimationStrip. The field is null
		/// until Initialise or LoadContentDeferred runs, and a lookup made before then throws
		/// NullReferenceException at the foreach.
		/// </summary>
		List<AnimationStrip>			_animationStrips;

		/// <summary>
		/// Creates an empty list, so a lookup made after this but before content loads returns null
		/// instead of throwing.
		/// </summary>
		public void Initialise()
		{
			_animationStrips			= new List<AnimationStrip>();
		}

		/// <summary>
		/// Can be called before or after loading, because no loader depends on the value.
		/// </summary>
		public void SetDebugFlag( bool debugAnimationEnabled )
		{
			_debugAnimationEnabled		= debugAnimationEnabled;
		}

		/// <summary>
		/// Rebuilds the whole catalogue. Because a fresh list is assigned first, calling this again
		/// discards the earlier strips rather than appending duplicates.
		/// </summary>
		public void LoadContentDeferred()
		{
			_animationStrips			= new List<AnimationStrip>();
			// The loader order fixes the search order. GetAnimationStrip returns the first match,
			// so a strip loaded earlier wins over a later one whose keys overlap.
			LoadContent_Explosions();
			LoadContent_FailureGerbils();
			LoadContent_NormalGerbils();
			LoadContent_PyramidGerbils();
			LoadContent_CircleGerbils();
			LoadContent_Penguins();
			LoadContent_Bird();
			LoadContent_Chests();
			LoadContent_Interstitials();

			// Runs only after every loader has finished, so each strip's Initialise sees its final
			// keys, timing values and frames, including those filled by GenerateFrames.
			foreach (AnimationStrip item in _animationStrips)
				item.Initialise();
		}

		
		/// <summary>
		/// Both penguin strips use null colour and configuration keys. A lookup must pass null for
		/// both to reach them, because string == treats two nulls as equal and a null never equals
		/// a non-null string.
		/// </summary>
		void LoadContent_Penguins()
		{
			// Frames = { ... } is a collection initializer on the existing Frames collection: it
			// calls Add for each name and does not assign a new list, so AnimationStrip must
			// already create Frames. Names repeat in sequence; here one PenWalkA plus four more
			// opens a 16-entry list played over a 0.75 cycle.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.FloraPenguinIdle },
				Key_StateTo				= new List<ExprState>{ ExprState.FloraPenguinMoving },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				Frames					= {
					"PenWalkA", 
					"PenWalkA", "PenWalkA", "PenWalkA", "PenWalkA", "PenWalkC", "PenWalkC", 
					"PenWalkD", "PenWalkD", "PenWalkD", "PenWalkC", "PenWalkC", "PenWalkA", 
					"PenWalkA", "PenWalkB", "PenWalkB"
				},
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.75f,
			});

			// This strip has 18 named entries, pairs and triples of HeavPenA to HeavPenH, looping
			// forever over a 0.4 cycle.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.FloraHeavenPenguinIdle },
				Key_StateTo				= new List<ExprState>{ ExprState.FloraHeavenPenguinMoving },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				Frames					= {
					"HeavPenA", "HeavPenA", "HeavPenA", "HeavPenB", "HeavPenB", "HeavPenC", 
					"HeavPenC", "HeavPenD", "HeavPenD", "HeavPenE", "HeavPenE", "HeavPenE",	
					"HeavPenF", "HeavPenF", "HeavPenG", "HeavPenG", "HeavPenH", "HeavPenH"
				},
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			});
		}

		/// <summary>
		/// Builds one looping strip for BirdIdle to BirdMoving with null colour and config keys.
		/// Its frames come from GenerateFrames instead of a literal list.
		/// </summary>
		void LoadContent_Bird()
		{
			AnimationStrip	animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.BirdIdle },
				Key_StateTo				= new List<ExprState>{ ExprState.BirdMoving },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.27f,
			};

			// The prefix and spec string are passed to GenerateFrames, which fills Frames. The
			// letter-number pairs are read by that method, not by this class.
			animationStrip.GenerateFrames( "bird", "A2 B2 C2 D2 E2 F3 G3" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Builds three one-shot chest strips. The open and close strips share the Chest prefix and
		/// use spec strings that are each other's reverse, with the closing strip slower, 0.5
		/// against 0.3.
		/// </summary>
		void LoadContent_Chests()
		{
			AnimationStrip	animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.ChestClosed },
				Key_StateTo				= new List<ExprState>{ ExprState.ChestOpen },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.3f,
			};

			// The spec "A1 B3 A2 C3 D2 E2 F2" revisits A after B, so a letter may appear more than
			// once in a spec.
			animationStrip.GenerateFrames( "Chest", "A1 B3 A2 C3 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			// Reassigning the local is safe here: the list already holds a reference to the
			// previous strip, so each initializer builds a separate object.
			animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.ChestOpen },
				Key_StateTo				= new List<ExprState>{ ExprState.ChestClosed },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.5f,
			};

			animationStrip.GenerateFrames( "Chest", "F2 E2 D2 C3 A2 B3 A1" );
			_animationStrips.Add(animationStrip);

			// The locked chest uses its own ChestLock prefix for the ChestLocked to ChestRattled
			// transition.
			animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.ChestLocked },
				Key_StateTo				= new List<ExprState>{ ExprState.ChestRattled },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "ChestLock", "B3 C2 D3 E2 F2 G2" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Builds four interstitial strips, each a one-shot Rest to Active transition with null
		/// colour and config keys and its own name prefix.
		/// </summary>
		void LoadContent_Interstitials()
		{
			AnimationStrip	animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.InterstitialNormalRest },
				Key_StateTo				= new List<ExprState>{ ExprState.InterstitialNormalActive },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 1,
			};

			animationStrip.GenerateFrames( "MascotAll", "A1 B2 C1 D4 E3 F1 G3 H9 I3 J2 K2" );
			_animationStrips.Add(animationStrip);

			// This is the only strip in the catalogue with CycleCount 2, paired with a short 0.25
			// cycle duration.
			animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.InterstitialBabyRest },
				Key_StateTo				= new List<ExprState>{ ExprState.InterstitialBabyActive },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 2,
				CycleDuration			= 0.25f,
			};

			animationStrip.GenerateFrames( "MascotBaby", "A1 B2 C3 B2 D2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.InterstitialSwordRest },
				Key_StateTo				= new List<ExprState>{ ExprState.InterstitialSwordActive },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.65f,
			};

			animationStrip.GenerateFrames( "MascotSilver", "A1 B2 C2 E2 F3 G9 H3 I2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.InterstitialNinjaRest },
				Key_StateTo				= new List<ExprState>{ ExprState.InterstitialNinjaActive },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.7f,
			};

			// The spec skips J, going from I2 to K2, so GenerateFrames receives exactly the
			// letters written.
			animationStrip.GenerateFrames( "MascotGold", "A1 B2 C3 D4 E2 F2 G2 H2 I2 K2 L2 M2" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Builds one one-shot strip for ExplosionStart to ExplosionEnd over 0.41, with null colour
		/// and config keys.
		/// </summary>
		void LoadContent_Explosions()
		{
			AnimationStrip	animationStrip = new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.ExplosionStart },
				Key_StateTo				= new List<ExprState>{ ExprState.ExplosionEnd },
				Key_ImageColorString	= null,
				Key_ImageConfigString	= null,
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.41f,
			};

			animationStrip.GenerateFrames( "Boom", "A1 B2 C3 D3 E2 F2 G2 H2 I1" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Both strips use the colour key Red and differ only in configuration, Pyramid or 1x1. A
		/// lookup with a config such as "2x2" is folded to "1x1" by GetAnimationStrip and so
		/// receives the square strip.
		/// </summary>
		void LoadContent_FailureGerbils()
		{
			// The five scream frames cycle four times, giving 20 entries, and then end on
			// Scream00, for 21 entries over 2.5 with no repeat.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.AlarmedDueToHit },
				Key_ImageColorString	= "Red",
				Key_ImageConfigString	= "Pyramid",
				Frames					= {
					"TriangleRed-Scream01", "TriangleRed-Scream02", "TriangleRed-Scream03", "TriangleRed-Scream04", "TriangleRed-Scream05", "TriangleRed-Scream01", 
					"TriangleRed-Scream02", "TriangleRed-Scream03", "TriangleRed-Scream04", "TriangleRed-Scream05", "TriangleRed-Scream01", "TriangleRed-Scream02", 
					"TriangleRed-Scream03", "TriangleRed-Scream04", "TriangleRed-Scream05", "TriangleRed-Scream01", "TriangleRed-Scream02", "TriangleRed-Scream03", 
					"TriangleRed-Scream04", "TriangleRed-Scream05", "TriangleRed-Scream00"
				},
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 2.5f,
			});

			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.AlarmedDueToHit },
				Key_ImageColorString	= "Red",
				Key_ImageConfigString	= "1x1",
				Frames					= {
					"RedSqScream01", "RedSqScream02", "RedSqScream03", "RedSqScream04", "RedSqScream05", "RedSqScream01", 
					"RedSqScream02", "RedSqScream03", "RedSqScream04", "RedSqScream05", "RedSqScream01", "RedSqScream02", 
					"RedSqScream03", "RedSqScream04", "RedSqScream05", "RedSqScream01", "RedSqScream02", "RedSqScream03", 
					"RedSqScream04", "RedSqScream05", "RedSqScream00"
				},
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 2.5f,
			});
		}

		/// <summary>
		/// Builds Teal Circle strips. Source lists with several states let one strip serve a
		/// transition from any of them, and every strip here matches only colour "Teal" and config
		/// "Circle".
		/// </summary>
		void LoadContent_CircleGerbils()
		{
			AnimationStrip	animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleGiggle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 1.2f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_IdleGiggle", "A2 B2 C2 D3 C2 B2 A3 B2 C2 D3 C2 B2 A2 B2 C2 D3" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleSneeze },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_IdleSneeze", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			// Entering Flying from the idle variants or from a flip or roll shows a single frame
			// for 0.25. The return strip to Idle below reuses the same frame.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.Flying },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				Frames					= { "TealNormCircle_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.25f,
			});

			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Flying },
				Key_StateTo				= new List<ExprState>{ ExprState.Idle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				Frames					= { "TealNormCircle_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.25f,
			});

			// FlyingFlip and FlyingRoll each list the other as a source, so switching between the
			// two looping tricks finds a strip directly. Circle sources also include
			// FearOfBombOne, which the pyramid and 1x1 sources do not.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombOne, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingFlip },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_FlyFlip", "A2 B2 C2 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombOne, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingFlip },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingRoll },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_FlyRoll", "A2 B2 C1 D1 E2 D2 C1 B1" );
			_animationStrips.Add(animationStrip);

			// The four Hit strips share one source list, Idle, Flying, FlyingFlip and FlyingRoll,
			// so a hit from a fear or giggle state finds no strip.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitDown },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_HitDown", "A2 B2 C2 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitLeft },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_HitLeft", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitRight },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.43f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_HitRight", "A2 B2 C3 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitUp },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.5f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_HitUp", "A2 B2 C2 D4 E3 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze },
				Key_StateTo				= new List<ExprState>{ ExprState.FearOfBombTwo },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_BombTwo", "A2 B2 C2 D2 E1 F2 G1" );
			_animationStrips.Add(animationStrip);

			// Only the circle set has a strip back from FearOfBombTwo to Idle. It plays the
			// BombTwo spec reversed, "G1 F2 E1 D2 C2 B2 A2", over 0.3 instead of 0.4.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.FearOfBombTwo },
				Key_StateTo				= new List<ExprState>{ ExprState.Idle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.3f,
			};

			animationStrip.GenerateFrames( "TealNormCircle_to_BombTwo", "G1 F2 E1 D2 C2 B2 A2" );
			_animationStrips.Add(animationStrip);

			// Uses the TealBomb prefix rather than TealNorm, so leaving either fear state into
			// Flying shows a different single frame from the normal takeoff.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.FearOfBombOne, ExprState.FearOfBombTwo },
				Key_StateTo				= new List<ExprState>{ ExprState.Flying },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				Frames					= { "TealBombCircle_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.25f,
			});

			// The victory strip loops forever from HappyDueToBelowThreshold to
			// HappyDueToLevelComplete. Its spec reads the same forwards and backwards, A up to G
			// and back to A.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.HappyDueToBelowThreshold },
				Key_StateTo				= new List<ExprState>{ ExprState.HappyDueToLevelComplete },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Circle",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 1.06f,
			};

			animationStrip.GenerateFrames( "TealWinCircle_to_Victory", "A2 B2 C4 D2 E3 F2 G4 F2 E2 D3 C2 B2 A2" );
			_animationStrips.Add(animationStrip);
		}


		/// <summary>
		/// Builds the Teal Pyramid set. It mirrors the circle set's transitions with its own
		/// prefixes and timings, except for the differences in source lists noted below.
		/// </summary>
		void LoadContent_PyramidGerbils()
		{
			AnimationStrip	animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleGiggle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 1.03f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_IdleGiggle", "A2 B1 C2 D3 C1 B2 A3 B2 C1 D3 C2 B1 A2 B2 C1 D3" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleSneeze },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_IdleSneeze", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			// Unlike the circle and 1x1 sets, Flying here is reachable only from Idle, IdleGiggle
			// and IdleSneeze. A Teal Pyramid lookup from FlyingFlip or FlyingRoll to Flying
			// therefore finds no strip and returns null.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze },
				Key_StateTo				= new List<ExprState>{ ExprState.Flying },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				Frames					= { "TealNormPyramid_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.25f,
			});

			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Flying },
				Key_StateTo				= new List<ExprState>{ ExprState.Idle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				Frames					= { "TealNormPyramid_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.25f,
			});

			// The pyramid flip and roll sources include FearOfBombTwo but not FearOfBombOne.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingFlip },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_FlyFlip", "A2 B2 C2 D2 E2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingFlip },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingRoll },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_FlyRoll", "A3 B2 C2 D3 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitDown },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_HitDown", "A2 B2 C2 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitLeft },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_HitLeft", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitRight },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_HitRight", "A2 B1 C2 D3 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitUp },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.43f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_HitUp", "A2 B1 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			// The pyramid set has no strip back from FearOfBombTwo to Idle or into Flying, so
			// those lookups return null for Pyramid.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze },
				Key_StateTo				= new List<ExprState>{ ExprState.FearOfBombTwo },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.3f,
			};

			animationStrip.GenerateFrames( "TealNormPyramid_to_BombTwo", "A2 B2 C3 D2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.HappyDueToBelowThreshold },
				Key_StateTo				= new List<ExprState>{ ExprState.HappyDueToLevelComplete },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "Pyramid",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 1.06f,
			};

			animationStrip.GenerateFrames( "TealWinPyramid_to_Victory", "A2 B2 C4 D2 E3 F2 G4 F2 E2 D3 C2 B2 A2" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Builds the Teal 1x1 set. Every configuration whose second character is "x" is matched
		/// against these strips.
		/// </summary>
		void LoadContent_NormalGerbils()
		{
			AnimationStrip	animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleGiggle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.73f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_IdleGiggle", "A2 B2 C2 B2 A2 B2 C2 B2 A2 B2 C2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle },
				Key_StateTo				= new List<ExprState>{ ExprState.IdleSneeze },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_IdleSneeze", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			// This transition has two frames, Fly02 then Fly01, over 0.35. The return strip below
			// lists the same two frames in the opposite order.
			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.Flying },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				Frames					= { "TealNorm1x1_to_Fly02", "TealNorm1x1_to_Fly01" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.35f,
			});

			_animationStrips.Add(new AnimationStrip{
				Key_StateFrom			= new List<ExprState>{ ExprState.Flying },
				Key_StateTo				= new List<ExprState>{ ExprState.Idle },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				Frames					= { "TealNorm1x1_to_Fly01", "TealNorm1x1_to_Fly02" },
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.35f,
			});

			// The 1x1 flip has a 0.33 cycle, shorter than the 0.4 used by the circle and pyramid
			// flips.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingFlip },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.33f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_FlyFlip", "A2 B2 C2 D2 E2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze, ExprState.FearOfBombTwo, ExprState.Flying, ExprState.FlyingFlip },
				Key_StateTo				= new List<ExprState>{ ExprState.FlyingRoll },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_FlyRoll", "A2 B2 C2 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitDown },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.4f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_HitDown", "A2 B2 C2 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitLeft },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.46f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_HitLeft", "A2 B2 C2 D3 E3 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitRight },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.43f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_HitRight", "A2 B2 C3 D2 E2 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.Flying, ExprState.FlyingFlip, ExprState.FlyingRoll },
				Key_StateTo				= new List<ExprState>{ ExprState.HitUp },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.5f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_HitUp", "A2 B2 C2 D4 E3 F2" );
			_animationStrips.Add(animationStrip);

			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.Idle, ExprState.IdleGiggle, ExprState.IdleSneeze },
				Key_StateTo				= new List<ExprState>{ ExprState.FearOfBombTwo },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= false,
				CycleCount				= 1,
				CycleDuration			= 0.33f,
			};

			animationStrip.GenerateFrames( "TealNorm1x1_to_BombTwo", "A2 B2 C2 D2 E1" );
			_animationStrips.Add(animationStrip);

			// The 1x1 victory spec is not symmetric and uses a 0.9 cycle, against 1.06 for the
			// circle and pyramid victories.
			animationStrip = new AnimationStrip
				{
				Key_StateFrom			= new List<ExprState>{ ExprState.HappyDueToBelowThreshold },
				Key_StateTo				= new List<ExprState>{ ExprState.HappyDueToLevelComplete },
				Key_ImageColorString	= "Teal",
				Key_ImageConfigString	= "1x1",
				InfiniteRepeats			= true,
				CycleCount				= 1,
				CycleDuration			= 0.9f,
			};

			animationStrip.GenerateFrames( "TealWin1x1_to_Victory", "A2 B2 C4 B2 D2 A3 E3 F2 G4 F2 E2" );
			_animationStrips.Add(animationStrip);
		}

		/// <summary>
		/// Performs a linear scan where the first match wins. All four keys must match: the states
		/// by membership in the strip's lists, and the colour and config by string ==, which is
		/// ordinal and case-sensitive, so "teal" does not match "Teal".
		/// </summary>
		public AnimationStrip			GetAnimationStrip( ExprState key_StateFrom, ExprState key_StateTo, string key_ImageColorString, string key_ImageConfigString )
		{
			// Folds any grid-style configuration to "1x1". For "3x2", Substring(1, 1) is "x", so
			// the key becomes "1x1"; for "Pyramid" it is "y", and for "Circle" it is "i", so those
			// keys stay as they are. A non-null string must have at least two characters, or
			// Substring throws ArgumentOutOfRangeException.
			if (key_ImageConfigString != null && key_ImageConfigString.Substring(1, 1) == "x")
				key_ImageConfigString = "1x1";

			foreach (AnimationStrip animationStrip in _animationStrips)
			{
				// FirstOrDefault returns the matching entry, or default(ExprState) when the list
				// lacks the key. The equality test below compares that result with the key.
				ExprState	iteratedState_StateFrom		= animationStrip.Key_StateFrom.FirstOrDefault(item => item == key_StateFrom);
				ExprState	iteratedState_StateTo		= animationStrip.Key_StateTo.FirstOrDefault(item => item == key_StateTo);

				// All four conditions are checked together. A strip whose state lists match but
				// whose colour is null fails against a "Teal" lookup, and the scan continues with
				// the next strip.
				if (	iteratedState_StateFrom == key_StateFrom
					&&	iteratedState_StateTo == key_StateTo
					&&	animationStrip.Key_ImageColorString == key_ImageColorString
					&&	animationStrip.Key_ImageConfigString == key_ImageConfigString )
				{
					return(animationStrip);
				}
			}

			// The method returns null when nothing matches, for example Red with "Circle", or Teal
			// Pyramid from FlyingRoll to Flying, so callers must handle a missing strip.
			return(null);
		}

	}
}
