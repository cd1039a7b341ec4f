/*
 * Connects the form's View and Window menu items to command objects held by the takeoff core. For
 * each item, the method asks the core for an ACommand by the name of an ECommand member. Only when
 * a command comes back does it attach a click handler that calls Execute and bind the item's
 * Enabled and Down properties to the command's Enabled and Checked. Nine commands (documents,
 * bookmarks, takeoff list, layers, properties, models, navigator, workbook, search) are also
 * stored in mWindowCommandDictionary under the same identifier string, so other code in the form
 * can reach them by name. mTakeoffInstance, its TakeoffCore, the dictionary and every menu item
 * field must exist before this runs, because each of them is dereferenced without a check.
 */
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Enums;
using Autodesk.Takeoff.Common.EventArguments;
using Autodesk.Takeoff.Common.Drawing;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Project;
using Autodesk.Takeoff.Common.Interfaces.Document;
using Autodesk.Takeoff.Common.Interfaces.Logging;
using Autodesk.Takeoff.Common.Interfaces.Takeoff;
using Autodesk.Takeoff.Common.Interfaces.UI;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.UI.ApplicationLibrary;
using Autodesk.Takeoff.UI.Bookmarks;
using Autodesk.Takeoff.UI.CommandLibrary.Commands;
using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.DockableWindows;
using Autodesk.Takeoff.UI.Docking;
using Autodesk.Takeoff.UI.Docking.View;
using Autodesk.Takeoff.UI.EventArguments;
using Autodesk.Takeoff.UI.Properties;
using Autodesk.Takeoff.UI.Quantities;
using Autodesk.Takeoff.UI.Utilities;
using Autodesk.Takeoff.UI.Utilities.Browser;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Workbook;
using DevExpress.XtraBars;
using Microsoft.Win32;
using Autodesk.Takeoff.ContentBrowser.Controls;

namespace Autodesk.Takeoff.UI.Forms
{
    /// <summary>
    /// Represents the main application window.
    /// </summary>
    public sealed partial class TakeoffForm : Form, ITakeoffForm
    {
        /// <summary>
        /// Initializes the view menu commands, hooking the events and binding the properties.
        /// </summary>
        private void InitializeViewMenuCommands()
        {
            #region ViewDocumentsDetailView

            {
                // The identifier is the enum member's name: ECommand.VIEWDOCDETAIL.ToString()
                // gives "VIEWDOCDETAIL", and that string, not the enum value, is what the core is
                // asked for.
                ACommand viewDocumentsDetailCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWDOCDETAIL.ToString());
                // A null result means the core holds no command under that name. The whole block
                // is then skipped, so this item gets no click handler or bindings here and keeps
                // the state it already had.
                if (viewDocumentsDetailCommand != null)
                {
                    // The lambda ignores the sender and the event arguments and captures this
                    // local. Every click therefore runs the command instance found now, and a
                    // different command registered in the core later is not seen by this item.
                    mViewDocumentsDetailView.ItemClick += (c, e) => viewDocumentsDetailCommand.Execute();
                    // Through data binding, the item's Enabled follows the command's Enabled, so
                    // the command decides when the item can be clicked and this form does not have
                    // to poll it. The item updates only when the command signals a change that the
                    // binding can observe.
                    mViewDocumentsDetailView.DataBindings.Add("Enabled", viewDocumentsDetailCommand, "Enabled");
                    // Down is the pressed look of the bar item. Binding it to Checked shows the
                    // command's toggle state: the item appears pressed while the command reports
                    // Checked as true, and released when it reports false.
                    mViewDocumentsDetailView.DataBindings.Add("Down", viewDocumentsDetailCommand, "Checked");
                }
            }
            #endregion ViewDocumentsDetailView

            #region ViewDocumentsListView

