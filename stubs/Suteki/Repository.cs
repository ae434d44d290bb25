// Stand-in for Suteki.Common's Repository<T> (not served here). Each repository works through a
// DataContext of its own, of the one DataContext class in T's assembly, so SubmitChanges saves what
// was read or inserted through it.
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;

namespace Suteki.Common.Repositories
{
    public class Repository<T> where T : class
    {
        private readonly DataContext _context;

        public Repository()
        {
            Type context_type = typeof(T).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(DataContext)));
            _context = (DataContext)Activator.CreateInstance(context_type);
        }

        public IQueryable<T> GetAll()
        {
            return _context.GetTable<T>();
        }

        /// <summary>The row whose primary key is id, or null.</summary>
        public T GetById(int id)
        {
            MetaDataMember key = _context.Mapping.GetMetaType(typeof(T)).IdentityMembers.Single();
            ParameterExpression row = Expression.Parameter(typeof(T), "row");
            Expression<Func<T, bool>> has_id = Expression.Lambda<Func<T, bool>>(
                Expression.Equal(Expression.Property(row, key.Name), Expression.Constant(id)), row);
            return GetAll().SingleOrDefault(has_id);
        }

        public void InsertOnSubmit(T item)
        {
            _context.GetTable<T>().InsertOnSubmit(item);
        }

        public void SubmitChanges()
        {
            _context.SubmitChanges();
        }
    }
}
