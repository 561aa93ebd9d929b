/*
 * Offers static Facebook-style session calls that do nothing. Init, login, logout and the
 * permission request are empty, sessions never count as valid, and the permission list comes back
 * null. None of its three events is raised in this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookStub {
    public static event System.Action sessionOpenedEvent;
    public static event System.Action<object> graphRequestCompletedEvent;
    public static event System.Action reauthorizationSucceededEvent;
    public static void init(){}
    public static void login(){}
    public static void logout(){}
    public static bool isSessionValid(){ return false; }
    public static void loginWithReadPermissions(string[] permissions){}
    public static List<object> getSessionPermissions(){ return null; }
}
