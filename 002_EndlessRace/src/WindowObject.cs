/*
 * Holds window manager and window references, hidden in the inspector, and offers empty virtual
 * hooks for subclasses on window creation and destruction.
 */
using UnityEngine;

public class WindowObject : MonoBehaviour
{
	[HideInInspector]public WindowManager wndManager;
	[HideInInspector]public Window window;
	
	protected virtual void Awake()
	{
	}
	
	protected virtual void Start()
	{
	}
	
	public virtual void OnWindowCreate(Window wnd)
	{
	}
	
	public virtual void OnWindowDestroy(Window wnd)
	{
	}
}
