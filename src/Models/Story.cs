/*
 * Story index listing each chapter's number, name and XML path, loaded once from xml/story/story
 * and shared through Instance.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Models 
{
    public class Story
    {
        /// <summary>
        /// Index entry only; Models.Chapter.Load reads its path to fetch the full chapter.
        /// </summary>
        public class Chapter
        {
            [XmlAttribute]
            public int major;

            [XmlAttribute]
            public string name;

            [XmlAttribute]
            public string path;
        }

        static private Story instance;
        static public Story Instance
        {
            get 
            {
                // The first access reads the file, and later accesses return the cached object.
                if (instance == null)
                    instance = Serializer.LoadXml<Story>("xml/story/story");

                return instance;
            }
        }

        [XmlArray("Chapters")]
        [XmlArrayItem("Chapter")]
        public List<Chapter> chapters = new List<Chapter>();
    }
}
