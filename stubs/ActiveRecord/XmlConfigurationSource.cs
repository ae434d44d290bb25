// Stand-in for Castle ActiveRecord's XmlConfigurationSource (not served here). It reads the
// NHibernate properties from a file such as:
//   <activerecord><config><add key="dialect" value="..." /> ...</config></activerecord>
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Castle.ActiveRecord.Framework.Config
{
    public class XmlConfigurationSource : IConfigurationSource
    {
        public IDictionary<string, string> Properties { get; private set; }

        public XmlConfigurationSource(string path)
        {
            Properties = XDocument.Load(path).Descendants("config").Elements("add")
                .ToDictionary(add => (string)add.Attribute("key"), add => (string)add.Attribute("value"));
        }
    }
}
