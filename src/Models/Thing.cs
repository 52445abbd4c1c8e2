/*
 * Record for a placed object: a prefab resource path plus a position stored as whole hundredths of
 * a unit.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Models
{
    public class Thing
    {
        public Thing(GameObject o)
        {
            resource_path = o.GetComponent<ResourcePathHolder>().resource_path;

            // The int cast truncates toward zero: x = 1.237 becomes 123 and reloads as 1.23, and
            // -0.009 becomes 0.
            x = (int)(o.transform.localPosition.x * 100.0f);
            y = (int)(o.transform.localPosition.y * 100.0f);
            z = (int)(o.transform.localPosition.z * 100.0f);
        }

        public Thing() { }

        [XmlAttribute]
        public int x;

        [XmlAttribute]
        public int y;

        [XmlAttribute]
        public int z;

        [XmlAttribute]
        public string resource_path;
    }
}
