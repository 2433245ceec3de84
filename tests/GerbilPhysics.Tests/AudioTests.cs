using System;
using System.Linq;
using System.Reflection;
using GP;
using GP.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class AudioTests
	{
		/// <summary>
		/// The rule the sounds rest on: every sound id a caller can play (the callers' names and the names the
		/// AudioManager registers are one value each) is found by the game's AudioManager; the menu sounds, which the
		/// mobile game silences, play nothing. Test_TilerPlaced_Effect is only AudioManagerSimple's own test sound.
		/// </summary>
		[Fact]
		public void EverySoundId_IsFoundByTheAudioManager_AndTheMenuSoundsAreSilent()
		{
			using var h = GameHarness.StartToMainMenu();
			var audio = h.ScreenManager.AudioManager;

			var ids = Enum.GetValues<SoundItemID>().Where(id => id != SoundItemID.Test_TilerPlaced_Effect);
			var notFound = ids.Where(id =>
			{
				// Only a KeyNotFoundException counts as "not found". Any other exception escapes
				// the lambda through ToArray and fails the test outright. The return value is
				// ignored here.
				try { audio.PlaySound(id, 1f, 0f, 0f); return false; }
				catch (System.Collections.Generic.KeyNotFoundException) { return true; }
			}).ToArray();
			// All missing ids are gathered first, so one failure lists every one of them rather
			// than stopping at the first.
			Assert.Empty(notFound);

			Assert.All(new[] { SoundItemID.MenuSelect, SoundItemID.MenuMove, SoundItemID.MenuCancel, SoundItemID.HUDSelect },
				id => Assert.Equal(0, audio.PlaySound(id, 1f, 0f, 0f)));
			// Explosion must give a nonzero result, so a PlaySound that returned 0 for everything
			// could not pass the silence check above.
			Assert.NotEqual(0, audio.PlaySound(SoundItemID.Explosion, 1f, 0f, 0f));
		}

		/// <summary>
		/// The effects and music volumes changed with the Settings screen's buttons take effect, and the game's
		/// storage keeps them through a restart; the menus play the Menus playlist.
		/// </summary>
		[Fact]
		public void VolumesChangedInSettings_AreKeptAfterARestart()
		{
			string home;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				Assert.Equal("Menus_01", MediaPlayer.Queue.ActiveSong.Name);

				var settings = new SettingsMenuScreen();
				h.ScreenManager.AddScreen(settings, PlayerIndex.One);
				h.StepUntil(() => settings.ScreenState == ScreenState.Active, 5f, "the settings screen");
				Touch(h, settings, "_volumeEffectsMinusMenuEntry");
				Touch(h, settings, "_volumeEffectsMinusMenuEntry");
				Touch(h, settings, "_volumeMusicMinusMenuEntry");

				Assert.Equal(70, h.ScreenManager.AudioManager.EffectsVolume);
				// The master volumes are the percentages over 100: 70 gives 0.7f and 50 gives
				// 0.5f, compared to three decimal places.
				Assert.Equal(0.7f, SoundEffect.MasterVolume, 3);
				Assert.Equal(50, h.ScreenManager.MusicManager.MusicVolumePercent);
				Assert.Equal(0.5f, MediaPlayer.Volume, 3);
			}

			// The same home folder is reused, so these values can only come from what the first
			// run stored.
			using (var h = GameHarness.StartToMainMenu(home))
			{
				Assert.Equal(70, h.ScreenManager.AudioManager.EffectsVolume);
				Assert.Equal(0.7f, SoundEffect.MasterVolume, 3);
				Assert.Equal(50, h.ScreenManager.MusicManager.MusicVolumePercent);
				Assert.Equal(0.5f, MediaPlayer.Volume, 3);
			}
		}

		/// <summary>
		/// A level plays the playlist of its part of the game (levels 1 to 24, then the rest).
		/// </summary>
		[Fact]
		public void Levels_PlayTheirPlaylists()
		{
			using var h = GameHarness.StartToMainMenu();
			// Levels 24 and 25 sit on either side of the playlist change.
			Play.Level(h, 24);
			Assert.StartsWith("Lighthearted_01_", MediaPlayer.Queue.ActiveSong.Name);
			Play.Level(h, 25);
			Assert.StartsWith("Lighthearted_02_", MediaPlayer.Queue.ActiveSong.Name);
		}

		/// <summary>
		/// Each touch takes a new id, so a finger that was released is never pressed again under
		/// the same id within the process.
		/// </summary>
		static int _touchId;

		/// <summary>
		/// A finger down and up on one of the menu's buttons (as MonoGame reports a touch of the screen).
		/// </summary>
		static void Touch(GameHarness h, MenuScreen menu, string entryField)
		{
			// The entry is found by its private field name. A renamed field fails at run time, not
			// at compile time.
			var entry = (MenuEntry)typeof(MenuScreen).GetField(entryField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
			// The entry's rectangle is in HUD coordinates, so the menu's camera turns its centre
			// into a screen position.
			var position = menu.Camera.ToScreenPositionFromHUD(entry.TouchRectangleHUD.Center.ToVector2());
			int id = ++_touchId;
			GameHarness.Finger(id, TouchLocationState.Pressed, position);
			// The finger stays down for three frames and is up for three, so each state lasts
			// longer than a single update.
			h.Step(3);
			GameHarness.Finger(id, TouchLocationState.Released, position);
			h.Step(3);
		}
	}
}
