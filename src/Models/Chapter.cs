/*
 * XML model of one story chapter and its levels, loaded from the file that the story index lists
 * for a chapter number.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Models.Online;

namespace Models
{
    public class Chapter
    {
        /// <summary>
        /// Entry in a chapter's level list; major has no XmlAttribute, and Load overwrites it with
        /// the chapter's number.
        /// </summary>
        public class Level
        {
            public int major;

            [XmlAttribute]
            public int minor;

            [XmlAttribute]
            public string name;

            [XmlAttribute]
            public string path;
        }

        [XmlAttribute]
        public int major;

        [XmlAttribute]
        public string name;

        [XmlArray("Levels")]
        [XmlArrayItem("Level")]
        public List<Level> levels = new List<Level>();

        

        public static Chapter Load (int major)
        {
            Platform.Instance.Log("==>" + major);
            // Clamping only picks the index: with three chapters, major 5 reads chapters[2], yet
            // the chapter and its levels keep 5.
            var clamped_major = Mathf.Clamp(major, 0, Story.Instance.chapters.Count-1);

            var chapter = Serializer.LoadXml<Chapter>("xml/story/"+Story.Instance.chapters[clamped_major].path);
            chapter.major = major;

            foreach (var l in chapter.levels)
                l.major = major;

            return chapter;
        }
    }
}
