/*
 * Callback type taking no arguments and returning nothing, declared alone here.
 */
namespace EndlessRace.Contexts
{
    public delegate void HideDelegate();
}
