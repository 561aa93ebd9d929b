// Stand-in for NData (EZData.Context): base of the view models; resolves dotted paths to properties, collections and commands.
using System;
using System.Reflection;

namespace EZData
{
	/// <summary>
	/// A path is read segment by segment from this context: a segment names a public field or property; on a
	/// Collection it is "SelectedItem" or a row index. The last segment names a Property (the member "NameProperty",
	/// or a member "Name" that is itself a Property), a Collection, or a command (a public void method without
	/// parameters). Example: "PlayerCarUI.CarsTable.SelectedItem.Name".
	/// </summary>
	public class Context
	{
		public Property<T> FindProperty<T>(string path, IBinding binding)
		{
			return FindProperty(path, binding) as Property<T>;
		}

		/// <summary>The Property at path, or null.</summary>
		public Property FindProperty(string path, IBinding binding = null)
		{
			string last;
			object owner = Walk(path, binding, out last);
			if (!(owner is Context)) return null;
			return (Member(owner, last + "Property", typeof(Property)) ?? Member(owner, last, typeof(Property))) as Property;
		}

		/// <summary>The Collection at path, or null.</summary>
		public Collection FindCollection(string path, IBinding binding = null)
		{
			string last;
			object owner = Walk(path, binding, out last);
			return owner is Context ? Member(owner, last, typeof(Collection)) as Collection : null;
		}

		/// <summary>The command at path (a public void method without parameters) bound to its context, or null.</summary>
		public Command FindCommand(string path, IBinding binding = null)
		{
			string last;
			object owner = Walk(path, binding, out last);
			if (!(owner is Context)) return null;
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(last, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && m.ReturnType == typeof(void)) return (Command)Delegate.CreateDelegate(typeof(Command), owner, m);
			}
			return null;
		}

		/// <summary>Follows all segments but the last; returns the context or collection they lead to, or null.</summary>
		object Walk(string path, IBinding binding, out string last)
		{
			string[] segments = (path ?? string.Empty).Split('.');
			last = segments[segments.Length - 1];
			object current = this;
			for (int i = 0; i < segments.Length - 1 && current != null; i++)
			{
				Collection collection = current as Collection;
				int index;
				if (collection == null) current = Member(current, segments[i], typeof(Context)) ?? Member(current, segments[i], typeof(Collection));
				else if (segments[i] == "SelectedItem")
				{
					collection.AddDependent(binding);
					current = collection.SelectedBaseItem;
				}
				else if (int.TryParse(segments[i], out index)) current = collection.GetBaseItem(index);
				else current = null;
				if (!(current is Context) && !(current is Collection)) current = null;
			}
			return current;
		}

		/// <summary>The value of the public field or property called name (the most derived one) whose declared type can
		/// hold a wanted, or null. Other members are not read.</summary>
		static object Member(object owner, string name, Type wanted)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead) return Fits(p.PropertyType, wanted) ? p.GetValue(owner, null) : null;
				FieldInfo f = t.GetField(name, flags);
				if (f != null) return Fits(f.FieldType, wanted) ? f.GetValue(owner) : null;
			}
			return null;
		}

		static bool Fits(Type declared, Type wanted)
		{
			return wanted.IsAssignableFrom(declared) || declared.IsAssignableFrom(wanted) || declared.IsInterface;
		}
	}
}
