// Stand-in for Castle ActiveRecord's configuration source (not served here): the NHibernate
// properties that ActiveRecordStarter builds its session factory with.
using System.Collections.Generic;

namespace Castle.ActiveRecord.Framework
{
    public interface IConfigurationSource
    {
        IDictionary<string, string> Properties { get; }
    }
}
