using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Suteki.Common.Repositories;

namespace BulletOnRails4NET.Controllers
{
    /// <summary>
    /// Creates and edits rows of T from posted form values, through a Repository of T. The primary
    /// key is never taken from the form.
    /// </summary>
    public class ScaffoldController<T> : Controller where T : class, new()
    {
        private static readonly PropertyInfo Key = typeof(T).GetProperties()
            .Single(p => p.GetCustomAttributes(typeof(ColumnAttribute), false).Cast<ColumnAttribute>().Any(c => c.IsPrimaryKey));

        /// <summary>Sets the item's properties from the form's fields named prefix.Property (or Property).</summary>
        private void UpdateFromForm(T item, string prefix, FormCollection formValues)
        {
            UpdateModel(item, prefix, null, new[] { Key.Name }, formValues.ToValueProvider());
        }

        /// <summary>Inserts a row from the form's fields; answers its new ID as JSON.</summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public virtual ActionResult Create(FormCollection formValues)
        {
            Repository<T> repository = new Repository<T>();
            T item = new T();
            UpdateFromForm(item, "", formValues);
            repository.InsertOnSubmit(item);
            repository.SubmitChanges();
            return Json(new { ID = Key.GetValue(item, null) });
        }

        /// <summary>Changes the row of that id by the form's fields; answers its ID as JSON.</summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public virtual JsonResult Edit(int id, FormCollection formValues)
        {
            Repository<T> repository = new Repository<T>();
            UpdateFromForm(repository.GetById(id), "", formValues);
            repository.SubmitChanges();
            return Json(new { ID = id });
        }

        /// <summary>
        /// Changes several rows at once: a field named "12.Title" sets Title of the row of ID 12.
        /// Answers the IDs changed as JSON.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public virtual ActionResult EditMultiple(FormCollection formValues)
        {
            Repository<T> repository = new Repository<T>();
            List<int> ids = formValues.AllKeys.Where(key => key.Contains("."))
                .Select(key => int.Parse(key.Substring(0, key.IndexOf('.')))).Distinct().ToList();
            foreach (int id in ids)
            {
                UpdateFromForm(repository.GetById(id), id.ToString(), formValues);
            }
            repository.SubmitChanges();
            return Json(new { IDs = ids });
        }
    }
}
