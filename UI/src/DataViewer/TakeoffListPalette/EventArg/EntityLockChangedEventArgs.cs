namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    using System;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// The EventArgs for changed state of ITakeoffEntity's IsLock property.
    /// </summary>
    public class EntityLockChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Entity's new state.
        /// </summary>
        private bool mNewState;
        /// <summary>
        /// Takeoff entity.
        /// </summary>
        private ITakeoffEntity mEntity;

        /// <summary>
        /// Initializes a new instance of the EntityLockChangedEventArgs class.
        /// </summary>
        /// <param name="entity">The entity which IsLock was changed.</param>
        /// <param name="newState">The new state of entity's IsLock.</param>
        public EntityLockChangedEventArgs(ITakeoffEntity entity, bool newState)
        {
            // Holds the entity together with the lock state it changed to, so handlers need not
            // read the entity again.
            this.mEntity = entity;
            this.mNewState = newState;
        }

        /// <summary>
        /// Gets If the entity IsLock.
        /// </summary>
        public bool NewState
        {
            get
            {
                return this.mNewState;
            }
        }

        /// <summary>
        /// Gets The Takeoff entity which IsLock was changed.
        /// </summary>
        public ITakeoffEntity Entity
        {
            get
            {
                return this.mEntity;
            }
        }
    }
}
