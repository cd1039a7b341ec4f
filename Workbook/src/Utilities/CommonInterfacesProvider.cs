/*
 * Holds one process-wide access point to the takeoff host and the workbook control.
 * CreateCommonInterfaces builds it on the first call only; later calls return that same object and
 * ignore their arguments, and Instance stays null until that first call. The other properties
 * reach the active project, core, command manager and currency through the stored instance. They
 * return null when there is no instance, and Currency returns an empty string when there is no
 * project.
 */
namespace Autodesk.Takeoff.Workbook.Utilities
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Projects;

    public class CommonInterfacesProvider
    {
        #region Member Variables

        /// <summary>
        /// Static, so every reference to the provider shares these values.
        /// </summary>
        private static ITakeoffInstance mTakeoffInstance;
        private static WorkbookControl mWorkbook;
        private static CommonInterfacesProvider mCommonInterfaces;

        #endregion //Member Variables

        #region Constructors

        public static CommonInterfacesProvider CreateCommonInterfaces(ITakeoffInstance instance, WorkbookControl workbook)
        {
            if (mCommonInterfaces == null)
            {
                mCommonInterfaces = new CommonInterfacesProvider(instance, workbook);
            }

            return mCommonInterfaces;
        }

        /// <summary>
        /// Protected, so code outside derived types must create the provider through
        /// CreateCommonInterfaces.
        /// </summary>
        protected CommonInterfacesProvider(ITakeoffInstance instance, WorkbookControl workbook)
        {
            mTakeoffInstance = instance;
            mWorkbook = workbook;
        }

        #endregion //Constructors

        #region Properties

        public static CommonInterfacesProvider Instance
        {
            get
            {
                return mCommonInterfaces;
            }
        }

        public ITakeoffInstance TakeoffInstance
        {
            get
            {
                return mTakeoffInstance;
            }
        }

        public WorkbookControl Workbook
        {
            get
            {
                return mWorkbook;
            }
        }

        public ITakeoffProject ActiveProject
        {
            get
            {
                if (TakeoffInstance != null)
                {
                    ITakeoffProject project = TakeoffInstance.ActiveProject;
                    return project;
                }

                return null;
            }
        }

        public ITakeoffCommandsManager CommandManager
        {
            get
            {
                if (TakeoffInstance != null)
                {
                    // The "as" cast gives null when the core's commands manager does not implement
                    // ITakeoffCommandsManager.
                    ITakeoffCommandsManager manager = TakeoffInstance.TakeoffCore.TakeoffCommandsManager as ITakeoffCommandsManager;
                    return manager;
                }

                return null;
            }
        }

        public ITakeoffCore TakeoffCore
        {
            get
            {
                if (TakeoffInstance != null)
                {
                    ITakeoffCore core = TakeoffInstance.TakeoffCore;
                    return core;
                }

                return null;
            }
        }

        public string Currency
        {
            get
            {
                ITakeoffProject project = ActiveProject;

                if (project != null)
                {
                    return project.Currency;
                }

                return string.Empty;
            }
        }
        #endregion //Properties
    }
}
