using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace GP
{
    /// <summary>
    /// What a screen saves to survive a tombstone. Screens with nothing of their own to keep save this base;
    /// the states saved through it are listed for the XmlSerializer.
    /// </summary>
    [DataContract()]
    [XmlInclude(typeof(MessageBoxUpsellScreenTombStoneState))]
    public class TombStoneState
    {
    }


    /// <summary>
    /// Only fields marked DataMember are written by a DataContract serializer.
    /// </summary>
    [DataContract()]
    public class ScreenManagerTombStoneState : TombStoneState
    {
        [DataMember()] public int ControllingPlayer;
    }


    [DataContract()]
    public class LoadingScreenTombStoneState : TombStoneState
    {
        [DataMember()] public BackButtonBehaviour BackButtonBehaviour;
    }


    [DataContract()]
    public class PauseMenuScreenTombStoneState : TombStoneState
    {
        [DataMember()] public String MenuScreenTitle;
        [DataMember()] public PauseMenuScreenType PauseMenuScreenType;
    }


    [DataContract()]
    public class LevelsMenuScreenTombStoneState : TombStoneState
    {
        [DataMember()] public int CurrentPage;
    }


    [DataContract()]
    public class LeaderboardsMenuScreenTombstoneState : TombStoneState
    {
        [DataMember()] public int Type;
        [DataMember()] public bool LiveError;
    }


    /// <summary>
    /// Listed by XmlInclude on TombStoneState, so the XmlSerializer accepts it where a
    /// TombStoneState is expected.
    /// </summary>
    [DataContract()]
    public class MessageBoxUpsellScreenTombStoneState : TombStoneState
    {
        [DataMember()] public String Message;
        [DataMember()] public MessageBoxButtons MessageBoxButtons;
    }
}
