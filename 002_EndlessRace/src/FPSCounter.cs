/*
 * Counts rendered frames and, once per interval of unscaled real time, turns the count into a rate
 * that OnGUI draws as a label.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{

	private float counter;
	private float lastTime;

	public Vector2 pos = new Vector2(0f, 0f);
	public Vector2 size = new Vector2(100f,30f);
	public float interval = 1f;//один фпсиков в секунду
	
	
	string fps = "0";
	
	void Update()
	{
		counter += 1;
		
		//выводим лишь раз в секунду
		if (Time.realtimeSinceStartup - lastTime > interval)
		{
		
			// The count is divided by the configured interval, so with interval 0.5 and 30 frames
			// counted the label shows 60.
			fps = (counter / interval).ToString();
			counter = 0;
			lastTime = Time.realtimeSinceStartup;
		}
	}
	
	
	void OnGUI()
	{		
			GUI.Label(new Rect(pos.x, pos.y, size.x, size.y), "FPS: " + fps);
	}
}
