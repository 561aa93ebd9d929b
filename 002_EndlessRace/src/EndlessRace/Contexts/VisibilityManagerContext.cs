/*
 * Keeps one process-wide hide event that any number of views can subscribe to, and fires it
 * through HideVisible or HideAll, which do the same thing.
 */
using EZData;

namespace EndlessRace.Contexts
{
	public class VisibilityManagerContext : EZData.Context
	{
		private static VisibilityManagerContext instance;

		private static HideDelegate PrivateOnHide;

		/// <summary>
		/// Changes on each add and remove call, so it equals the real handler count only when every
		/// removal pairs with an earlier addition.
		/// </summary>
		public static int CountOnHideSubsribers
		{
			get;
			set;
		}

		public VisibilityManagerContext()
		{
			// Instance returns the most recently constructed object, and null before any
			// construction.
			VisibilityManagerContext.instance = this;
		}

		public static event HideDelegate OnHide
		{
			add
			{
				VisibilityManagerContext.CountOnHideSubsribers++;
				VisibilityManagerContext.PrivateOnHide = (HideDelegate)System.Delegate.Combine(VisibilityManagerContext.PrivateOnHide, value);
			}
			remove
			{
				VisibilityManagerContext.CountOnHideSubsribers--;
				VisibilityManagerContext.PrivateOnHide = (HideDelegate)System.Delegate.Remove(VisibilityManagerContext.PrivateOnHide, value);
			}
		}

		public void HideVisible()
		{
			if (VisibilityManagerContext.PrivateOnHide != null)
			{
				VisibilityManagerContext.PrivateOnHide();
			}
		}

		public void HideAll()
		{
			this.HideVisible();
		}

		public static VisibilityManagerContext Instance()
		{
			return VisibilityManagerContext.instance;
		}
	}
}
