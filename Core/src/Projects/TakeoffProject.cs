using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Projects
{
    /// <summary>
    /// An open takeoff project: its documents, its takeoff tree and its settings. Projects are equal when they are
    /// the same open project; a copy made by serializing (as the clipboard does) keeps only that identity.
    /// </summary>
    [Serializable]
    public class TakeoffProject : ITakeoffProject, ITakeoffDbConnection, ISerializable
    {
        private readonly Guid mIdentity = Guid.NewGuid();
        private readonly TakeoffInstance mInstance;
        private bool mIsDirty;

        internal TakeoffProject(TakeoffInstance instance, string filePath, bool isMetric, string currency)
        {
            TakeoffCore core = instance.Core;
            mInstance = instance;
            FilePath = filePath ?? string.Empty;
            IsMetric = isMetric;
            Currency = currency ?? "$";
            State = TakeoffProjectState.Creating;
            ProjectSettings = new TakeoffProjectSettings();
            DocumentManager = new DocumentManager(core, this);
            EntityProcessor = new TakeoffEntityProcessor(this, core.Events);
        }

        /// <summary>The takeoff tree.</summary>
        public TakeoffEntityProcessor EntityProcessor { get; private set; }
        /// <summary>The settings saved with the project.</summary>
        public TakeoffProjectSettings ProjectSettings { get; private set; }
        /// <summary>The documents of the project.</summary>
        public DocumentManager DocumentManager { get; private set; }
        /// <summary>Whether the project measures in metric units.</summary>
        public bool IsMetric { get; internal set; }
        /// <summary>The currency symbol of the costs.</summary>
        public string Currency { get; internal set; }
        /// <summary>What the project is doing.</summary>
        public TakeoffProjectState State { get; internal set; }
        /// <summary>Whether the project has changes not saved; becoming so raises Dirtying.</summary>
        public bool IsDirty
        {
            get { return mIsDirty; }
            set
            {
                bool dirtying = value && !mIsDirty;
                mIsDirty = value;
                if (dirtying && mInstance != null && mInstance.Project == this)
                {
                    mInstance.Core.Projects.RaiseDirtying(this);
                }
            }
        }
        /// <summary>The file of the project.</summary>
        public string FilePath { get; internal set; }

        /// <summary>The name of the project: its file name without extension.</summary>
        public string ProjectName
        {
            get { return Path.GetFileNameWithoutExtension(FilePath); }
        }

        /// <summary>The file of the project on this machine.</summary>
        public string LocalFilePath
        {
            get { return FilePath; }
        }

        /// <summary>The password of the project file; empty for none.</summary>
        public string Password { get; internal set; } = string.Empty;

        /// <summary>The connection to the project's store: the project itself, whose store is its file.</summary>
        public ITakeoffDbConnection ActiveDbConnection
        {
            get { return this; }
        }

        /// <summary>The store itself: the project's file.</summary>
        public object NativeConnection
        {
            get { return FilePath; }
        }

        /// <summary>Saves the project to its file; false when it failed or was cancelled.</summary>
        public bool Save(bool innerSave)
        {
            return mInstance.SaveProject(null, innerSave);
        }

        /// <summary>Whether the other object is this open project or a copy of it.</summary>
        public override bool Equals(object obj)
        {
            TakeoffProject other = obj as TakeoffProject;
            return other != null && other.mIdentity == mIdentity;
        }

        /// <summary>The hash of the identity.</summary>
        public override int GetHashCode()
        {
            return mIdentity.GetHashCode();
        }

        /// <summary>Writes the identity only.</summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Identity", mIdentity);
        }

        /// <summary>Reads the identity of a copy.</summary>
        protected TakeoffProject(SerializationInfo info, StreamingContext context)
        {
            mIdentity = (Guid)info.GetValue("Identity", typeof(Guid));
        }

        ITakeoffEntityProcessor ITakeoffProject.EntityProcessor
        {
            get { return EntityProcessor; }
        }

        ITakeoffProjectSettings ITakeoffProject.ProjectSettings
        {
            get { return ProjectSettings; }
        }

        IDocumentManager ITakeoffProject.DocumentManager
        {
            get { return DocumentManager; }
        }
    }

    /// <summary>Settings saved with a project: named values and the workbook layout.</summary>
    public class TakeoffProjectSettings : ITakeoffProjectSettings
    {
        private readonly Dictionary<string, object> mSettings = new Dictionary<string, object>();
        private IList<ColumnInfo> mDetailColumns = new List<ColumnInfo>();
        private IList<ColumnInfo> mSummaryColumns = new List<ColumnInfo>();
        private Dictionary<int, int> mTabOrder = new Dictionary<int, int>();
        private List<ColumnInfo> mTLPColumns = new List<ColumnInfo>();
        private List<CustomFilter> mCustomFilters = new List<CustomFilter>();

        /// <summary>The named values.</summary>
        public IDictionary<string, object> Settings
        {
            get { return mSettings; }
        }

        /// <summary>The saved columns of the detail views; never null.</summary>
        public IList<ColumnInfo> WbDetailColumnList
        {
            get { return mDetailColumns; }
            set { mDetailColumns = value ?? new List<ColumnInfo>(); }
        }

        /// <summary>The saved columns of the summary views; never null.</summary>
        public IList<ColumnInfo> WbSummaryColumnList
        {
            get { return mSummaryColumns; }
            set { mSummaryColumns = value ?? new List<ColumnInfo>(); }
        }

        /// <summary>Sets the order of the workbook tabs: group number to tab index.</summary>
        public IDictionary<int, int> WbTabOrderDictionary
        {
            set { mTabOrder = value != null ? new Dictionary<int, int>(value) : new Dictionary<int, int>(); }
        }

        /// <summary>The saved tab indexes of those given groups that have one, in tab order.</summary>
        public IDictionary<int, int> GetWbTabOrderDictionary(IList<int> groupIDs)
        {
            List<KeyValuePair<int, int>> known = new List<KeyValuePair<int, int>>();
            foreach (KeyValuePair<int, int> pair in mTabOrder)
            {
                if (groupIDs == null || groupIDs.Contains(pair.Key))
                {
                    known.Add(pair);
                }
            }
            known.Sort((a, b) => a.Value.CompareTo(b.Value));
            Dictionary<int, int> result = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> pair in known)
            {
                result.Add(pair.Key, pair.Value);
            }
            return result;
        }

        /// <summary>Reads a named integer; the value is left as it is when there is none.</summary>
        public bool GetProjectSetting(string name, ref int value)
        {
            object stored;
            if (mSettings.TryGetValue(name, out stored) && stored is IConvertible)
            {
                value = Convert.ToInt32(stored);
                return true;
            }
            return false;
        }

        /// <summary>Stores a named value; an existing one is replaced only when overwrite is set.</summary>
        public void AddProjectSetting(string name, object value, bool overwrite)
        {
            if (overwrite || !mSettings.ContainsKey(name))
            {
                mSettings[name] = value;
            }
        }

        /// <summary>Reads a named number; the value is left as it is when there is none.</summary>
        public bool GetProjectSetting(string name, ref double value)
        {
            object stored;
            if (mSettings.TryGetValue(name, out stored) && stored is IConvertible)
            {
                value = Convert.ToDouble(stored, CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        /// <summary>Reads a named flag; the value is left as it is when there is none.</summary>
        public bool GetProjectSetting(string name, ref bool value)
        {
            object stored;
            if (mSettings.TryGetValue(name, out stored) && stored is IConvertible)
            {
                value = Convert.ToBoolean(stored, CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        /// <summary>The saved columns of the takeoff list; never null.</summary>
        public List<ColumnInfo> TLPColumnInfoList
        {
            get { return mTLPColumns; }
            set { mTLPColumns = value ?? new List<ColumnInfo>(); }
        }

        /// <summary>The custom filters of the takeoff list; never null.</summary>
        public List<CustomFilter> CustomFilterList
        {
            get { return mCustomFilters; }
            set { mCustomFilters = value ?? new List<CustomFilter>(); }
        }

        /// <summary>Whether every sheet takes the project's default drawing unit.</summary>
        public bool DrawingUnitsDefaultCheckBoxChecked { get; set; }
        /// <summary>Whether the default check box of the properties dialog is bound to the setting.</summary>
        public bool DrawingUnitCheckBoxBinding { get; set; }
        /// <summary>The project's default drawing unit; UOMUnknown when none is set.</summary>
        public UnitOfMeasurement DefaultUnitOfDrawingUnit { get; set; }
    }
}
