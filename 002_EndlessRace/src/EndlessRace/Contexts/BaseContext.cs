/*
 * Base for the data-binding contexts in this namespace, with one helper that turns a list of plain
 * objects into bound rows. FillTable builds one new TItem per source object, copies each public
 * instance property whose name matches, and appends the row to the given collection in source
 * order.
 */
using EZData;
using System.Collections.Generic;
using System.Reflection;

namespace EndlessRace.Contexts
{
    public abstract class BaseContext : Context
    {
        protected BaseContext()
        {
        }

        /// <summary>
        /// Rows are appended, not replaced, so callers clear the table first if they want a fresh
        /// list. An empty objects list adds nothing.
        /// </summary>
        public void FillTable<TItem, TObj>(Collection<TItem> table, List<TObj> objects) where TItem: Context, new()
        {
            foreach(var obj in objects)
            {
                var item = new TItem();

                var itemType = item.GetType();
                IList<PropertyInfo> itemProperties = new List<PropertyInfo>(itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase));

                var objType = obj.GetType();
                IList<PropertyInfo> objProperties = new List<PropertyInfo>(objType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase));
                
                foreach(var objProperty in objProperties)
                {
                    foreach(var itemProperty in itemProperties)
                    {
                        // Names are compared with ==, so case must match exactly. A matched item
                        // property must be writable and accept the source value's type, or
                        // SetValue throws.
                        if(itemProperty.Name == objProperty.Name)
                        {
                            object value = objProperty.GetValue(obj, null);
                            // Null source values are skipped, so the new row keeps its own default
                            // for that property.
                            if (value != null)
                                itemProperty.SetValue(item, value, null);
                        }
                    }
                }

                table.Add(item);
            }
        }
    }

}
