using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using GP.Animations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using SpriteSheetRuntime;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class ContentTests
	{
		/// <summary>
		/// Every asset of the game's asset list (Content/placeholders.txt, and the fonts of Content/Fonts) loads
		/// through both of the game's own content managers, at the size the list gives; each sprite sheet holds
		/// the frames the list gives it, and every frame of the game's animation strips is in one of the sheets.
		/// </summary>
		[Fact]
		public void EveryListedAsset_LoadsThroughTheGamesContentManagers()
		{
			// The path is built from this source file's folder at compile time, so the test needs
			// the source tree present when it runs.
			string contentDir = Path.GetFullPath(Path.Combine(SourceDir(), "..", "..", "Content"));
			using var h = GameHarness.StartToMainMenu();
			ContentManager[] managers = { h.ScreenManager.ContentManager, h.ScreenManager.ContentManagerGameplay };
			var sheets = new Dictionary<string, SpriteSheet>();
			int checkedCount = 0;

			foreach (string line in File.ReadLines(Path.Combine(contentDir, "placeholders.txt")))
			{
				// A line starting with # is dropped. A trailing comment is cut only where #
				// follows whitespace and is itself followed by whitespace or the line's end, so "a
				// #b" keeps "#b" as a token.
				string[] tok = Regex.Replace(line, @"^#.*|\s#(\s.*)?$", "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (tok.Length == 0 || tok[0] == "region" || tok[0] == "fontadvance")
				{
					continue;
				}
				// A frame line gives the sheet in tok[1], the size in tok[3] and names from tok[4]
				// on. Other lines name one asset in tok[1], with a texture's size in tok[2].
				string[] names = (tok[0] == "frame" ? tok.Skip(4) : tok.Skip(1).Take(1)).SelectMany(Expand).ToArray();
				Point size = tok[0] == "frame" ? Size(tok[3]) : tok[0] == "texture" ? Size(tok[2]) : Point.Zero;
				foreach (string name in names)
				{
					checkedCount++;
					if (tok[0] == "frame")
					{
						// The name is paired with the size so a failure shows which frame. The
						// sheet's own line must come earlier in the list, or sheets[tok[1]]
						// throws.
						Assert.Equal((name, size), (name, sheets[tok[1]].SourceRectangle(name).Size));
						continue;
					}
					foreach (ContentManager manager in managers)
					{
						switch (tok[0])
						{
							case "texture":
								Texture2D texture = manager.Load<Texture2D>(name);
								Assert.Equal((name, size), (name, new Point(texture.Width, texture.Height)));
								break;
							case "sound": manager.Load<SoundEffect>(name); break;
							case "song": manager.Load<Song>(name); break;
							case "curve": manager.Load<Curve>(name); break;
							// Both managers load the sheet; TryAdd keeps the first one.
							case "sheet": sheets.TryAdd(name, manager.Load<SpriteSheet>(name)); break;
							// An unknown kind fails instead of being skipped, so a mistyped kind
							// cannot quietly drop assets from the check.
							default: throw new InvalidDataException("unknown kind in placeholders.txt: " + line);
						}
					}
				}
			}
			foreach (string font in Directory.GetFiles(Path.Combine(contentDir, "Fonts"), "*.spritefont"))
			{
				foreach (ContentManager manager in managers)
				{
					manager.Load<SpriteFont>(@"Fonts\" + Path.GetFileNameWithoutExtension(font));
				}
			}

			var strips = (IEnumerable)typeof(AnimationRepository).GetField("_animationStrips", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(h.ScreenManager.AnimationRepository);
			// Distinct lists a frame used by several strips only once.
			string[] missing = strips.Cast<AnimationStrip>().SelectMany(s => s.Frames).Distinct()
				.Where(f => !sheets.Values.Any(sheet => HasFrame(sheet, f))).ToArray();
			Assert.Empty(missing);
			Assert.Equal(new[] { "GlobalSpriteSheet", "InterstitialSpriteSheet" }, sheets.Keys.OrderBy(k => k));
			// This guards against parsing that reads almost nothing, which would let every other
			// assertion pass.
			Assert.True(checkedCount > 500, "only " + checkedCount + " assets and frames read from placeholders.txt");
		}

		static string SourceDir([CallerFilePath] string path = null)
		{
			return Path.GetDirectoryName(path);
		}

		static Point Size(string s)
		{
			string[] p = s.Split('x');
			return new Point(int.Parse(p[0]), int.Parse(p[1]));
		}

		static bool HasFrame(SpriteSheet sheet, string name)
		{
			try { sheet.SourceRectangle(name); return true; }
			catch (KeyNotFoundException) { return false; }
		}

		// The list's patterns: Name{A-D}, Name{01-06} (width kept), Name{ABCE} (each letter), Name{x,y} (each word), nested.
		static IEnumerable<string> Expand(string pattern)
		{
			int open = pattern.IndexOf('{');
			if (open < 0)
			{
				return new[] { pattern };
			}
			var parts = new List<string>();
			int depth = 0, start = open + 1, close = open;
			// Scans to the brace that closes the first one. An unbalanced pattern runs past the
			// end and throws.
			for (int i = open; close == open; i++)
			{
				if (pattern[i] == '{') depth++;
				else if (pattern[i] == '}' && --depth == 0) { parts.Add(pattern.Substring(start, i - start)); close = i; }
				else if (pattern[i] == ',' && depth == 1) { parts.Add(pattern.Substring(start, i - start)); start = i + 1; }
			}
			Match range = Regex.Match(parts[0], @"^(\w+)-(\w+)$");
			IEnumerable<string> choices =
				parts.Count > 1 || parts[0].Contains('{') ? parts.SelectMany(Expand)
				: range.Success && char.IsLetter(parts[0][0]) ? Enumerable.Range(parts[0][0], parts[0][2] - parts[0][0] + 1).Select(c => ((char)c).ToString())
				: range.Success ? Enumerable.Range(int.Parse(range.Groups[1].Value), int.Parse(range.Groups[2].Value) - int.Parse(range.Groups[1].Value) + 1).Select(n => n.ToString().PadLeft(range.Groups[1].Length, '0'))
				: parts[0].Select(c => c.ToString());
			// The text after the brace is expanded again, so groups multiply: a{1-2}b{x,y} gives
			// a1bx, a1by, a2bx, a2by.
			return choices.SelectMany(c => Expand(pattern.Substring(close + 1)).Select(rest => pattern.Substring(0, open) + c + rest));
		}
	}
}
