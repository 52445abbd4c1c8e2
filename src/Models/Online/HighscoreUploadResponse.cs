/*
 * XML reply to a highscore upload: a status, a message and a rank, all as attributes.
 */
using System.Xml.Serialization;


namespace Models.Online
{
    public class HighscoreUploadResponse
    {
        public enum eStatus
        {
            OK_NOT_IN_TOP_LIST,
            OK_IN_TOP_LIST,
            INVALID_TOKEN,
            NOT_AUTHENTICATED,
            UNSPECIFIED_ERROR,
        }

        [XmlAttribute]
        public eStatus status;

        [XmlAttribute]
        public string message;

        /// <summary>
        /// Stays 0 when the reply has no rank attribute.
        /// </summary>
        [XmlAttribute]
        public int rank = 0;

    }
}
