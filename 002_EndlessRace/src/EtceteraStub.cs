/*
 * Declares a static alert-button event that this class never raises itself.
 */
using UnityEngine;
using System;


public class EtceteraStub
{
    public static event Action<string> alertButtonClickedEvent;
}
