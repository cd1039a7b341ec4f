using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    /// <summary>
    /// Entity visibility  has been changed
    /// </summary>
    public class EntityVisibilityChangedEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// constructor - invoke internaly within takeoff list palette view
        /// </summary>
        /// <param name="entity">entity whose visibility changed</param>
        /// <param name="newState">true - visible; false - invisible</param>
        public EntityVisibilityChangedEventArgs(ITakeoffEntity entity, bool newState)
        {
            // The state is fixed at construction; handlers read it but cannot change it.
            mEntity = entity;
            mNewState = newState;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets whether entity's new state
        /// </summary>
        public bool NewState
        {
            get { return mNewState; }
        }

        /// <summary>
        /// Gets the entity visibity changed
        /// </summary>
        public ITakeoffEntity Entity
        {
            get { return mEntity; }
        }
        #endregion

        #region Private Fileds
        private bool mNewState;
        private ITakeoffEntity mEntity;
        #endregion
    }
}
