using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using AssemblyLoader;

namespace SpringBeansEditor.Providers
{
    /// <summary>
    /// The types of the loaded assemblies, and the type that each object of the document uses, by
    /// the object's id (the type's full name, without its assembly).
    /// </summary>
    public class TypesProvider
    {
        private static TypesProvider _instance;

        public static TypesProvider GetInstance()
        {
            if (_instance == null)
                _instance = new TypesProvider();
            return _instance;
        }

        public delegate void AssembliesLoadedDelegate();

        /// <summary>Called after each LoadAssemblies.</summary>
        public AssembliesLoadedDelegate OnAssembliesLoaded { get; set; }

        private ObservableCollection<TypeInfo> _types_available = new ObservableCollection<TypeInfo>();
        private readonly Dictionary<string, string> _types_used = new Dictionary<string, string>();

        public void LoadAssemblies(string[] paths)
        {
            _types_available = AssemblyLoader.AssemblyLoader.LoadAssemblies(paths);
            if (OnAssembliesLoaded != null)
                OnAssembliesLoaded();
        }

        public ObservableCollection<TypeInfo> GetTypesAvailable()
        {
            return _types_available;
        }

        /// <summary>Registers the types of the document's objects in place of those registered before.</summary>
        public void AddTypesUsed(XmlDocument beans_xml_conf)
        {
            _types_used.Clear();
            foreach (XmlElement object_element in beans_xml_conf.GetElementsByTagName("object"))
            {
                if (object_element.HasAttribute("id") && object_element.HasAttribute("type"))
                    AddTypeUsed(object_element.GetAttribute("id"), object_element.GetAttribute("type").Split(',')[0].Trim());
            }
        }

        public void AddTypeUsed(string object_id, string type_name)
        {
            _types_used[object_id] = type_name;
        }

        /// <summary>Unregisters the object's type, if it is the one registered.</summary>
        public void RemoveTypeUsed(string object_id, string type_name)
        {
            string registered;
            if (_types_used.TryGetValue(object_id, out registered) && registered == type_name)
                _types_used.Remove(object_id);
        }

        /// <summary>The property names of the object's type among the loaded types; none when unknown.</summary>
        public List<string> GetTypeProperties(string object_id)
        {
            string type_name;
            _types_used.TryGetValue(object_id, out type_name);
            TypeInfo type = _types_available.FirstOrDefault(t => t.Name == type_name);
            return type == null ? new List<string>() : type.Properties.Select(p => p.Name).ToList();
        }
    }
}
