// Stand-in for Castle ActiveRecord's mapping attributes (not served here). A class marked
// [ActiveRecord] maps to the table of its own name, its [PrimaryKey] property to a generated key and
// each [Property] property to the column of the property's name.
using System;

namespace Castle.ActiveRecord
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActiveRecordAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttribute : Attribute
    {
    }
}
