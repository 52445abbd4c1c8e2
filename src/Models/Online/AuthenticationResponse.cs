/*
 * XML reply to an authentication request, carrying a status and a session ID as attributes.
 */
using System.Xml.Serialization;

namespace Models.Online
{
    public class AuthenticationResponse
    {
        public enum eStatus
        {
            /// <summary>
            /// XmlSerializer writes and reads the status by member name, so renaming a member
            /// changes the XML it accepts.
            /// </summary>
            OK,
            AUTHENTICATION_FAILED,
        }

        [XmlAttribute]
        public eStatus status;

        [XmlAttribute]
        public string session_id;
    }
}
