/*
 * Saves and restores a stack of screen tombstone states as XML files in the application's isolated
 * storage user store, with every file named from one group filename. Save expects the dictionary
 * to hold a list of screen names under the screen-stack key, one TombStoneState per short screen
 * name, and a ScreenManagerTombStoneState. It writes the stack file first, then one file per
 * screen, then the screen manager file. Load reads them back in the same order, using the stored
 * stack to decide which screen files to open and which concrete type to deserialize each into, and
 * adds every result to the caller's dictionary. FromXML and ToXML wrap XmlSerializer for each
 * type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Text;
using System.Xml.Serialization;

namespace GP.Phone.Shell
{
	/// <summary>
	/// Stateless helper: each call opens its own user store and disposes it before returning, so
	/// Save and Load share nothing but the file names they derive.
	/// </summary>
	static class StreamPersisterTombstone
	{
		/// <summary>
		/// These strings are both dictionary keys and the middle segment of file names, so renaming
		/// one orphans files saved under the old name.
		/// </summary>
		private const string _entryNameTombStoneScreenStack = "TombStoneScreenStack";
		private const string _entryNameScreenManager = "ScreenManager";
		private const string _entryNameLevelsMenuScreen = "LevelsMenuScreen";
		private const string _entryNameLoadingScreen = "LoadingScreen";
		private const string _entryNamePauseMenuScreen = "PauseMenuScreen";
		private const string _entryNameLeaderboardsMenuScreen = "LeaderboardsMenuScreen";
		private const string _entryNameGameplayScreen = "GameplayScreen";

		/// <summary>
		/// Utility method to recreate a Stream from a provided filename then
		/// deserialise that Stream back into its original object.
		/// AS STREAMS ARE NOT SERIALISIABLE
		/// </summary>
		/// <param name="filenameGroup"></param>
		/// <param name="tombstoneDictionary"></param>
		internal static void Load(string filenameGroup, ref IDictionary<string, object> tombstoneDictionary)
		{
			using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
			{
				string filename = GetFilename(filenameGroup, _entryNameTombStoneScreenStack);

				// Starts empty so that, with no stack file, the screen loop does nothing and only
				// the screen manager file can still be loaded.
				List<string> tombstoneScreenStack = new List<string>();

				//	Firstly get the list of Screens in the tombstone...
			  if (userStore.FileExists(filename))
			  {
					// ... use isolated storage to open the Stream synchronously
					using (IsolatedStorageFileStream readerStream = userStore.OpenFile(filename, FileMode.Open))
					{
						using (StreamReader reader = new StreamReader(readerStream))
						{
							string xmlString = reader.ReadToEnd();

							tombstoneScreenStack = FromXML<List<string>>(xmlString);

							// Add rather than the indexer, so a dictionary that already holds this
							// key raises an exception instead of being overwritten.
							tombstoneDictionary.Add(_entryNameTombStoneScreenStack, tombstoneScreenStack);

							Logging.WriteLine("LOG: StreamPersisterTombstone loaded XML {0}", filename);
						}
					}
			  }

				//	Secondly get the TombStoneState for each Screen in the list...
				foreach (string s in tombstoneScreenStack)
				{
					// The stack stores names with their first dot segment kept, e.g.
					// "Game.PauseMenuScreen", which becomes "PauseMenuScreen" here and then the
					// file "Tombstone.PauseMenuScreen.xml" for a group name "Tombstone.xml".
					string entryName = GetEntryname(s);
					string file = GetFilename(filenameGroup, entryName);

					// See if the file already exists...
					if (userStore.FileExists(file))
					{
						// ... use isolated storage to open the Stream synchronously
						using (IsolatedStorageFileStream readerStream = userStore.OpenFile(file, FileMode.Open))
						{
							using (StreamReader reader = new StreamReader(readerStream))
							{
								string xmlString = reader.ReadToEnd();
								// Dispatch is by entry name, while Save dispatches by runtime
								// type, so the state saved under "PauseMenuScreen" must be a
								// PauseMenuScreenTombStoneState for it to be read back with the
								// matching serializer. Unmatched names fall through to the base
								// TombStoneState and keep their own name as key.
								if (entryName == _entryNameLevelsMenuScreen)
								{
									LevelsMenuScreenTombStoneState ret = FromXML<LevelsMenuScreenTombStoneState>(xmlString);
									tombstoneDictionary.Add(_entryNameLevelsMenuScreen, ret);
								}
								else if (entryName == _entryNameLoadingScreen)
								{
									LoadingScreenTombStoneState ret = FromXML<LoadingScreenTombStoneState>(xmlString);
									tombstoneDictionary.Add(_entryNameLoadingScreen, ret);
								}
								else if (entryName == _entryNamePauseMenuScreen)
								{
									PauseMenuScreenTombStoneState ret = FromXML<PauseMenuScreenTombStoneState>(xmlString);
									tombstoneDictionary.Add(_entryNamePauseMenuScreen, ret);
								}
								else if (entryName == _entryNameLeaderboardsMenuScreen)
								{
									LeaderboardsMenuScreenTombstoneState ret = FromXML<LeaderboardsMenuScreenTombstoneState>(xmlString);
									tombstoneDictionary.Add(_entryNameLeaderboardsMenuScreen, ret);
								}
								else if (entryName == _entryNameGameplayScreen)
								{
									GameplayScreenTombStoneState ret = FromXML<GameplayScreenTombStoneState>(xmlString);
									tombstoneDictionary.Add(_entryNameGameplayScreen, ret);
								}
								else	//	generic 
								{
									TombStoneState ret = FromXML<TombStoneState>(xmlString);
									tombstoneDictionary.Add(entryName, ret);
								}

								Logging.WriteLine("LOG: StreamPersisterTombstone loaded XML {0}", file);
							}
						}
					}
				}


				//	Finally get the ScreenManagerTombStoneState...
				string filenameSM = GetFilename(filenameGroup, _entryNameScreenManager);
				// Read whether or not a stack file was found, so the screen manager state can load
				// on its own.
				if (userStore.FileExists(filenameSM))
				{
					// ... use isolated storage to open the Stream synchronously
					using (IsolatedStorageFileStream readerStream = userStore.OpenFile(filenameSM, FileMode.Open))
					{
						using (StreamReader reader = new StreamReader(readerStream))
						{
							string xmlString = reader.ReadToEnd();

							ScreenManagerTombStoneState stateSM = FromXML<ScreenManagerTombStoneState>(xmlString);
							tombstoneDictionary.Add(_entryNameScreenManager, stateSM);

							Logging.WriteLine("LOG: StreamPersisterTombstone loaded XML {0}", filenameSM);
						}
					}
				}
			}
		}

		private static string GetFilename(string rootFilename, string subFilename)
		{
			// Only the file name part of rootFilename is kept; any directory in it is dropped. For
			// "Tombstone.xml" and "GameplayScreen" the result is "Tombstone.GameplayScreen.xml";
			// with no extension it would be "Tombstone.GameplayScreen".
			string filenameWithoutExtension = Path.GetFileNameWithoutExtension(rootFilename);
			string extension = Path.GetExtension(rootFilename);
			return filenameWithoutExtension + "." + subFilename + extension;
		}
		private static string GetEntryname(string filenameWithNamespace)
		{
			// Returns the second dot-separated segment, so "A.B.C" yields "B", and a name with no
			// dot throws IndexOutOfRangeException.
			string[] parts = filenameWithNamespace.Split('.');
			return parts[1];
		}

		/// <summary>
		/// Utility method to serialise all the different types of TombStoneState 
		/// objects into Streams which can then later be written to file.
		/// Stream Position must be reset every time a Stream is an input parameter
		/// </summary>
		/// <param name="filenameGroup"></param>
		/// <param name="tombstoneDictionary"></param>
		internal static void Save(string filenameGroup, IDictionary<string, object> tombstoneDictionary)
		{
			using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
			{
				// These start empty but are replaced below; the short-name list drives which
				// per-screen files are written.
				List<string> screenEntryListWithNamespace = new List<string>();
				List<string> screenEntryListCharacterSetSafe = new List<string>();
				List<string> screenEntryListCharacterSetSafeWithNamespace = new List<string>();

				string filename = GetFilename(filenameGroup, _entryNameTombStoneScreenStack);
				using (IsolatedStorageFileStream writerStream = userStore.CreateFile(filename))
				{
					//	N.B.
					//	Character set unsafe readerString = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<TombStoneScreenStack>\r\n  <TombStoneScreenStack xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">Magicloop2.Screens.MainMenuScreen</TombStoneScreenStack>\r\n  <TombStoneScreenStack>Magicloop2.Screens.BackgroundScreen</TombStoneScreenStack>\r\n</TombStoneScreenStack>";
					//	Character set safe    = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ArrayOfString>\r\n  <string xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">MainMenuScreen</string>\r\n  <string>BackgroundScreen</string>\r\n</ArrayOfString><!-- 1 -->";

					// and writing to the stream automatically writes to isolated storage
					using (StreamWriter writer = new StreamWriter(writerStream))
					{
						// The indexer throws if the stack key is absent, and the cast throws if it
						// holds anything other than a List<string>.
						screenEntryListWithNamespace = (List<string>)tombstoneDictionary[_entryNameTombStoneScreenStack];
						// Two cleansed forms of the same names: short names key the per-screen
						// states and files, while the namespace-kept form is what gets written, so
						// Load's GetEntryname can reapply the same second-segment rule. For
						// "Game.PauseMenuScreen, GameAsm" these give "PauseMenuScreen" and
						// "Game.PauseMenuScreen".
						screenEntryListCharacterSetSafe = CleanseXMLStringList(screenEntryListWithNamespace);
						screenEntryListCharacterSetSafeWithNamespace = CleanseXMLStringListKeepNamespace(screenEntryListWithNamespace);

						//	THIS SORTS OUT ALL THE XMLNS
						string xmlString = ToXML<List<string>>(screenEntryListCharacterSetSafeWithNamespace);			//	it doesnt matter if you cleanse twice

						writer.Write(xmlString);

						Logging.WriteLine("LOG: StreamPersisterTombstone saved tombStoneScreenStack to file {0}", filename);
					}
				}

				//	NB This doesnt have the screens namespace as the TombstoneScreenStack does not include it after CleanseXMLString()
				foreach (string entryName in screenEntryListCharacterSetSafe)
				{
					string entryFilename = GetFilename(filenameGroup, entryName);
					// CreateFile replaces any file of the same name left from an earlier save.
					using (IsolatedStorageFileStream writerStream = userStore.CreateFile(entryFilename))
					{
						using (StreamWriter writer = new StreamWriter(writerStream))
						{
							string writerString = "";

							// Each short screen name must be a key in the dictionary holding a
							// TombStoneState, or this line throws.
							TombStoneState state = (TombStoneState)tombstoneDictionary[entryName];

							// Each concrete type is serialized with a serializer for its own type
							// so the element names match what Load's typed FromXML call expects.
							if (state is LevelsMenuScreenTombStoneState)
							{
								LevelsMenuScreenTombStoneState stateTombStoneLMS = state as LevelsMenuScreenTombStoneState;
								writerString = ToXML<LevelsMenuScreenTombStoneState>(stateTombStoneLMS);
							}
							else if (state is LoadingScreenTombStoneState)
							{
								LoadingScreenTombStoneState stateTombStoneGPS = state as LoadingScreenTombStoneState;
								writerString = ToXML<LoadingScreenTombStoneState>(stateTombStoneGPS);
							}
							else if (state is PauseMenuScreenTombStoneState)
							{
								PauseMenuScreenTombStoneState stateTombStonePMS = state as PauseMenuScreenTombStoneState;
								writerString = ToXML<PauseMenuScreenTombStoneState>(stateTombStonePMS);
							}
							else if (state is LeaderboardsMenuScreenTombstoneState)
							{
								LeaderboardsMenuScreenTombstoneState stateTombStoneLBMS = state as LeaderboardsMenuScreenTombstoneState;
								writerString = ToXML<LeaderboardsMenuScreenTombstoneState>(stateTombStoneLBMS);
							}
							else if (state is GameplayScreenTombStoneState)
							{
								GameplayScreenTombStoneState stateTombStoneGMS = state as GameplayScreenTombStoneState;

								writerString = ToXML<GameplayScreenTombStoneState>(stateTombStoneGMS);
							}
							else	//	generic 
							{
								writerString = ToXML<TombStoneState>(state);
							}

							writer.Write(writerString);

							Logging.WriteLine("LOG: StreamPersisterTombstone saved tombStoneScreenStack to file {0}", entryFilename);
						}
					}
				}


				//	Finally save the ScreenManagerTombstoneState to file...
				string filenameSM = GetFilename(filenameGroup, _entryNameScreenManager);
				using (IsolatedStorageFileStream writerStreamSM = userStore.CreateFile(filenameSM))
				{
					using (StreamWriter writerSM = new StreamWriter(writerStreamSM))
					{
						// Unlike Load, which skips a missing screen manager file, Save requires
						// this entry and throws if it is absent or of another type.
						ScreenManagerTombStoneState stateSM = (ScreenManagerTombStoneState)tombstoneDictionary[_entryNameScreenManager];
						string writerStringSM = ToXML<ScreenManagerTombStoneState>(stateSM);

						writerSM.Write(writerStringSM);

						Logging.WriteLine("LOG: StreamPersisterTombstone saved tombStoneScreenStack to file {0}", filenameSM);
					}
				}
			}
		}

		/// <summary>
		/// Splits out the XML 'namespace' if any - NOT STRICTLY a .NET namespace
		/// eg of format
		/// "<string xmlns\\:i=\"http://www.w3.org/2001/XMLSchema-instance\">MainMenuScreen</string>"
		/// Converted to
		/// "MainMenuScreen"
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private static List<string> CleanseXMLStringList(List<string> list)
		{
			List<string> cleanlist = new List<string>();
			foreach (string listitem in list)
			{
				// Splitting on both '.' and ',' and taking the second piece turns
				// "Game.PauseMenuScreen, GameAsm" into "PauseMenuScreen"; an item with no
				// separator throws IndexOutOfRangeException.
				string[] parts = listitem.Split('.', ',');

				cleanlist.Add(parts[1]);
			}

			return cleanlist;
		}

		private static List<string> CleanseXMLStringListKeepNamespace(List<string> list)
		{
			List<string> cleanlist = new List<string>();
			foreach (string listitem in list)
			{
				// Keeps everything before the first comma, dropping an assembly suffix:
				// "Game.PauseMenuScreen, GameAsm" becomes "Game.PauseMenuScreen", and an item
				// without a comma is kept whole.
				string[] parts = listitem.Split(',');

				cleanlist.Add(parts[0]);
			}

			return cleanlist;
		}


		public static T FromXML<T>(string xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				// A new serializer is built per call; deserializing from a string reader means the
				// XML's declared encoding plays no part in decoding.
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				return (T)serializer.Deserialize(stringReader);
			}
		}

		public static string ToXML<T>(T obj)
		{
			// Serializing into a StringWriter makes the XML declaration read utf-16, whatever
			// encoding the caller's StreamWriter later uses for the bytes.
			using (StringWriter stringWriter = new StringWriter(new StringBuilder()))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(stringWriter, obj);
				return stringWriter.ToString();
			}
		}


		private static IsolatedStorageFile GetUserStoreAsAppropriateForCurrentPlatform()
		{
			// Returns a new store object on each call; every caller disposes it with a using
			// block.
			return IsolatedStorageFile.GetUserStoreForApplication();
		}

	}
}
