using System.Collections.Generic;

namespace GP.Animations
{
	/// <summary>
	/// One animation: the sprite sheet frame names played when an expression changes from one of Key_StateFrom
	/// to one of Key_StateTo, for the given image colour and configuration (null = any image).
	/// </summary>
	public class AnimationStrip
	{
		public List<ExprState>			Key_StateFrom			{ get; set; }
		public List<ExprState>			Key_StateTo				{ get; set; }
		public string					Key_ImageColorString	{ get; set; }
		public string					Key_ImageConfigString	{ get; set; }

		// Frame names, one entry per frame shown (a name repeated holds that image longer).
		public List<string>				Frames					{ get; private set; }

		public bool						InfiniteRepeats			{ get; set; }
		public int						CycleCount				{ get; set; }
		public float					CycleDuration			{ get; set; }	// seconds for one pass through the frames
		public float					TimePerFrame			{ get; set; }

		public AnimationStrip()
		{
			Frames						= new List<string>();
		}

		/// <summary>
		/// Works out the time each frame is shown.
		/// </summary>
		public void Initialise()
		{
			// Call after the frames are added; 1.2 s over 12 frames gives 0.1 s, and with no
			// frames the float division gives infinity or NaN instead of throwing.
			TimePerFrame				= CycleDuration / Frames.Count;
		}

		/// <summary>
		/// Appends frames from a spec such as "A2 B3": each token is a frame letter and how many frames it is held,
		/// giving prefix+letter that many times ("BoomA", "BoomB", "BoomB", "BoomB").
		/// </summary>
		public void GenerateFrames( string prefix, string spec )
		{
			foreach (string token in spec.Split(new char[]{ ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string	frameName	= prefix + token.Substring(0, 1);
				// Invariant culture keeps parsing independent of the device locale; a token with
				// no digits, such as "A", leaves Substring(1) empty and int.Parse throws.
				int		count		= int.Parse(token.Substring(1), System.Globalization.CultureInfo.InvariantCulture);

				for (int i = 0; i < count; i++)
					Frames.Add(frameName);
			}
		}
	}
}
