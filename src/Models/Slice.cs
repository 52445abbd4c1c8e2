/*
 * XML record of one track slice: its prefab path, theme, mirroring and an optional obstacle prefab
 * path.
 */
using System.Xml.Serialization;

namespace Models
{
    public class Slice
    {
        [XmlAttribute]
        public string theme;

        [XmlAttribute]
        public bool mirrored;

        [XmlAttribute]
        public string mesh;

        [XmlAttribute]
        public string obstacle_path;

        /// <summary>
        /// Captures a placed slice; obstacle_path stays null when there is no obstacle, and the
        /// loader skips null or empty paths.
        /// </summary>
        public Slice(SliceBehaviour o)
        {
            mesh = o.GetComponent<ResourcePathHolder>().resource_path;
            if (o.obstacle != null)
                obstacle_path = o.obstacle.GetComponent<ResourcePathHolder>().resource_path;
            theme = o.theme;
            mirrored = o.mirrored;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public Slice() { }
    }
}
