// Stand-in for NData (NguiBinding): base of the bindings; reads Path from the nearest NguiDataContext up the hierarchy.
using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// A binding binds (UpdateBinding) on the first frame after it woke: the next Update of any NguiDataContext binds
/// every woken binding. It binds again when its data context gets a new context or, for a path through
/// "SelectedItem", when that selection changes.
/// </summary>
public class NguiBinding : MonoBehaviour, IBinding
{
	static readonly List<NguiBinding> woken = new List<NguiBinding>();

	public string Path;

	public virtual void Awake()
	{
		woken.Add(this);
	}

	internal static void BindWoken()
	{
		while (woken.Count > 0)
		{
			NguiBinding b = woken[0];
			woken.RemoveAt(0);
			if (b != null) b.UpdateBinding();
		}
	}

	public IList<string> ReferencedPaths { get { return new string[] { Path }; } }

	public void OnContextChange()
	{
		if (this != null) UpdateBinding();
	}

	/// <summary>Unbinds, finds the property/command at Path again and applies its value.</summary>
	public virtual void UpdateBinding()
	{
	}

	protected virtual void Unbind()
	{
	}

	/// <summary>Called when the bound value changes.</summary>
	protected virtual void OnChange()
	{
	}

	/// <summary>The nearest NguiDataContext on this object or above it (path is the binding's path; it does not
	/// change the search), or null.</summary>
	protected NguiDataContext GetContext(string path)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			NguiDataContext context = t.GetComponent<NguiDataContext>();
			if (context != null) return context;
		}
		return null;
	}

	void OnDestroy()
	{
		woken.Remove(this);
		Unbind();
	}
}
