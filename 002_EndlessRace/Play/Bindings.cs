// What the scene's NData bindings do for a typed command: a button's command, a slider's or toggle's value,
// a table row's click, and what a bound label or table shows. Paths start at the scene's root context.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EZData;
using UnityEngine;

namespace Play
{
	public static class Bindings
	{
		public static Context Root
		{
			get
			{
				NguiRootContext root = (NguiRootContext)UnityEngine.Object.FindObjectOfType(typeof(NguiRootContext));
				if (root == null || root.Context == null) throw new InvalidOperationException("the scene has no root context");
				return root.Context;
			}
		}

		public static void Click(string path)
		{
			Command command = Root.FindCommand(path);
			if (command == null) throw new ArgumentException("no command at " + path);
			command();
		}

		public static void Set(string path, string value)
		{
			Property property = Root.FindProperty(path);
			if (property == null) throw new ArgumentException("no property at " + path);
			property.SetValue(value);
		}

		public static void Select(string path, int index)
		{
			Collection collection = Root.FindCollection(path);
			if (collection == null) throw new ArgumentException("no collection at " + path);
			collection.SelectItem(index);
		}

		/// <summary>The value at path, or a collection's rows (one a line, the selected one marked).</summary>
		public static string Show(string path)
		{
			Collection collection = Root.FindCollection(path);
			if (collection != null)
			{
				StringBuilder rows = new StringBuilder();
				for (int i = 0; i < collection.Count; i++)
					rows.Append(i == collection.SelectedIndex ? "* " : "  ").Append(i).Append(": ").Append(Describe(collection.GetBaseItem(i))).Append('\n');
				return rows.ToString().TrimEnd('\n');
			}
			Property property = Root.FindProperty(path);
			if (property != null) return Format(property.GetValue());
			int dot = path.LastIndexOf('.');
			object owner = Root;
			if (dot >= 0)
			{
				Property ownerProperty = Root.FindProperty(path.Substring(0, dot));
				owner = (ownerProperty == null ? null : ownerProperty.GetValue()) ?? ContextAt(path.Substring(0, dot));
			}
			MemberInfo member = owner == null ? null : owner.GetType().GetMember(path.Substring(dot + 1)).FirstOrDefault();
			if (member is PropertyInfo || member is FieldInfo) return Format(Value(member, owner));
			string widget = Widget(path);
			if (widget != null) return widget;
			throw new ArgumentException("nothing at " + path);
		}

		/// <summary>What the scene object of that name shows when no context member has the path (HUD set by scripts rather
		/// than bound): a label's text, a slider's value; else whether it is shown, a panel's alpha, where a body is, and the
		/// names of its shown children (a panel at alpha 0 is not shown).</summary>
		static string Widget(string name)
		{
			GameObject go = Game.Named(name);
			if (go == null) return null;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) return label.text;
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null) return Format(slider.sliderValue);
			if (!go.activeInHierarchy) return "hidden";
			StringBuilder text = new StringBuilder("shown");
			UIPanel panel = go.GetComponent<UIPanel>();
			if (panel != null) text.Append(" alpha ").Append(Format((float)Math.Round(panel.alpha, 2)));
			Rigidbody body = go.GetComponent<Rigidbody>();
			Vector3 p = go.transform.position;
			if (body != null) text.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
			string[] shown = go.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && (t.GetComponent<UIPanel>() == null || t.GetComponent<UIPanel>().alpha > 0f)).Select(t => t.name).ToArray();
			if (shown.Length > 0) text.Append(": ").Append(string.Join(", ", shown));
			return text.ToString();
		}

		static object ContextAt(string path)
		{
			object current = Root;
			foreach (string segment in path.Split('.'))
			{
				if (current == null) return null;
				Collection c = current as Collection;
				int index;
				if (c != null) { current = segment == "SelectedItem" ? c.SelectedBaseItem : int.TryParse(segment, out index) ? c.GetBaseItem(index) : null; continue; }
				IList list = current as IList;
				if (list != null) { current = int.TryParse(segment, out index) && index >= 0 && index < list.Count ? list[index] : null; continue; }
				current = Value(current.GetType().GetMember(segment).FirstOrDefault(), current);
				if (current is Property) current = ((Property)current).GetValue();
			}
			return current;
		}

		/// <summary>The value of a property or field member of owner (null for any other member).</summary>
		static object Value(MemberInfo member, object owner)
		{
			if (member is PropertyInfo) return ((PropertyInfo)member).GetValue(owner, null);
			if (member is FieldInfo) return ((FieldInfo)member).GetValue(owner);
			return null;
		}

		/// <summary>A row: its Property values by name.</summary>
		static string Describe(Context item)
		{
			if (item == null) return "-";
			return string.Join(", ", item.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(f => typeof(Property).IsAssignableFrom(f.FieldType) && f.GetValue(item) != null)
				.Select(f => f.Name.Replace("Property", "").TrimStart('_').Replace("private", "") + "=" + Format(((Property)f.GetValue(item)).GetValue())));
		}

		static string Format(object value)
		{
			if (value == null) return "null";
			if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}
	}
}
