using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The running takeoff program: its core, the user's settings and the open project. It opens, saves and
    /// closes projects and raises the project events.
    /// </summary>
    public partial class TakeoffInstance : ITakeoffInstance
    {
        private ITakeoffForm mTakeoffForm;

        /// <summary>Creates the program's core and the settings kept from the last run, with no project open.</summary>
        public TakeoffInstance()
        {
            Settings = new TakeoffSettings();
            Settings.LoadLocalSettings();
            Core = new TakeoffCore(this);
            TakeoffApplication = new TakeoffApplication();
        }

        /// <summary>Raised when a key is pressed anywhere in the program; Handled keeps the key from the window.</summary>
        public event EventHandler<KeyEventArgs> GlobalKeyDown;
        /// <summary>Raised when a key is released anywhere in the program.</summary>
        public event EventHandler<KeyEventArgs> GlobalKeyUp;

        /// <summary>The program as a product.</summary>
        public ITakeoffApplication TakeoffApplication { get; private set; }

        /// <summary>
        /// The main window. Setting it the first time completes the start: the keys of the program reach
        /// GlobalKeyDown and GlobalKeyUp, an empty untitled project is created if none is open (the
        /// palettes read the active project when the core is initialized), and TakeoffCoreInitialized is
        /// raised. Setting it again only changes the window the core works with.
        /// </summary>
        public ITakeoffForm TakeoffForm
        {
            get { return mTakeoffForm; }
            set
            {
                bool starting = mTakeoffForm == null;
                mTakeoffForm = value;
                if (starting)
                {
                    Application.AddMessageFilter(new GlobalKeyFilter(this));
                    if (Project == null)
                    {
                        NewProject(string.Empty, false, null);
                    }
                    Core.Initialize();
                }
            }
        }

        /// <summary>Raises GlobalKeyDown for a key pressed with the modifiers; true when a handler handled it.</summary>
        internal bool RaiseGlobalKey(Keys keyData, bool down)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);
            EventHandler<KeyEventArgs> handler = down ? GlobalKeyDown : GlobalKeyUp;
            if (handler != null)
            {
                handler(this, e);
            }
            return e.Handled;
        }

        /// <summary>The core.</summary>
        public TakeoffCore Core { get; private set; }
        /// <summary>The settings of the user.</summary>
        public TakeoffSettings Settings { get; private set; }
        /// <summary>The open project; null when none is.</summary>
        public TakeoffProject Project { get; private set; }
        /// <summary>Whether the program's keyboard shortcuts are held back.</summary>
        public bool BlockGlobalKeyboardEvents { get; set; }

        /// <summary>The open project; null when none is.</summary>
        public ITakeoffProject ActiveProject
        {
            get { return Project; }
        }

        /// <summary>The core.</summary>
        public ITakeoffCore TakeoffCore
        {
            get { return Core; }
        }

        /// <summary>The settings of the user.</summary>
        public ITakeoffSettings TakeoffSettings
        {
            get { return Settings; }
        }

        /// <summary>
        /// Closes the open project and creates an empty one to be saved in the given file; raises Loaded.
        /// </summary>
        public TakeoffProject NewProject(string filePath, bool isMetric, string currency)
        {
            CloseProject();
            Project = new TakeoffProject(this, filePath, isMetric, currency);
            Core.Projects.RaiseLoading(Project);
            Project.State = TakeoffProjectState.Normal;
            Project.IsDirty = false;
            Core.Projects.RaiseLoaded(Project, false);
            Core.Events.RaiseDataReplace(new DataReplaceEventArgs(Project.EntityProcessor.RootEntity));
            Core.Documents.RaiseSectionsReplace(Project.DocumentManager.Elements);
            return Project;
        }

        /// <summary>
        /// Saves the open project (its named settings and takeoff tree) as XML to its file (or to the given one, which becomes its file): raises Saving,
        /// which may cancel, then Saved. False when cancelled or without a project.
        /// </summary>
        public bool SaveProject(string filePath, bool innerSave)
        {
            if (Project == null || !Core.Projects.RaiseSaving(Project))
            {
                return false;
            }
            Project.State = TakeoffProjectState.Saving;
            bool failed = false;
            try
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    Project.FilePath = filePath;
                }
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(Project.FilePath, settings))
                {
                    writer.WriteStartElement("TakeoffProject");
                    writer.WriteAttributeString("Metric", Project.IsMetric.ToString());
                    writer.WriteAttributeString("Currency", Project.Currency);
                    writer.WriteAttributeString("Password", Project.Password);
                    foreach (KeyValuePair<string, object> setting in Project.ProjectSettings.Settings)
                    {
                        writer.WriteStartElement("Setting");
                        writer.WriteAttributeString("Name", setting.Key);
                        writer.WriteAttributeString("Value", Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    WriteProjectSettings(writer, Project.ProjectSettings);
                    WriteDocuments(writer, Project.DocumentManager);
                    WriteEntity(writer, (TakeoffEntity)Project.EntityProcessor.RootEntity);
                    writer.WriteEndElement();
                }
                if (!innerSave)
                {
                    Project.IsDirty = false;
                    AddRecentFile(Project.FilePath);
                }
            }
            catch (IOException)
            {
                failed = true;
            }
            catch (UnauthorizedAccessException)
            {
                failed = true;
            }
            Project.State = TakeoffProjectState.Normal;
            Core.Projects.RaiseSaved(Project, failed, innerSave);
            return !failed;
        }

        /// <summary>Closes the open project: raises Closed, clears the selection and the undo stack.</summary>
        public void CloseProject()
        {
            if (Project != null)
            {
                TakeoffProject project = Project;
                Core.Selection.Select(new ITakeoffEntity[0]);
                Core.Commands.Clear();
                Core.Projects.RaiseClosed(project);
                Project = null;
            }
        }

        /// <summary>Passes the keys of all windows of the program to GlobalKeyDown and GlobalKeyUp; a handled key goes no further.</summary>
        private class GlobalKeyFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int WM_KEYUP = 0x0101;
            private const int WM_SYSKEYDOWN = 0x0104;
            private const int WM_SYSKEYUP = 0x0105;
            private readonly TakeoffInstance mInstance;

            internal GlobalKeyFilter(TakeoffInstance instance)
            {
                mInstance = instance;
            }

            public bool PreFilterMessage(ref Message m)
            {
                bool down = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
                if (!down && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYUP)
                {
                    return false;
                }
                Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
                return mInstance.RaiseGlobalKey(key | Control.ModifierKeys, down) && down;
            }
        }

        private static void WriteEntity(XmlWriter writer, TakeoffEntity entity)
        {
            writer.WriteStartElement(entity.Type.ToString());
            writer.WriteAttributeString("ID", entity.DatabaseID.ToString());
            writer.WriteAttributeString("Name", entity.Name);
            writer.WriteAttributeString("WBS", entity.WBS);
            writer.WriteAttributeString("Remarks", entity.Remarks);
            writer.WriteAttributeString("Locked", entity.Locked.ToString());
            writer.WriteAttributeString("Visible", entity.Visible.ToString());
            writer.WriteAttributeString("FromTemplate", entity.FromTemplate.ToString());
            writer.WriteAttributeString("AutoTakeoff", entity.IsAutoTakeoff.ToString());
            writer.WriteAttributeString("Modified", entity.LastModifiedTime.DateTime.ToString("o", CultureInfo.InvariantCulture));
            TakeoffItem item = entity as TakeoffItem;
            TakeoffObject obj = entity as TakeoffObject;
            if (item != null)
            {
                writer.WriteAttributeString("Kind", item.Kind.ToString());
                writer.WriteAttributeString("Color", item.Color.ToArgb().ToString());
                writer.WriteAttributeString("TotalCost", item.TotalCost.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("EmptyByAssignment", item.EmptyByAssignment.ToString());
                writer.WriteAttributeString("ModelTakeoff", item.IsModelTakeoff.ToString());
                TakeoffComponent component = item as TakeoffComponent;
                if (component != null)
                {
                    writer.WriteAttributeString("Item", component.ItemID.ToString());
                }
            }
            if (obj != null)
            {
                TakeoffItem source = obj.AssignmentHistory.Count > 0 ? (TakeoffItem)obj.AssignmentHistory[0] : null;
                writer.WriteAttributeString("Kind", obj.Kind.ToString());
                writer.WriteAttributeString("Section", obj.SectionHref);
                writer.WriteAttributeString("Complexity", Text(obj.Complexity));
                writer.WriteAttributeString("MapArea", obj.MapArea);
                writer.WriteAttributeString("MapLength", obj.MapLength);
                writer.WriteAttributeString("MapVolume", obj.MapVolume);
                writer.WriteAttributeString("MapHeight", obj.MapHeight);
                writer.WriteAttributeString("MapThickness", obj.MapThickness);
                writer.WriteAttributeString("AssignedFrom", source != null ? source.DatabaseID.ToString() : string.Empty);
            }
            WriteValues(writer, entity);
            if (item != null)
            {
                foreach (TakeoffEntity component in item.ComponentList)
                {
                    WriteEntity(writer, component);
                }
            }
            foreach (TakeoffEntity child in entity.ChildList)
            {
                WriteEntity(writer, child);
            }
            writer.WriteEndElement();
        }
    }
}
