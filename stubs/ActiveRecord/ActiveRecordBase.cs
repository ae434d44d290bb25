// Stand-in for Castle ActiveRecord's base class (not served here), with the one finder the
// project uses.
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Castle.ActiveRecord
{
    public abstract class ActiveRecordBase<T> where T : class
    {
        /// <summary>Every record whose property equals the value.</summary>
        protected static IList<T> FindAllByProperty(string property, object value)
        {
            using (ISession session = ActiveRecordStarter.SessionFactory.OpenSession())
            {
                return session.CreateCriteria<T>().Add(Restrictions.Eq(property, value)).List<T>();
            }
        }
    }
}
