using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Projects;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>A command of the core that runs an action on the object it is given.</summary>
    public class CoreCommand : ACommand
    {
        private readonly Action<object> mAction;

        /// <summary>Creates the command.</summary>
        public CoreCommand(string identifier, Action<object> action) : base(identifier)
        {
            mAction = action;
        }

        /// <summary>Runs the action on nothing.</summary>
        public override void DoExecute()
        {
            mAction(null);
        }

        /// <summary>Runs the action on the object.</summary>
        protected override void DoExecute(object parameter)
        {
            mAction(parameter);
        }
    }

    /// <summary>
    /// The commands of the document tree: new folders, import, copy, cut, paste, move and delete, the views and
    /// properties of the documents palette, and the sheet comparisons.
    /// </summary>
    internal static class DocumentCommands
    {
        /// <summary>The clipboard format of the project the elements come from.</summary>
        private const string ProjectFormat = "TAKEOFFINSTANCEIDENTIFIER";
        /// <summary>The clipboard format that tells that elements are on the clipboard.</summary>
        private const string ContainsFormat = "SECTIONCONTAINS";
        /// <summary>The clipboard format of the identifiers of the elements.</summary>
        private const string ElementsFormat = "CF_TAKEOFF_NODE";
        private static string[] mCutElements;

        internal static void Register(TakeoffCore core, TakeoffInstance instance)
        {
            TakeoffCommandsManager manager = core.Commands;
            manager.RegisterHandler("NEWFOLDER", context => Change(instance, documents => NewFolder(documents, context as NewFolderCmdContext)));
            manager.RegisterHandler("IMPORT", context => Change(instance, documents => Import(instance, documents, context as ImportFilesCmdContext)));
            manager.RegisterHandler(CommandIdentifiers.CopySectionCmd, context => Change(instance, documents => ToClipboard(instance, context, false)));
            manager.RegisterHandler(CommandIdentifiers.CutSectionCmd, context => Change(instance, documents => ToClipboard(instance, context, true)));
            manager.RegisterHandler(CommandIdentifiers.PasteSectionCmd, context => Change(instance, documents => Paste(instance, documents, context as CopyPasteCmdContext)));
            manager.RegisterHandler(CommandIdentifiers.DeleteSectionCmd, context => Elements(context).Count == 0 ? null : Change(instance, documents => documents.Delete(Elements(context))));
            manager.RegisterHandler(CommandIdentifiers.MoveSectionCmd, context =>
            {
                MoveSectionsCmdContext move = context as MoveSectionsCmdContext;
                return move == null ? null : Change(instance, documents => documents.Move(move.Elements, move.Target, move.Style));
            });
            string[] views = { "VIEWDOCLIST", "List", "VIEWDOCLARGETHUMB", "LargeThumbnail", "VIEWDOCSMALLTHUMB", "SmallThumbnail", "VIEWDOCDETAIL", "Detail" };
            for (int i = 0; i < views.Length; i += 2)
            {
                string view = views[i + 1];
                core.RegisterCommand(new CoreCommand(views[i], parameter =>
                {
                    instance.Settings.HContentBrowserViewName = view;
                    if (instance.TakeoffForm != null && instance.TakeoffForm.HContentBrowser != null)
                    {
                        instance.TakeoffForm.HContentBrowser.SetCurrentView(view);
                    }
                }));
            }
            core.RegisterCommand(new CoreCommand("SHEETPROPERTIES", parameter =>
            {
                IDocumentElement element = parameter as IDocumentElement ?? (instance.Project == null ? null : instance.Project.DocumentManager.ActivatedSection);
                if (element != null && instance.TakeoffForm != null && instance.TakeoffForm.HContentBrowser != null)
                {
                    instance.TakeoffForm.HContentBrowser.ShowProperties(element, 0);
                }
            }));
            core.Comparisons.Register(core);
        }

        /// <summary>A command that changes the open project's documents and cannot be undone; null without a project.</summary>
        private static UndoableCommand Change(TakeoffInstance instance, Action<DocumentManager> change)
        {
            TakeoffProject project = instance.Project;
            return project == null ? null : new UndoableCommand(() => change(project.DocumentManager), null);
        }

        private static List<IDocumentElement> Elements(object context)
        {
            CopyPasteCmdContext elements = context as CopyPasteCmdContext;
            return elements == null ? new List<IDocumentElement>() : elements.Elements;
        }

        /// <summary>A folder named as the context says, or "New folder" in the one element selected.</summary>
        private static void NewFolder(DocumentManager documents, NewFolderCmdContext context)
        {
            if (context != null)
            {
                documents.CreateFolder(context.Target, context.Title);
            }
            else
            {
                documents.CreateFolder(documents.Selection.Count == 1 ? documents.Selection[0] : null, "New folder");
            }
        }

        /// <summary>Documents of the files of the context, or of the files chosen in a dialog (or named in the IMPORT command's Tag), at the top.</summary>
        private static void Import(TakeoffInstance instance, DocumentManager documents, ImportFilesCmdContext context)
        {
            if (context != null)
            {
                documents.Import(context.Files, context.Target, context.Style);
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = "Drawings and images|*.dwf;*.dwfx;*.pdf;*.dwg;*.dxf;*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*";
            string[] files = FileCommands.ChooseFiles(instance, CommandIdentifiers.CMD_IMPORT, dialog);
            if (files.Length > 0)
            {
                documents.Import(files, null, PasteStyle.After);
            }
        }

        /// <summary>
        /// Puts the open project and the identifiers of the elements on the clipboard; a cut is remembered, so
        /// that pasting it moves the elements.
        /// </summary>
        private static void ToClipboard(TakeoffInstance instance, object context, bool cut)
        {
            List<string> identifiers = Elements(context).ConvertAll(element => ((DocumentElement)element).Identifier);
            DataObject data = new DataObject();
            data.SetData(ProjectFormat, instance.Project);
            data.SetData(ContainsFormat, true);
            data.SetData(ElementsFormat, identifiers.ToArray());
            Clipboard.SetDataObject(data, false);
            mCutElements = cut ? identifiers.ToArray() : null;
        }

        /// <summary>
        /// Pastes the elements on the clipboard, when they come from the open project, into the context's folder or
        /// after its element (at the top without one): a cut moves them and empties the clipboard, a copy copies them.
        /// </summary>
        private static void Paste(TakeoffInstance instance, DocumentManager documents, CopyPasteCmdContext context)
        {
            IDataObject data = Clipboard.GetDataObject();
            if (data == null || !instance.Project.Equals(data.GetData(ProjectFormat)) || !data.GetDataPresent(ContainsFormat))
            {
                return;
            }
            string[] identifiers = data.GetData(ElementsFormat) as string[] ?? new string[0];
            List<IDocumentElement> elements = new List<IDocumentElement>();
            foreach (string identifier in identifiers)
            {
                IDocumentElement element = documents.Find(identifier);
                if (element != null)
                {
                    elements.Add(element);
                }
            }
            IDocumentElement target = context == null || context.Elements.Count == 0 ? null : context.Elements[0];
            PasteStyle style = target is IFolder ? PasteStyle.Into : PasteStyle.After;
            if (mCutElements != null && string.Join("|", mCutElements) == string.Join("|", identifiers))
            {
                documents.Move(elements, target, style);
                mCutElements = null;
                Clipboard.Clear();
            }
            else
            {
                documents.Paste(elements, target, style);
            }
        }
    }
}
