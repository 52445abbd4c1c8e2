/*
 * XML layout of a playable level: its city, slices, decorations and items, saved to and loaded
 * from xml/levels/<name>. One constructor captures an edited LevelBehaviour; the parameterless one
 * lets XmlSerializer build the object.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Models 
{
    public class Level
    {
        public enum eCity
        {
            /// <summary>
            /// NONE sits below the cities at -1; counting from NEW_YORK = 0 makes COUNT equal 5.
            /// </summary>
            NONE = -1, NEW_YORK, LONDON, PARIS, MOSCOW, BEACH, COUNT
        }

        /// <summary>
        /// Not written to XML; load fills it from the file name instead.
        /// </summary>
        [XmlIgnore]
        public string name;

        [XmlAttribute]
        public string theme;

        [XmlAttribute]
        public eCity city;

        [XmlArray("Slices")]
        [XmlArrayItem("Slice")]
        public List<Slice> slices = new List<Slice>();

        [XmlArray("Decorations")]
        [XmlArrayItem("Decoration")]
        public List<Thing> decorations = new List<Thing>();

        [XmlArray("Items")]
        [XmlArrayItem("Item")]
        public List<Thing> items = new List<Thing>();

        public Level() { }

        public Level(LevelBehaviour o)
        {
            name = o.level_name;
            city = o.city;


            // Slices, items and decorations are each converted from their behaviours, which keep
            // their resource paths and positions.
            foreach(var s in o.slices)
                slices.Add(new Slice(s));

            foreach (var i in o.items)
                items.Add(new Thing(i.gameObject));

            foreach (var d in o.decorations)
                decorations.Add(new Thing(d.gameObject));
        }

        public static Level load(string name)
        {
            var level = Serializer.LoadXml<Level>("xml/levels/" + name);
            level.name = name;
            return level;
        }

        public void save(string name)
        {
            Serializer.SaveXml(this, "xml/levels/" + name);
        }
    }
}
