namespace EndlessRace.Contexts {
	public class AssistsContext : BaseVisibilityContext {
		public AssistsContext() {
			
		}
	}
}
