// One open window of a WindowManager: the id (index in the manager's windows) and the object made for it.
using UnityEngine;

public class Window
{
	public readonly int id;
	public readonly GameObject gameObject;

	public Window(int id, GameObject gameObject)
	{
		this.id = id;
		this.gameObject = gameObject;
	}
}
