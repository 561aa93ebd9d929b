// Base of the game's plain (non-scene) singletons, such as Configs: one instance, made on first use.
public class Singleton<T> where T : class, new()
{
	static T current;

	public static T Current
	{
		get
		{
			if (current == null)
			{
				current = new T();
			}
			return current;
		}
	}
}
