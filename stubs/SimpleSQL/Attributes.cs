// SimpleSQL stand-in: the column attributes. PrimaryKey, AutoIncrement, Indexed, NotNull and MaxLength are sqlite-net's own (it knows only its own types, not subclasses), named here for the whole assembly as `using SimpleSQL;` code writes them; Default is SimpleSQL's own.
global using PrimaryKeyAttribute = SQLite.PrimaryKeyAttribute;
global using AutoIncrementAttribute = SQLite.AutoIncrementAttribute;
global using IndexedAttribute = SQLite.IndexedAttribute;
global using NotNullAttribute = SQLite.NotNullAttribute;
global using MaxLengthAttribute = SQLite.MaxLengthAttribute;
using System;

namespace SimpleSQL
{
	// A column's default value in SimpleSQL's schema. sqlite-net makes no use of it: the shipped database script gives every row all its values.
	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultAttribute : Attribute
	{
		public DefaultAttribute(object value)
		{
		}
	}
}
