// Stand-in for NData (NguiDataContext, NguiRootContext): the MonoBehaviour that holds the Context the bindings below it read.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
	protected Context _context;
	readonly List<IBinding> _bindings = new List<IBinding>();

	/// <summary>The held context (null until one is set).</summary>
	public Context Context { get { return _context; } }

	public Property<T> FindProperty<T>(string path, IBinding binding)
	{
		Join(binding);
		return _context == null ? null : _context.FindProperty<T>(path, binding);
	}

	public Property FindProperty(string path, IBinding binding)
	{
		Join(binding);
		return _context == null ? null : _context.FindProperty(path, binding);
	}

	public Command FindCommand(string path, IBinding binding)
	{
		Join(binding);
		return _context == null ? null : _context.FindCommand(path, binding);
	}

	/// <summary>A binding that asked here is told (OnContextChange) when the context is replaced.</summary>
	void Join(IBinding binding)
	{
		if (binding != null && !_bindings.Contains(binding)) _bindings.Add(binding);
	}

	protected void ChangeContext(Context context)
	{
		_context = context;
		foreach (IBinding b in _bindings.ToArray()) b.OnContextChange();
	}

	/// <summary>Binds the bindings that woke since the last frame (see NguiBinding).</summary>
	void Update()
	{
		NguiBinding.BindWoken();
	}
}

public class NguiRootContext : NguiDataContext
{
	public void SetContext(Context context)
	{
		ChangeContext(context);
	}
}
