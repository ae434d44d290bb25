/*
 * Turns a reflected type into a serializable snapshot of plain strings: the type's full name, its
 * assembly's simple name, and one TypePropertyInfo per public property holding that property's
 * name. The snapshot keeps no reference to the Type or PropertyInfo it was built from.
 */
using System.Reflection;

namespace AssemblyLoader
{
    [System.Serializable]
    public class TypePropertyInfo
    {
        private string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private TypeInfo type;
        public TypeInfo PropertyType
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public TypePropertyInfo(PropertyInfo prop_info)
        {
            this.Name = prop_info.Name;
        }
        /// <summary>
        /// Returning the name lets a list bound to these objects show each property by name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
    [System.Serializable]
    public class TypeInfo
    {
        private string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string assembly_name;
        public string AssemblyName
        {
            get { return this.assembly_name; }
            set { this.assembly_name = value; }
        }

        private System.Collections.Generic.List<TypePropertyInfo> properties;
        public System.Collections.Generic.List<TypePropertyInfo> Properties
        {
            get { return this.properties; }
            set { this.properties = value; }
        }

        public TypeInfo(System.Type reflected_type)
        {
            this.Name = reflected_type.FullName;
            this.AssemblyName = reflected_type.Assembly.GetName().Name;

            // With no binding flags, only public properties, instance and static, are returned; a
            // type with none yields an empty list rather than null.
            PropertyInfo[] props = reflected_type.GetProperties();
            this.Properties = new System.Collections.Generic.List<TypePropertyInfo>();
            foreach (PropertyInfo prop in props)
            {
                this.Properties.Add(new TypePropertyInfo(prop));
            }
        }
    }
}
