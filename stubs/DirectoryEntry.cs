// Stand-in for IIS's metabase as reached through System.DirectoryServices ("IIS://localhost/W3SVC"),
// which these machines lack. The metabase is an XML file named by the IIS_METABASE_FILE environment
// variable (default ~/iis/metabase.xml): an element per entry, its tag the schema class, its "name"
// attribute the entry's name and its other attributes the entry's properties (several values one
// per line, as IIS keeps a site's ServerBindings). Where there is no file yet, it starts as an IIS
// install does, with site 1 "Default Web Site" on port 80 and a home folder "wwwroot" beside the
// file.
// IIS also tells System.Web where a site's root is: opening the metabase marks this AppDomain as a
// hosted ASP.NET application whose root is site 1's home folder, so that Mono's
// WebConfigurationManager maps virtual paths there (one home folder per process).
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.DirectoryServices
{
    public class DirectoryEntry
    {
        const string Root = "IIS://localhost/W3SVC";
        readonly XmlDocument metabase;
        readonly XmlElement element;
        readonly DirectoryEntry parent;
        readonly string path;

        public DirectoryEntry(string path)
        {
            metabase = Load();
            element = metabase.DocumentElement;
            foreach (string name in path.Substring(Root.Length).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                element = Child(element, name, null);
            this.path = path;
        }

        DirectoryEntry(DirectoryEntry parent, XmlElement element)
        {
            metabase = parent.metabase;
            this.element = element;
            this.parent = parent;
            path = parent.path + "/" + element.GetAttribute("name");
        }

        static string FileName
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("IIS_METABASE_FILE");
                return string.IsNullOrEmpty(file) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "iis/metabase.xml") : file;
            }
        }

        static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (!File.Exists(FileName))
            {
                string home = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FileName)), "wwwroot");
                Directory.CreateDirectory(home);
                doc.LoadXml("<IIsWebService name=\"W3SVC\"><IIsWebServer name=\"1\" ServerBindings=\":80:\" ServerComment=\"Default Web Site\">" +
                    "<IIsWebVirtualDir name=\"Root\"/></IIsWebServer></IIsWebService>");
                ((XmlElement)doc.DocumentElement.FirstChild.FirstChild).SetAttribute("Path", home);
                doc.Save(FileName);
            }
            doc.Load(FileName);
            XmlElement siteRoot = (XmlElement)doc.SelectSingleNode("/*/IIsWebServer[@name='1']/IIsWebVirtualDir[@name='Root']");
            if (siteRoot != null)
            {
                AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", siteRoot.GetAttribute("Path"));
            }
            return doc;
        }

        static XmlElement Child(XmlElement element, string name, string schemaClassName)
        {
            foreach (XmlElement child in element.ChildNodes)
                if (string.Equals(child.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase) &&
                    (schemaClassName == null || child.LocalName == schemaClassName))
                    return child;
            throw new COMException("The system cannot find the path specified: " + name);
        }

        public string Name { get { return element.GetAttribute("name"); } }
        public string SchemaClassName { get { return element.LocalName; } }
        public string Path { get { return path; } }
        public DirectoryEntry Parent { get { return parent; } }
        public DirectoryEntries Children { get { return new DirectoryEntries(this); } }
        public PropertyCollection Properties { get { return new PropertyCollection(element); } }

        /// <summary>"Get" reads a property; "AppCreate" makes the entry an application, in-process when true.</summary>
        public object Invoke(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "Get":
                    return Properties[(string)args[0]].Value;
                case "AppCreate":
                    element.SetAttribute("AppRoot", "/LM/W3SVC" + path.Substring(Root.Length));
                    element.SetAttribute("AppIsolated", (bool)args[0] ? "0" : "2");
                    return null;
            }
            throw new COMException("Unknown name: " + methodName);
        }

        public void CommitChanges()
        {
            metabase.Save(FileName);
        }

        public void Close()
        {
        }

        public class DirectoryEntries : IEnumerable
        {
            readonly DirectoryEntry owner;

            internal DirectoryEntries(DirectoryEntry owner)
            {
                this.owner = owner;
            }

            public IEnumerator GetEnumerator()
            {
                ArrayList children = new ArrayList();
                foreach (XmlElement child in owner.element.ChildNodes)
                    children.Add(new DirectoryEntry(owner, child));
                return children.GetEnumerator();
            }

            /// <summary>Throws when no child has that name and class.</summary>
            public DirectoryEntry Find(string name, string schemaClassName)
            {
                return new DirectoryEntry(owner, Child(owner.element, name, schemaClassName));
            }

            public DirectoryEntry Add(string name, string schemaClassName)
            {
                XmlElement child = owner.metabase.CreateElement(schemaClassName);
                child.SetAttribute("name", name);
                owner.element.AppendChild(child);
                return new DirectoryEntry(owner, child);
            }

            public void Remove(DirectoryEntry entry)
            {
                owner.element.RemoveChild(entry.element);
                owner.CommitChanges();
            }
        }
    }

    public class PropertyCollection
    {
        readonly XmlElement element;

        internal PropertyCollection(XmlElement element)
        {
            this.element = element;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(element, propertyName); }
        }
    }

    /// <summary>
    /// Value gives a property's one value, or an array of its values when it has several (one per
    /// line), as ADSI does; the indexer gives one of them. Insert sets one value.
    /// </summary>
    public class PropertyValueCollection
    {
        readonly XmlElement element;
        readonly string name;

        internal PropertyValueCollection(XmlElement element, string name)
        {
            this.element = element;
            this.name = name;
        }

        public object Value
        {
            get
            {
                if (!element.HasAttribute(name))
                    return null;
                string[] values = element.GetAttribute(name).Split('\n');
                return values.Length == 1 ? (object)values[0] : values;
            }
        }

        public object this[int index]
        {
            get { return element.GetAttribute(name).Split('\n')[index]; }
        }

        public void Insert(int index, object value)
        {
            element.SetAttribute(name, Convert.ToString(value));
        }
    }
}
