/*
 * Picks one clip at random at start and plays it. It uses the assigned source, else the object's
 * own AudioSource, else a new looping one it adds. With no clips it disables itself.
 */
using UnityEngine;

public class Jukebox : MonoBehaviour 
{
	public AudioClip[]	clips;
	public AudioSource	source;
	
	void Start () 
	{
		if (clips == null || clips.Length <= 0) {enabled = false; return;}
		
		// randomly select the clip
		AudioClip clip = clips[Random.Range(0, clips.Length)];
		
		if (source == null)
		{
			source = audio;
			if (source == null)
			{
				source = AddSource(clip);
			}
			else
			{
				source.clip = clip;
			}
		}
		else
		{
			source.clip = clip;
		}
		
		source.Play();
	}
	
	AudioSource AddSource(AudioClip clip)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.dopplerLevel = 0;
		source.loop = true;
		return source;
	}
}
