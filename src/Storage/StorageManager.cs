using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace GP.Storage
{
	/// <summary>
	/// Reads from and Writes file to isolated storage
	/// Serialises the following structs...
	/// - LevelRepositoryData
	/// - TutorialData
	/// - AchievementData
	/// NB all structs must be serialisable and no structs with more than 14 variables can enter here
	/// </summary>
	public sealed class StorageManager : IDisposable
	{
		private ScreenManager _screenManager;

		private const string _constFileExtension = ".xml";

#region constructors

		public StorageManager(ScreenManager screenManager)
		{
			_screenManager = screenManager;
		}

#endregion

#region game services lifecycle methods

		public void Initialize()
		{
		}

		public void LoadContent()
		{
		}

		public void LoadContentDeferred()
		{
		}

		public void Update(float elapsedTime)
		{
		}

		public void Draw(float elapsedTime)
		{
		}

#endregion

		/// <summary>
		/// Serialise a structure as XML to file...
		/// </summary>
		/// <param name="dataStructureToSave"></param>
		public void Save(ISaveableData dataStructureToSave)
		{
			//	create a suitable name based on the struct type
			string filename = dataStructureToSave.GetType().ToString() + _constFileExtension;

			//	create a new instance of the data struct
			Type dataStructureType = dataStructureToSave.GetType();
			ISaveableData dataStructureNew = Activator.CreateInstance(dataStructureType) as ISaveableData;

			//	get a data stream as a new instance of an isolated storage file object (saved in User...store)
			using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
			{
				// The file is named after the full type name, e.g. "GP.Storage.TutorialData.xml",
				// so renaming or moving a struct orphans earlier saves. CreateFile replaces any
				// existing file.
				using (IsolatedStorageFileStream fileStream = userStore.CreateFile(filename))
				{
					//	read out the provided data structure and write it to stream as XML
					using (StreamWriter writer = new StreamWriter(fileStream))
					{
						//	serialise the file to the binary buffer as a physical xml file (if required for testing)
						XmlSerializer s = new XmlSerializer(dataStructureType);
						// The serializer writes straight to the file stream and chooses its own
						// encoding; nothing passes through the StreamWriter.
						s.Serialize(writer.BaseStream, dataStructureToSave);	//	in an iostream as named filename

						Logging.WriteLine("LOG: StorageManager saved data to file {0}", filename);	
					}
				}
			}
		}

		/// <summary>
		/// Serialise file into a new data structure...
		/// </summary>
		/// <param name="dataStructureTypeToLoad"></param>
		public ISaveableData Load(Type dataStructureTypeToLoad)
		{
			//	create a suitable name based on the struct type
			string filename = dataStructureTypeToLoad.ToString() + _constFileExtension;

			//	create a new instance of the data struct
			ISaveableData dataStructureNew = Activator.CreateInstance(dataStructureTypeToLoad) as ISaveableData;

			//	get a data stream as a new instance of an isolated storage file object (saved in User...store)
			using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
			{
				// A missing file throws FileNotFoundException instead of returning null, so check
				// FileExists first. Unreadable content makes Deserialize throw
				// InvalidOperationException, which is not caught here.
				if (userStore.FileExists(filename))
				{
					//	read the contents of the file and convert it to a data structure
					using (IsolatedStorageFileStream fileStream = userStore.OpenFile(filename, FileMode.Open))
					{
						//	serialise the file to the binary buffer as a physical xml file (if required for testing)
						using (StreamReader reader = new StreamReader(fileStream))
						{
							XmlSerializer s = new XmlSerializer(dataStructureTypeToLoad);
							// The type must implement ISaveableData or this cast throws; a struct
							// comes back boxed.
							dataStructureNew = (ISaveableData)s.Deserialize(reader.BaseStream);

							Logging.WriteLine("LOG: StorageManager loaded data from file {0}", filename);
							Logging.WriteLineGrouped("LOG: StorageManager loaded data from file {0}", Logging.FlurryGroup, filename);
						}
					}
				}
				else
				{
					Logging.WriteLine("LOG: WARNING: StorageManager.Load couldnt find file");
					dataStructureNew = null;
					throw new FileNotFoundException("StorageManager.Load - File to load does not exist");
				}
			}

			return dataStructureNew;
		}

		public bool FileExists(Type dataStructureTypeToLoad )
		{
			bool ret = false;
			//	create a suitable name based on the struct type
			string filename = dataStructureTypeToLoad.ToString() + _constFileExtension;

			// Any failure, such as an unavailable store, is reported as false, so false does not
			// prove the file is absent.
			try
			{
				using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
				{
					if (userStore.FileExists(filename))
					{
						ret = true;
					}
				}
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING StorageManager errored in file existence check: {0}", e.Message);
				ret = false;
			}

			return ret;
		}

		public bool DeleteFile(Type dataStructureTypeToLoad)
		{
			bool ret = false;
			//	create a suitable name based on the struct type
			string filename = dataStructureTypeToLoad.ToString() + _constFileExtension;

			// Returns true only after a deletion; a missing file and a failure both give false.
			try
			{
				using (IsolatedStorageFile userStore = GetUserStoreAsAppropriateForCurrentPlatform())
				{
					if (userStore.FileExists(filename))
					{
						userStore.DeleteFile(filename);

						Logging.WriteLine("LOG: StorageManager deleted file: {0}", filename);

						ret = true;
					}
				}
			}
			catch (Exception e)
			{
				Logging.WriteLine("LOG: WARNING StorageManager errored in file deletion: {0}", e.Message);
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Utility function to get the application's isolated storage user store.
		/// </summary>
		/// <returns></returns>
		private IsolatedStorageFile GetUserStoreAsAppropriateForCurrentPlatform()
		{
			return IsolatedStorageFile.GetUserStoreForApplication();
		}

		public void Dispose()
		{
		}

	}
}
