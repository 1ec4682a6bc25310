/*
 * Holds a weakly referenced entity of type T next to a ConnectionOptions instance, and leaves
 * creating, saving and loading state to subclasses. The static constructor validates the license
 * once for each closed generic type before first use.
 */
namespace Engine.MultiThreading.Abstract
{
    using System;
    using System.ComponentModel;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    public abstract class StateEntityTemplate<T> : StateEntity
    {
        /// <summary>
        /// Runs once per closed type, so StateEntityTemplate&lt;A&gt; and
        /// StateEntityTemplate&lt;B&gt; are validated separately.
        /// </summary>
        static StateEntityTemplate() => LicenseManager.Validate(typeof(StateEntityTemplate<T>));
        internal abstract void CreateNewState();
        public abstract void Save();
        internal abstract void Load();
        protected abstract void Load(string state);

        [System.Runtime.CompilerServices.SpecialName]
        internal T GetEntity()
        {
            if (!this.entityReference.IsAlive && this.entityReference.Target != null)
            {
                this.entityReference.Target = null;
            }

            return (T)this.entityReference.Target;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEntity(T value)
        {
            this.entityReference.Target = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal Engine.State.ConnectionOptions GetStateHolder()
        {
            return this.stateHolder;
        }

        /// <summary>
        /// A weak reference lets the entity be garbage collected while this holder still exists.
        /// </summary>
        private System.WeakReference entityReference = new System.WeakReference(null);
        private Engine.State.ConnectionOptions stateHolder = new Engine.State.ConnectionOptions();

        internal StateEntityTemplate(T enitityObject)
        {
            this.SetEntity(enitityObject);
        }
    }
}
