/*
 * Context that is visible from construction.
 */
namespace EndlessRace.Contexts {
	public class AchStatsSetsMenuContext : BaseVisibilityContext {
		public AchStatsSetsMenuContext() {
			Show();
		}
	}
}
