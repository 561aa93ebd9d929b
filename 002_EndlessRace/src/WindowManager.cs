// Shows the end screen's windows one at a time: SwitchWindow makes a window from its template, DestroyWindow closes it and raises onWindowDestroy.
using UnityEngine;

public class WindowManager : MonoBehaviour
{
	public delegate void OnWindowDestroy(Window wnd);
	public event OnWindowDestroy onWindowDestroy;

	/// <summary>
	/// The window templates, indexed by window id and kept inactive; each opening makes a fresh
	/// copy beside its template, so a window shown again starts over.
	/// </summary>
	public GameObject[] windows;

	private Window current;

	/// <summary>
	/// Closes the open window, if any, without raising onWindowDestroy, and opens window id: its
	/// WindowObjects get this manager and the window, then OnWindowCreate.
	/// </summary>
	public void SwitchWindow(int id)
	{
		if (current != null)
		{
			Close(current);
		}
		Transform template = windows[id].transform;
		GameObject go = (GameObject)Instantiate(windows[id]);
		Transform t = go.transform;
		t.parent = template.parent;
		t.localPosition = template.localPosition;
		t.localRotation = template.localRotation;
		t.localScale = template.localScale;
		go.SetActive(true);
		current = new Window(id, go);
		foreach (WindowObject wo in go.GetComponentsInChildren<WindowObject>())
		{
			wo.wndManager = this;
			wo.window = current;
			wo.OnWindowCreate(current);
		}
	}

	/// <summary>
	/// Closes the open window and raises onWindowDestroy; a window that is no longer open is
	/// ignored, so a second close does nothing.
	/// </summary>
	public void DestroyWindow(Window wnd)
	{
		if (wnd == null || wnd != current)
		{
			return;
		}
		Close(wnd);
		if (onWindowDestroy != null)
		{
			onWindowDestroy(wnd);
		}
	}

	void Close(Window wnd)
	{
		current = null;
		foreach (WindowObject wo in wnd.gameObject.GetComponentsInChildren<WindowObject>())
		{
			wo.OnWindowDestroy(wnd);
		}
		Destroy(wnd.gameObject);
	}
}
