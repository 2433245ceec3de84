using System.IO.IsolatedStorage;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GP.Storage
{
	//	use property accessors because public variables do not appear with XmlElementAttribute
	//	see here http://stackoverflow.com/questions/5463027/attributes-are-not-being-saved-to-the-generic-xml-element

	//	all structs here must be serialisable
	//	no structs with more than 14 members can enter here

	/// <summary>
	/// The interface and data structure for all saveable data...
	/// </summary>
	public interface ISaveableData
	{
	}

	/// <summary>
	/// Structure designed for serialising the LevelRepository to file...
	/// </summary>
	public struct LevelRepositoryData : ISaveableData
	{
		/// <summary>
		/// These short element names are what saved files contain. After a rename, existing values
		/// no longer load into the field.
		/// </summary>
		[XmlElement("los")]
		public LevelOpenStatus[] LevelOpenStatus;
		[XmlElement("s")]
		public int[] Score;
		[XmlElement("lws")]
		public bool[] LevelWipeoutStatus;

		public int Count;

		/// <summary>
		/// Allocates each array with count slots; a negative count throws OverflowException. A
		/// default instance, as Activator.CreateInstance makes, has null arrays and Count 0.
		/// </summary>
		public LevelRepositoryData(int count)
		{
			this.LevelOpenStatus = new LevelOpenStatus[count];
			this.Score = new int[count];
			this.LevelWipeoutStatus = new bool[count];
			this.Count = count;
		}
	}

	/// <summary>
	/// Structure designed for serialising the TutorialComponent to file...
	/// </summary>
	public struct TutorialData : ISaveableData
	{
		[XmlElement("tn")]
		public string[] TutorialNames;
		public int Count;

		/// <summary>
		/// Copies the names, so later changes to the list do not reach the saved data. A null list
		/// throws NullReferenceException.
		/// </summary>
		public TutorialData(List<string> tutorialNameList)
		{
			this.TutorialNames = new string[tutorialNameList.Count];
			this.Count = tutorialNameList.Count;
			for (int i = 0; i < this.Count; i++)
				this.TutorialNames[i] = tutorialNameList[i];
		}
	}

	/// <summary>
	/// Structure designed for serialising the AchievementComponent to file...
	/// </summary>
	public struct AchievementData : ISaveableData
	{
		[XmlElement("a")]
		public string[] AchievementKeyNames;
		[XmlElement("c")]
		public int Count;

		public AchievementData(List<string> achievementKeyNameList)
		{
			this.AchievementKeyNames = new string[achievementKeyNameList.Count];
			this.Count = achievementKeyNameList.Count;
			for(int i=0;i<this.Count;i++)
				this.AchievementKeyNames[i] = achievementKeyNameList[i];
		}
	}
}
