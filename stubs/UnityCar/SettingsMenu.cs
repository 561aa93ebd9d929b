// Stand-in for the UnityCar example scene's SettingsMenu: the game only looks it up; it shows nothing.
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
}
