// Stand-in for WMI (System.Management), which Mono does not implement: only the members that
// MachineIdentifier calls. It reads the instances from Wmi.xml beside the library, one element per
// instance named by its class, its attributes the properties; a missing property reads as null.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace System.Management
{
    class ManagementClass
    {
        private string className;

        public ManagementClass(string Path)
        {
            className = Path;
        }

        public ManagementObjectCollection GetInstances()
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(Path.Combine(Path.GetDirectoryName(typeof(ManagementClass).Assembly.Location), "Wmi.xml"));
            ManagementObjectCollection Instances = new ManagementObjectCollection();
            foreach (XmlElement Element in Doc.DocumentElement.GetElementsByTagName(className))
            {
                Instances.Add(new ManagementObject(Element));
            }
            return Instances;
        }
    }

    class ManagementObjectCollection : List<ManagementObject>
    {
    }

    class ManagementObject
    {
        private XmlElement element;

        public ManagementObject(XmlElement Element)
        {
            element = Element;
        }

        public object this[string Name]
        {
            get
            {
                return element.HasAttribute(Name) ? element.GetAttribute(Name) : null;
            }
        }
    }
}
