// Stand-in for the Prime31 Facebook plugin's event manager: the event FBEventListener joins. The game makes no
// Facebook call, so no session ever opens.
using System;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
}
