/*
 * Serves as the abstract base for view models. Each subclass supplies the shared root context, and
 * any onSelfDestroy callback runs when the component is destroyed.
 */
using UnityEngine;

namespace EndlessRace.Common
{
    public abstract class ViewModelCommon : MonoBehaviour
    {
        public delegate void OnSelfDestroy();
        public OnSelfDestroy onSelfDestroy;

        public abstract IRootCommonContext RootCommon { get; }

        /// <summary>
        /// A subclass that overrides this must call the base version, or the onSelfDestroy callback
        /// never fires.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (onSelfDestroy != null)
            {
                onSelfDestroy();
            }
        }
    }
}
