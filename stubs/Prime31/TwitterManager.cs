// Stand-in for the Prime31 Twitter plugin's event manager: the events TwitterEventListener joins. The game makes
// no Twitter call, so nothing raises them.
using System;

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
}
