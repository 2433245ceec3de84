using System.Xml.Serialization;

namespace GP.Storage
{
    /// <summary>
    /// Structure designed for serialising the level select screen's state to file...
    /// => the last levels page viewed
    /// </summary>
    public struct LevelSelectionData : ISaveableData
    {
        /// <summary>
        /// Stored under the element name pn, so renaming it stops older files reading back.
        /// </summary>
        [XmlElement("pn")]
        public int PanelNumber { get; set; }
    }
}
