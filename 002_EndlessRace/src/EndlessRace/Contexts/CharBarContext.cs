/*
 * Adds no members to BaseVisibilityContext and only gives that base its own type.
 */
namespace EndlessRace.Contexts
{
    public class CharBarContext : BaseVisibilityContext
    {
    }
}
