/*
 * Declares an empty class that holds no state and defines no methods.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class GeneralSharingiOSBridge
{
}
