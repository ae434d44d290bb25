// Stand-in for Spring.NET's XmlApplicationContext (Spring.Core is not served here). It reads an
// objects XML file: object elements with id and type ("Namespace.Type, Assembly") and property
// elements with name and either value (converted to the property's type) or ref (another object).
// Each object is created once, when first asked for, and handed out on every GetObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Spring.Context.Support
{
    public class XmlApplicationContext : IApplicationContext
    {
        private readonly Dictionary<string, XElement> _definitions;
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public XmlApplicationContext(string path)
        {
            XDocument document;
            using (Stream stream = File.OpenRead(path))
            {
                document = XDocument.Load(stream);
            }
            _definitions = document.Root.Elements().Where(e => e.Name.LocalName == "object")
                .ToDictionary(e => (string)e.Attribute("id"));
        }

        public object GetObject(string name)
        {
            object instance;
            if (_objects.TryGetValue(name, out instance))
                return instance;

            XElement definition;
            if (!_definitions.TryGetValue(name, out definition))
                throw new ArgumentException("No object named '" + name + "' is defined.");

            string type_name = (string)definition.Attribute("type");
            Type type = Type.GetType(type_name);
            if (type == null)
                throw new TypeLoadException("Type '" + type_name + "' of object '" + name + "' cannot be found.");

            instance = Activator.CreateInstance(type);
            _objects[name] = instance;
            foreach (XElement property in definition.Elements().Where(e => e.Name.LocalName == "property"))
            {
                PropertyInfo info = type.GetProperty((string)property.Attribute("name"));
                string reference = (string)property.Attribute("ref");
                info.SetValue(instance, reference != null
                    ? GetObject(reference)
                    : Convert.ChangeType((string)property.Attribute("value"), info.PropertyType, CultureInfo.InvariantCulture));
            }
            return instance;
        }
    }
}