            {
                // This block uses the same pattern, keyed by "VIEWDOCLIST". Each block sits in its
                // own braces, so its command variable is out of scope in every other block.
                ACommand viewDocumentsListCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWDOCLIST.ToString());
                if (viewDocumentsListCommand != null)
                {
                    // Handlers are attached with +=. If this method ran a second time, each item
                    // would get a second handler and one click would call Execute twice.
                    mViewDocumentsListView.ItemClick += (c, e) => viewDocumentsListCommand.Execute();
                    // Property names are passed as strings. Renaming Enabled on ACommand or on the
                    // bar item would still compile, and the mismatch would only appear when the
                    // binding is created at run time.
                    mViewDocumentsListView.DataBindings.Add("Enabled", viewDocumentsListCommand, "Enabled");
                    // The Down binding is what makes the list item look pressed. Its state comes
                    // only from this command's Checked, not from the other document view items.
                    mViewDocumentsListView.DataBindings.Add("Down", viewDocumentsListCommand, "Checked");
                }
            }
            #endregion ViewDocumentsListView

            #region ViewDocumentsSmallThumb

            {
                // The small and large thumbnail commands are looked up independently. Whether
                // choosing one view clears the others is up to the commands' Checked values, which
                // the Down bindings then mirror. No exclusivity is enforced in this method.
                ACommand viewDocumentsSmallThumbCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWDOCSMALLTHUMB.ToString());
                if (viewDocumentsSmallThumbCommand != null)
                {
                    // Clicking only calls Execute. Any change to Checked that follows comes back
                    // to this item through the Down binding below, not through code in this
                    // handler.
                    mViewDocumentsSmallThumb.ItemClick += (c, e) => viewDocumentsSmallThumbCommand.Execute();
                    mViewDocumentsSmallThumb.DataBindings.Add("Enabled", viewDocumentsSmallThumbCommand, "Enabled");
                    mViewDocumentsSmallThumb.DataBindings.Add("Down", viewDocumentsSmallThumbCommand, "Checked");
                }
            }
            #endregion ViewDocumentsSmallThumb

            #region ViewDocumentsLargeThumb

            {
                // The identifier here is "VIEWDOCLARGETHUMB", the last of the four document view
                // commands (detail, list, small thumbnail, large thumbnail), each bound the same
                // way.
                ACommand viewDocumentsLargeThumbCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWDOCLARGETHUMB.ToString());
                if (viewDocumentsLargeThumbCommand != null)
                {
                    mViewDocumentsLargeThumb.ItemClick += (c, e) => viewDocumentsLargeThumbCommand.Execute();
                    mViewDocumentsLargeThumb.DataBindings.Add("Enabled", viewDocumentsLargeThumbCommand, "Enabled");
                    // Like the other document view items, this command is not added to
                    // mWindowCommandDictionary, so a lookup there by its name finds nothing.
                    mViewDocumentsLargeThumb.DataBindings.Add("Down", viewDocumentsLargeThumbCommand, "Checked");
                }
            }

            #endregion ViewDocumentsLargeThumb

            #region WindowDocuments

            {
                // VIEWDOCUMENTS is the first command here that is also registered by name. The
                // string passed to the core is the same one used as the dictionary key below.
                ACommand viewDocumentsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWDOCUMENTS.ToString());
                if (viewDocumentsCommand != null)
                {
                    mWindowDocuments.ItemClick += (c, e) => viewDocumentsCommand.Execute();
                    mWindowDocuments.DataBindings.Add("Enabled", viewDocumentsCommand, "Enabled");
                    mWindowDocuments.DataBindings.Add("Down", viewDocumentsCommand, "Checked");
                    // Registration happens only inside the null check. If the core has no command
                    // named "VIEWDOCUMENTS", the dictionary gets no entry under that key while the
                    // menu item stays unbound.
                    mWindowCommandDictionary.Add(ECommand.VIEWDOCUMENTS.ToString(), viewDocumentsCommand);
                }
            }

            #endregion WindowDocuments

            #region WindowBookmarks

            {
                // The bookmarks item follows the registered pattern: look up, click handler,
                // Enabled and Down bindings, then a dictionary entry.
                ACommand viewBookmarksCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWBOOKMARKS.ToString());
                if (viewBookmarksCommand != null)
                {
                    mWindowBookmarks.ItemClick += (c, e) => viewBookmarksCommand.Execute();
                    mWindowBookmarks.DataBindings.Add("Enabled", viewBookmarksCommand, "Enabled");
                    mWindowBookmarks.DataBindings.Add("Down", viewBookmarksCommand, "Checked");
                    // The key is "VIEWBOOKMARKS", the enum name, not the name of the
                    // mWindowBookmarks field.
                    mWindowCommandDictionary.Add(ECommand.VIEWBOOKMARKS.ToString(), viewBookmarksCommand);
                }
            }
            #endregion WindowBookmarks

            #region WindowTakeoffList

            {
                // The takeoff list item is driven by the identifier "VIEWTLP". Code reading
                // mWindowCommandDictionary must use that short string to find it.
                ACommand viewTakeoffListPaletteCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWTLP.ToString());
                if (viewTakeoffListPaletteCommand != null)
                {
                    mWindowTakeoffList.ItemClick += (c, e) => viewTakeoffListPaletteCommand.Execute();
                    mWindowTakeoffList.DataBindings.Add("Enabled", viewTakeoffListPaletteCommand, "Enabled");
                    mWindowTakeoffList.DataBindings.Add("Down", viewTakeoffListPaletteCommand, "Checked");
                    // The dictionary holds the same command object that the click handler
                    // captured, so executing it from either place acts on one instance.
                    mWindowCommandDictionary.Add(ECommand.VIEWTLP.ToString(), viewTakeoffListPaletteCommand);
                }
            }
            #endregion WindowTakeoffList

            #region WindowTools

            {
                // The tools command is bound like its neighbours but is not added to
                // mWindowCommandDictionary, so code that reads that dictionary does not see it.
                ACommand viewToolsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWTOOLS.ToString());
                if (viewToolsCommand != null)
                {
                    mWindowTools.ItemClick += (c, e) => viewToolsCommand.Execute();
                    mWindowTools.DataBindings.Add("Enabled", viewToolsCommand, "Enabled");
                    mWindowTools.DataBindings.Add("Down", viewToolsCommand, "Checked");
                }
            }
            #endregion WindowTools

            #region WindowToolBar

            {
                // The toolbar command, like the tools command above, gets a handler and bindings
                // but no dictionary entry.
                ACommand viewToolsBarCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWTOOLBAR.ToString());
                if (viewToolsBarCommand != null)
                {
                    mWindowToolBar.ItemClick += (c, e) => viewToolsBarCommand.Execute();
                    mWindowToolBar.DataBindings.Add("Enabled", viewToolsBarCommand, "Enabled");
                    mWindowToolBar.DataBindings.Add("Down", viewToolsBarCommand, "Checked");
                }
            }
            #endregion WindowToolBar

            #region WindowLayers

            {
                // Layers is one of the nine commands registered by name. The Enabled and Down
                // bindings are made before the dictionary entry is added.
                ACommand viewLayersCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWLAYERS.ToString());
                if (viewLayersCommand != null)
                {
                    mWindowLayers.ItemClick += (c, e) => viewLayersCommand.Execute();
                    mWindowLayers.DataBindings.Add("Enabled", viewLayersCommand, "Enabled");
                    mWindowLayers.DataBindings.Add("Down", viewLayersCommand, "Checked");
                    // Stored under "VIEWLAYERS" only when the core returned a command, so the
                    // key's presence shows that the lookup succeeded.
                    mWindowCommandDictionary.Add(ECommand.VIEWLAYERS.ToString(), viewLayersCommand);
                }
            }
            #endregion WindowLayers

            #region WindowProperties

            {
                // The properties command drives mWindowProperties and is registered under
                // "VIEWPROPERTIES".
                ACommand viewPropertiesCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWPROPERTIES.ToString());
                if (viewPropertiesCommand != null)
                {
                    mWindowProperties.ItemClick += (c, e) => viewPropertiesCommand.Execute();
                    mWindowProperties.DataBindings.Add("Enabled", viewPropertiesCommand, "Enabled");
                    mWindowProperties.DataBindings.Add("Down", viewPropertiesCommand, "Checked");
                    mWindowCommandDictionary.Add(ECommand.VIEWPROPERTIES.ToString(), viewPropertiesCommand);
                }
            }
            #endregion WindowProperties

            #region WindowModels

            {
                // The models command drives mWindowModels and is registered under "VIEWMODELS"
                // below.
                ACommand viewModelsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWMODELS.ToString());
                if (viewModelsCommand != null)
                {
                    mWindowModels.ItemClick += (c, e) => viewModelsCommand.Execute();
                    mWindowModels.DataBindings.Add("Enabled", viewModelsCommand, "Enabled");
                    mWindowModels.DataBindings.Add("Down", viewModelsCommand, "Checked");
                    mWindowCommandDictionary.Add(ECommand.VIEWMODELS.ToString(), viewModelsCommand);
                }
            }
            #endregion WindowModels

            #region WindowNavigator

            {
                // The navigator command drives mWindowNavigator and is registered under
                // "VIEWNAVIGATOR" below.
                ACommand viewNavigatorCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWNAVIGATOR.ToString());
                if (viewNavigatorCommand != null)
                {
                    mWindowNavigator.ItemClick += (c, e) => viewNavigatorCommand.Execute();
                    mWindowNavigator.DataBindings.Add("Enabled", viewNavigatorCommand, "Enabled");
                    mWindowNavigator.DataBindings.Add("Down", viewNavigatorCommand, "Checked");
                    mWindowCommandDictionary.Add(ECommand.VIEWNAVIGATOR.ToString(), viewNavigatorCommand);
                }
            }
            #endregion WindowNavigator

            #region WindowLabels

            {
                // VIEWLABELS drives the mViewLabels item. It is bound for Enabled and Down but is
                // not registered in the dictionary.
                ACommand viewLabelsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWLABELS.ToString());
                if (viewLabelsCommand != null)
                {
                    mViewLabels.ItemClick += (c, e) => viewLabelsCommand.Execute();
                    mViewLabels.DataBindings.Add("Enabled", viewLabelsCommand, "Enabled");
                    mViewLabels.DataBindings.Add("Down", viewLabelsCommand, "Checked");
                }
            }
            #endregion WindowLabels

            #region ViewSnapToPoint

            {
                // The snap item is driven by the command named "SNAPTOGEOMETRY". The field name
                // and the identifier differ, so a search by one name will not find the other.
                ACommand viewSnapToPointCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.SNAPTOGEOMETRY.ToString());
                if (viewSnapToPointCommand != null)
                {
                    mViewSnapToPoint.ItemClick += (c, e) => viewSnapToPointCommand.Execute();
                    mViewSnapToPoint.DataBindings.Add("Enabled", viewSnapToPointCommand, "Enabled");
                    // Down mirrors Checked, so the snap item appears pressed exactly while the
                    // command reports snapping as on.
                    mViewSnapToPoint.DataBindings.Add("Down", viewSnapToPointCommand, "Checked");
                }
            }
            #endregion ViewSnapToPoint

            #region ViewColor

            {
                // The colour, grayscale and black-and-white items each bind Down to their own
                // command's Checked. An item shows as pressed only while its own command reports
                // Checked.
                ACommand viewcolorCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWCOLOR.ToString());
                if (viewcolorCommand != null)
                {
                    mViewColor.ItemClick += (c, e) => viewcolorCommand.Execute();
                    mViewColor.DataBindings.Add("Enabled", viewcolorCommand, "Enabled");
                    mViewColor.DataBindings.Add("Down", viewcolorCommand, "Checked");
                }
            }
            #endregion ViewColor

            #region ViewGrayScale

            {
                // The grayscale command is looked up as "VIEWGRAYSCALE". Its binding does not
                // change the colour or black-and-white items.
                ACommand viewgrayscaleCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWGRAYSCALE.ToString());
                if (viewgrayscaleCommand != null)
                {
                    mViewGrayScale.ItemClick += (c, e) => viewgrayscaleCommand.Execute();
                    mViewGrayScale.DataBindings.Add("Enabled", viewgrayscaleCommand, "Enabled");
                    mViewGrayScale.DataBindings.Add("Down", viewgrayscaleCommand, "Checked");
                }
            }
            #endregion ViewGrayScale

            #region ViewBlackAndWhite

            {
                // The black-and-white command is looked up as "VIEWBLACKANDWHITE". Its binding
                // does not change the colour or grayscale items.
                ACommand viewblackandwhiteCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWBLACKANDWHITE.ToString());
                if (viewblackandwhiteCommand != null)
                {
                    mViewBlackAndWhite.ItemClick += (c, e) => viewblackandwhiteCommand.Execute();
                    mViewBlackAndWhite.DataBindings.Add("Enabled", viewblackandwhiteCommand, "Enabled");
                    mViewBlackAndWhite.DataBindings.Add("Down", viewblackandwhiteCommand, "Checked");
                }
            }
            #endregion ViewBlackAndWhite

            #region StandardViewFront

            {
                // The six face views (front, back, left, right, top, bottom) each have their own
                // STANDARD_VIEW_ command. They are bound one by one in this same pattern.
                ACommand viewStandardViewFrontCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_FRONT.ToString());
                if (viewStandardViewFrontCommand != null)
                {
                    mStandardViewFront.ItemClick += (c, e) => viewStandardViewFrontCommand.Execute();
                    mStandardViewFront.DataBindings.Add("Enabled", viewStandardViewFrontCommand, "Enabled");
                    mStandardViewFront.DataBindings.Add("Down", viewStandardViewFrontCommand, "Checked");
                }
            }
            #endregion StandardViewFront

            #region StandardViewBack

            {
                // "STANDARD_VIEW_BACK" keeps its underscores in the identifier string, because
                // ToString returns the member name exactly as written.
                ACommand viewStandardViewBackCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_BACK.ToString());
                if (viewStandardViewBackCommand != null)
                {
                    mStandardViewBack.ItemClick += (c, e) => viewStandardViewBackCommand.Execute();
                    mStandardViewBack.DataBindings.Add("Enabled", viewStandardViewBackCommand, "Enabled");
                    mStandardViewBack.DataBindings.Add("Down", viewStandardViewBackCommand, "Checked");
                }
            }
            #endregion StandardViewBack

            #region StandardViewLeft

            {
                ACommand viewStandardViewLeftCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_LEFT.ToString());
                if (viewStandardViewLeftCommand != null)
                {
                    mStandardViewLeft.ItemClick += (c, e) => viewStandardViewLeftCommand.Execute();
                    mStandardViewLeft.DataBindings.Add("Enabled", viewStandardViewLeftCommand, "Enabled");
                    mStandardViewLeft.DataBindings.Add("Down", viewStandardViewLeftCommand, "Checked");
                }
            }
            #endregion StandardViewLeft

            #region StandardViewRight

            {
                // The right view binds Down to its own command. A pressed look appears only if
                // that command sets Checked.
                ACommand viewStandardViewRightCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_RIGHT.ToString());
                if (viewStandardViewRightCommand != null)
                {
                    mStandardViewRight.ItemClick += (c, e) => viewStandardViewRightCommand.Execute();
                    mStandardViewRight.DataBindings.Add("Enabled", viewStandardViewRightCommand, "Enabled");
                    mStandardViewRight.DataBindings.Add("Down", viewStandardViewRightCommand, "Checked");
                }
            }
            #endregion StandardViewRight

            #region StandardViewTop

            {
                ACommand viewStandardViewTopCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_TOP.ToString());
                if (viewStandardViewTopCommand != null)
                {
                    mStandardViewTop.ItemClick += (c, e) => viewStandardViewTopCommand.Execute();
                    mStandardViewTop.DataBindings.Add("Enabled", viewStandardViewTopCommand, "Enabled");
                    mStandardViewTop.DataBindings.Add("Down", viewStandardViewTopCommand, "Checked");
                }
            }
            #endregion StandardViewTop

            #region StandardViewBottom

            {
                // The bottom view is the last of the six face views. The four corner views follow.
                ACommand viewStandardViewBottomCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_BOTTOM.ToString());
                if (viewStandardViewBottomCommand != null)
                {
                    mStandardViewBottom.ItemClick += (c, e) => viewStandardViewBottomCommand.Execute();
                    mStandardViewBottom.DataBindings.Add("Enabled", viewStandardViewBottomCommand, "Enabled");
                    mStandardViewBottom.DataBindings.Add("Down", viewStandardViewBottomCommand, "Checked");
                }
            }
            #endregion StandardViewBottom

            #region StandardViewFrontBottomLeft

            {
                // The corner views use identifiers such as "STANDARD_VIEW_FRONTBOTTOMLEFT", with
                // no underscores inside the corner part of the name.
                ACommand viewStandardViewFrontBottomLeftCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_FRONTBOTTOMLEFT.ToString());
                if (viewStandardViewFrontBottomLeftCommand != null)
                {
                    mStandardViewFrontBottomLeft.ItemClick += (c, e) => viewStandardViewFrontBottomLeftCommand.Execute();
                    mStandardViewFrontBottomLeft.DataBindings.Add("Enabled", viewStandardViewFrontBottomLeftCommand, "Enabled");
                    mStandardViewFrontBottomLeft.DataBindings.Add("Down", viewStandardViewFrontBottomLeftCommand, "Checked");
                }
            }
            #endregion StandardViewFrontBottomLeft

            #region StandardViewFrontBottomRight

            {
                ACommand viewStandardViewFrontBottomRightCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_FRONTBOTTOMRIGHT.ToString());
                if (viewStandardViewFrontBottomRightCommand != null)
                {
                    mStandardViewFrontBottomRight.ItemClick += (c, e) => viewStandardViewFrontBottomRightCommand.Execute();
                    mStandardViewFrontBottomRight.DataBindings.Add("Enabled", viewStandardViewFrontBottomRightCommand, "Enabled");
                    mStandardViewFrontBottomRight.DataBindings.Add("Down", viewStandardViewFrontBottomRightCommand, "Checked");
                }
            }
            #endregion StandardViewFrontBottomRight

            #region StandardViewFrontTopLeft

            {
                // The front-top-left corner view is bound the same way as the face views. If the
                // core lacks this command, the item is simply left unbound.
                ACommand viewStandardViewFrontTopLeftCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_FRONTTOPLEFT.ToString());
                if (viewStandardViewFrontTopLeftCommand != null)
                {
                    mStandardViewFrontTopLeft.ItemClick += (c, e) => viewStandardViewFrontTopLeftCommand.Execute();
                    mStandardViewFrontTopLeft.DataBindings.Add("Enabled", viewStandardViewFrontTopLeftCommand, "Enabled");
                    mStandardViewFrontTopLeft.DataBindings.Add("Down", viewStandardViewFrontTopLeftCommand, "Checked");
                }
            }
            #endregion StandardViewFrontTopLeft

            #region StandardViewFrontTopRight

            {
                // The last corner view. None of the standard view commands are added to
                // mWindowCommandDictionary.
                ACommand viewStandardViewFrontTopRightCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.STANDARD_VIEW_FRONTTOPRIGHT.ToString());
                if (viewStandardViewFrontTopRightCommand != null)
                {
                    mStandardViewFrontTopRight.ItemClick += (c, e) => viewStandardViewFrontTopRightCommand.Execute();
                    mStandardViewFrontTopRight.DataBindings.Add("Enabled", viewStandardViewFrontTopRightCommand, "Enabled");
                    mStandardViewFrontTopRight.DataBindings.Add("Down", viewStandardViewFrontTopRightCommand, "Checked");
                }
            }
            #endregion StandardViewFrontTopRight

            #region WindowWorkbook

            {
                // The workbook command drives mWindowWorkbook and is registered under
                // "VIEWWORKBOOK".
                ACommand viewWorkbookCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWWORKBOOK.ToString());
                if (viewWorkbookCommand != null)
                {
                    mWindowWorkbook.ItemClick += (c, e) => viewWorkbookCommand.Execute();
                    mWindowWorkbook.DataBindings.Add("Enabled", viewWorkbookCommand, "Enabled");
                    mWindowWorkbook.DataBindings.Add("Down", viewWorkbookCommand, "Checked");
                    // With this entry, code holding only the string "VIEWWORKBOOK" can reach the
                    // same command the menu item executes.
                    mWindowCommandDictionary.Add(ECommand.VIEWWORKBOOK.ToString(), viewWorkbookCommand);
                }
            }

            #endregion WindowWorkbook

            #region WindowSearch

            {
                // The search command drives mWindowSearch. It is the last command registered in
                // the dictionary.
                ACommand viewSearchCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWSEARCH.ToString());
                if (viewSearchCommand != null)
                {
                    mWindowSearch.ItemClick += (c, e) => viewSearchCommand.Execute();
                    mWindowSearch.DataBindings.Add("Enabled", viewSearchCommand, "Enabled");
                    mWindowSearch.DataBindings.Add("Down", viewSearchCommand, "Checked");
                    // This is the ninth and last dictionary entry that this method adds.
                    mWindowCommandDictionary.Add(ECommand.VIEWSEARCH.ToString(), viewSearchCommand);
                }
            }

            #endregion WindowSearch

            #region WindowResetLayout

            {
                // Reset layout binds only Enabled. It has no Down binding, so the command never
                // drives a pressed state on this item, and it is not registered in the dictionary.
                ACommand viewResetWindowLayoutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.VIEWRESETLAYOUT.ToString());
                if (viewResetWindowLayoutCommand != null)
                {
                    mWindowResetLayout.ItemClick += (c, e) => viewResetWindowLayoutCommand.Execute();
                    // Reset layout only takes part in enabling. Clicking it runs Execute and
                    // nothing mirrors the result back onto the item.
                    mWindowResetLayout.DataBindings.Add("Enabled", viewResetWindowLayoutCommand, "Enabled");
                }
            }

            #endregion WindowResetLayout

            #region WindowZoom

            {
                // The zoom command binds Down as well, so the zoom item shows pressed while the
                // command reports Checked.
                ACommand zoomCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.ZOOM.ToString());
                if (zoomCommand != null)
                {
                    mViewZoom.ItemClick += (c, e) => zoomCommand.Execute();
                    mViewZoom.DataBindings.Add("Enabled", zoomCommand, "Enabled");
                    mViewZoom.DataBindings.Add("Down", zoomCommand, "Checked");
                }
            }

            #endregion WindowZoom

            #region WindowZoomRect

            {
                // The zoom-rectangle command is looked up as "ZOOMRECT" and bound the same way as
                // zoom. Whether the two can both be checked depends on the commands, not on this
                // code.
                ACommand zoomRectCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.ZOOMRECT.ToString());
                if (zoomRectCommand != null)
                {
                    mZoomRect.ItemClick += (c, e) => zoomRectCommand.Execute();
                    mZoomRect.DataBindings.Add("Enabled", zoomRectCommand, "Enabled");
                    mZoomRect.DataBindings.Add("Down", zoomRectCommand, "Checked");
                }
            }

            #endregion WindowZoomRect

            #region WindowFitInWindow

            {
                // FITTOWINDOW drives mViewFitInWindow. Its Down binding shows pressed whenever
                // that command reports Checked.
                ACommand zoomToFitCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(ECommand.FITTOWINDOW.ToString());
                if (zoomToFitCommand != null)
                {
                    mViewFitInWindow.ItemClick += (c, e) => zoomToFitCommand.Execute();
                    mViewFitInWindow.DataBindings.Add("Enabled", zoomToFitCommand, "Enabled");
                    // This is the last binding. A new menu item added here would follow the same
                    // steps: look up by enum name, null check, click handler, Enabled and Down
                    // bindings, plus a dictionary entry if it must be found by name.
                    mViewFitInWindow.DataBindings.Add("Down", zoomToFitCommand, "Checked");
                }
            }

            #endregion WindowFitInWindow
        }
    }
}
