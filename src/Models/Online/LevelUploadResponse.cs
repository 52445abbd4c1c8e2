/*
 * XML reply to a level upload: a status and a message, both as attributes.
 */
using System.Xml.Serialization;

namespace Models.Online
{
    public class LevelUploadResponse
    {
        public enum eStatus 
        {
            OK_LEVEL_UPLOADED,
            OK_LEVEL_UPDATED,
            NOT_AUTHENTICATED,
            UNSPECIFIED_ERROR,
        }

        [XmlAttribute]
        public eStatus status;

        [XmlAttribute]
        public string message;
    }
}
