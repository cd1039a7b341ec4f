using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities;

namespace Autodesk.Takeoff.Core.Projects
{
    /// <summary>An open takeoff project: its documents, its takeoff tree and its settings.</summary>
    public class TakeoffProject : ITakeoffProject
    {
        internal TakeoffProject(TakeoffCore core, string filePath, bool isMetric, string currency)
        {
            FilePath = filePath ?? string.Empty;
            IsMetric = isMetric;
            Currency = currency ?? "$";
            State = TakeoffProjectState.Creating;
            ProjectSettings = new TakeoffProjectSettings();
            DocumentManager = new DocumentManager(core);
            EntityProcessor = new TakeoffEntityProcessor(this, core.Events);
        }

        /// <summary>The takeoff tree.</summary>
        public TakeoffEntityProcessor EntityProcessor { get; private set; }
        /// <summary>The settings saved with the project.</summary>
        public TakeoffProjectSettings ProjectSettings { get; private set; }
        /// <summary>The documents of the project.</summary>
        public DocumentManager DocumentManager { get; private set; }
        /// <summary>Whether the project measures in metric units.</summary>
        public bool IsMetric { get; private set; }
        /// <summary>The currency symbol of the costs.</summary>
        public string Currency { get; private set; }
        /// <summary>What the project is doing.</summary>
        public TakeoffProjectState State { get; internal set; }
        /// <summary>Whether the project has changes not saved.</summary>
        public bool IsDirty { get; set; }
        /// <summary>The file of the project.</summary>
        public string FilePath { get; internal set; }

        /// <summary>The name of the project: its file name without extension.</summary>
        public string ProjectName
        {
            get { return Path.GetFileNameWithoutExtension(FilePath); }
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
    }

    /// <summary>A sheet of a document.</summary>
    public class Section : ISection
    {
        internal Section(string title, string href)
        {
            Title = title;
            Href = href;
        }

        /// <summary>The title of the sheet.</summary>
        public string Title { get; internal set; }
        /// <summary>The address of the sheet in its document.</summary>
        public string Href { get; private set; }
    }

    /// <summary>
    /// The sheets of a project and the active one; activating or renaming a sheet raises its document event.
    /// </summary>
    public class DocumentManager : IDocumentManager
    {
        private readonly List<Section> mSections = new List<Section>();
        private readonly TakeoffCore mCore;

        internal DocumentManager(TakeoffCore core)
        {
            mCore = core;
        }

        /// <summary>The sheets.</summary>
        public IList<Section> Sections
        {
            get { return mSections.AsReadOnly(); }
        }

        /// <summary>The sheet shown in the viewer; null when none is.</summary>
        public ISection ActivatedSection { get; private set; }

        /// <summary>Adds a sheet.</summary>
        public Section AddSection(string title, string href)
        {
            Section section = new Section(title, href);
            mSections.Add(section);
            return section;
        }

        /// <summary>Makes the sheet the active one.</summary>
        public void ActivateSection(Section section)
        {
            ActivatedSection = section;
            mCore.Editor.CurrentSectionHref = section != null ? section.Href : string.Empty;
            mCore.Documents.RaiseSectionActivated(section);
        }

        /// <summary>Renames the sheet.</summary>
        public void SetSectionTitle(Section section, string title)
        {
            section.Title = title;
            mCore.Documents.RaisePropertiesChanged(new PropertyChangedData[] { new PropertyChangedData(TakeoffDocumentProperties.DocumentTitle, section) });
        }
    }
}
