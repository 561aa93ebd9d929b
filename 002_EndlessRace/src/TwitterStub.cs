/*
 * Static Twitter-style calls that do nothing; isLoggedIn always returns false.
 */
using UnityEngine;

public class TwitterStub
{
    public static void init( string consumerKey, string consumerSecret ){}
    public static void logout(){}
    public static bool isLoggedIn(){ return false; }
    public static void showLoginDialog(){}
}
