// Stand-in for Castle ActiveRecord's starter (not served here). Initialize maps the given
// [ActiveRecord] classes for NHibernate and builds the session factory that ActiveRecordBase uses;
// a later call replaces it.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Castle.ActiveRecord.Framework;
using NHibernate;

namespace Castle.ActiveRecord
{
    public static class ActiveRecordStarter
    {
        internal static ISessionFactory SessionFactory { get; private set; }

        public static void Initialize(IConfigurationSource source, params Type[] types)
        {
            NHibernate.Cfg.Configuration configuration = new NHibernate.Cfg.Configuration().SetProperties(source.Properties);
            foreach (Type type in types)
            {
                configuration.AddXmlString(Mapping(type).ToString());
            }
            SessionFactory = configuration.BuildSessionFactory();
        }

        private static XElement Mapping(Type type)
        {
            XNamespace hbm = "urn:nhibernate-mapping-2.2";
            PropertyInfo[] properties = type.GetProperties();
            PropertyInfo key = properties.Single(p => p.IsDefined(typeof(PrimaryKeyAttribute), false));
            // Attribute arguments such as a table or column name are ignored in this stub, unlike
            // Castle ActiveRecord, which maps them; here tables and columns always take the class
            // and property names.
            return new XElement(hbm + "hibernate-mapping",
                new XElement(hbm + "class",
                    new XAttribute("name", type.AssemblyQualifiedName),
                    new XAttribute("table", type.Name),
                    new XAttribute("lazy", "false"),
                    new XElement(hbm + "id", new XAttribute("name", key.Name),
                        new XElement(hbm + "generator", new XAttribute("class", "native"))),
                    properties.Where(p => p.IsDefined(typeof(PropertyAttribute), false))
                        .Select(p => new XElement(hbm + "property", new XAttribute("name", p.Name)))));
        }
    }
}
