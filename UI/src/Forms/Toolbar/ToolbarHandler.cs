/*
 * Drives one DevExpress bar as a toolbar whose contents follow the active tool. The constructor
 * builds one layout per tool identifier, fills each with items requested from a single control
 * pool, and subscribes to tool manager, control pool and project events. When the tool manager
 * reports a tool initializing, the matching layout replaces the bar's links and becomes the active
 * layout. Later format updates from the tool manager go to that layout, and value edits in pool
 * controls go back to the tool manager. Each time a layout is shown, a bar height is computed from
 * the zoom bitmap, the item font and the bar font.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.Forms.Toolbar
{
    /// <summary>
    /// Implements IContextualToolbar; apart from Visible and Enabled, everything is driven by the
    /// events subscribed in the constructor.
    /// </summary>
    internal class ToolbarHandler : IContextualToolbar
    {
        /// <summary>
        /// The single bar that every layout is rendered into; its links are cleared before each
        /// layout is shown, so only one layout is on it at a time.
        /// </summary>
        private Bar mToolbar;
        /// <summary>
        /// Items for every layout are requested from this one pool. Its value-change and
        /// title-change events are handled once here rather than per layout.
        /// </summary>
        private ControlPool mControlPool;
        /// <summary>
        /// Keyed by the tool identifier string that arrives in ToolInitializingEventArgs.Identify.
        /// The default string comparer is case-sensitive, so an identifier must match a key such as
        /// "SELECTTOOL" exactly to get a layout.
        /// </summary>
        private Dictionary<string,ToolbarLayout> mToolbarLayoutDictionary;
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Null until a tool with a known identifier initializes, and set back to null when an
        /// unknown identifier arrives, so every handler that uses it checks for null first.
        /// </summary>
        private ToolbarLayout mActiveLayout;

        /// <summary>
        /// The order matters here: the control pool and the dictionary must both exist before
        /// InitializeToolbarLayout runs, because that method pulls items from the pool and adds
        /// layouts to the dictionary.
        /// </summary>
        public ToolbarHandler(Bar bar, ITakeoffInstance instance)
        {
            mToolbar = bar;
            mTakeoffInstance = instance;
            mControlPool = new ControlPool(mTakeoffInstance);
            mControlPool.ItemValueChanged += mControlPool_ItemValueChanged;
            mControlPool.RequestChangeTitle += mControlPool_RequestChangeTitle;
            mTakeoffInstance.TakeoffCore.ToolsManager.ToolInitializing += ToolsManager_ToolInitializing;
            mTakeoffInstance.TakeoffCore.ToolsManager.UpdateUI += ToolsManager_UpdateUI;
            mToolbarLayoutDictionary = new Dictionary<string, ToolbarLayout>();
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Closed += ProjectEventManager_Closed;
            InitializeToolbarLayout();
        }

        /// <summary>
        /// Handles project close by sending a ZoomPercentage format for the Zoom control with a
        /// null value through the same UpdateItem path the tool manager uses. If no layout is
        /// active, nothing happens.
        /// </summary>
        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            if(mActiveLayout!=null)
            {
                ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.ZoomPercentage, ContextualToolbarControlIdentify.Zoom,null);
                mActiveLayout.UpdateItem(format);
            }
        }

        /// <summary>
        /// A pool control can ask for the toolbar title to change; the new title becomes the active
        /// layout's DisplayName. With no active layout, the request is dropped.
        /// </summary>
        private void mControlPool_RequestChangeTitle(object sender, RequestChangeTitleEventArgs e)
        {
            if (mActiveLayout != null)
            {
                mActiveLayout.DisplayName = e.Title;
            }
        }
        /// <summary>
        /// The tool manager pushes a ToolbarFormat describing which control to update; the active
        /// layout applies it. Updates arriving while no layout is active are discarded.
        /// </summary>
        private void ToolsManager_UpdateUI(object sender, ToolbarFormat e)
        {
            if (mActiveLayout != null)
            {
                mActiveLayout.UpdateItem(e);
            }
        }

        /// <summary>
        /// Every tool start replaces the active layout with SetToolbarLayout's result. An unknown
        /// identifier returns null, which leaves the bar's existing links in place but stops
        /// updates and title changes until a known tool starts.
        /// </summary>
        private void ToolsManager_ToolInitializing(object sender, ToolInitializingEventArgs e)
        {            
            mActiveLayout = SetToolbarLayout(e.Identify);             
        }

        /// <summary>
        /// Edits made in any pool control are passed unchanged to the tool manager; the handler
        /// does not touch the layouts.
        /// </summary>
        private void mControlPool_ItemValueChanged(object sender, ItemValueChangeEventArgs e)
        {
            mTakeoffInstance.TakeoffCore.ToolsManager.ContextualToolbarValueChanged(e);
        }

        /// <summary>
        /// Passes straight through to the bar's own Visible flag.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mToolbar.Visible;
            }
            set
            {
                mToolbar.Visible = value;
            }
        }
        /// <summary>
        /// Enabled is read and written on the control returned by GetBarControl, not on the Bar
        /// object itself.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return mToolbar.GetBarControl().Enabled;
            }
            set
            {
                mToolbar.GetBarControl().Enabled = value;
            }
        }

        /// <summary>
        /// Looks up the layout for a tool identifier. When it is found, the bar's links are
        /// cleared, the layout is shown with a freshly computed height, and the layout is returned.
        /// For example, "PANTOOL" clears the bar and shows a layout with no items, while an
        /// identifier not in the dictionary returns null and leaves the bar unchanged.
        /// </summary>
        private ToolbarLayout SetToolbarLayout(String layoutName)
        {
            ToolbarLayout toolbarLayout;
            bool containsKey = mToolbarLayoutDictionary.TryGetValue(layoutName, out toolbarLayout);
            if (containsKey)
            {
                // Clearing first keeps the previous tool's items from staying next to the new
                // layout's items.
                mToolbar.ClearLinks();
                toolbarLayout.showToolbar(mToolbar,CalToolBarHeight());
                return toolbarLayout;
            }
            return null;
            
        }

        /// <summary>
        /// Builds every layout once, at construction time. Dictionary.Add throws on a duplicate
        /// key, so each key must be unique and this method must not run twice on the same
        /// dictionary. Each layout gets its key and a resource string as its display name. Layouts
        /// that receive no items, such as pan, zoom and orbit, produce an empty bar when their tool
        /// starts.
        /// </summary>
        private void InitializeToolbarLayout()
        {
            // The select layout carries the most items: the position and size fields, then layer,
            // calculation, floor-level filter and cutout controls.
            ToolbarLayout layout = new ToolbarLayout("SELECTTOOL", Resources.STR_SELECT);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetZ), ContextualToolbarControlIdentify.OffsetZ);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Height), ContextualToolbarControlIdentify.Height);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetX), ContextualToolbarControlIdentify.OffsetX);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Depth), ContextualToolbarControlIdentify.Depth);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetY), ContextualToolbarControlIdentify.OffsetY);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Width), ContextualToolbarControlIdentify.Width);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Angle), ContextualToolbarControlIdentify.Angle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.MemberLayers), ContextualToolbarControlIdentify.MemberLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.PlanLayers), ContextualToolbarControlIdentify.PlanLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.CalculationContext), ContextualToolbarControlIdentify.CalculationContext);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.IgnoreAboveFFL), ContextualToolbarControlIdentify.IgnoreAboveFFL);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.IgnoreBelowFFL), ContextualToolbarControlIdentify.IgnoreBelowFFL);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.IntersectWholeMember), ContextualToolbarControlIdentify.IntersectWholeMember);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SetCutout), ContextualToolbarControlIdentify.SetCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.AddCutout), ContextualToolbarControlIdentify.AddCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.RemoveCutout), ContextualToolbarControlIdentify.RemoveCutout);

            // The dictionary key repeats the name passed to the ToolbarLayout constructor, and it
            // is this key, not the layout's name, that SetToolbarLayout matches against.
            mToolbarLayoutDictionary.Add("SELECTTOOL", layout);

            // The pan tool gets a layout with no items, so selecting it clears the bar.
            layout = new ToolbarLayout("PANTOOL", Resources.STR_PAN);
            mToolbarLayoutDictionary.Add("PANTOOL", layout);

            // The stamp layout starts with the selected-item text, followed by the same size,
            // offset, angle and member layer fields that the callout and text layouts use.
            layout = new ToolbarLayout("STAMPTOOL", Resources.STR_STAMP);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SelectedItemText), ContextualToolbarControlIdentify.SelectedItemText);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Height), ContextualToolbarControlIdentify.Height);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetX), ContextualToolbarControlIdentify.OffsetX);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetZ), ContextualToolbarControlIdentify.OffsetZ);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetY), ContextualToolbarControlIdentify.OffsetY);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Width), ContextualToolbarControlIdentify.Width);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Angle), ContextualToolbarControlIdentify.Angle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.MemberLayers), ContextualToolbarControlIdentify.MemberLayers);
            mToolbarLayoutDictionary.Add("STAMPTOOL", layout);

            // The callout layout puts the callout text item first and adds Depth, which the stamp
            // layout leaves out.
            layout = new ToolbarLayout("CALLOUTTOOL", Resources.STR_CALLOUT);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.CalloutText), ContextualToolbarControlIdentify.CalloutText);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Height), ContextualToolbarControlIdentify.Height);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetX), ContextualToolbarControlIdentify.OffsetX);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetZ), ContextualToolbarControlIdentify.OffsetZ);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Depth), ContextualToolbarControlIdentify.Depth);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetY), ContextualToolbarControlIdentify.OffsetY);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Width), ContextualToolbarControlIdentify.Width);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Angle), ContextualToolbarControlIdentify.Angle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.MemberLayers), ContextualToolbarControlIdentify.MemberLayers);
            mToolbarLayoutDictionary.Add("CALLOUTTOOL", layout);

            // The text tool layout has the callout's dimension fields but no leading text item.
            layout = new ToolbarLayout("TEXTTOOL", Resources.STR_TEXTTOOL);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Height), ContextualToolbarControlIdentify.Height);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetX), ContextualToolbarControlIdentify.OffsetX);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetZ), ContextualToolbarControlIdentify.OffsetZ);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Depth), ContextualToolbarControlIdentify.Depth);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetY), ContextualToolbarControlIdentify.OffsetY);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Width), ContextualToolbarControlIdentify.Width);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Angle), ContextualToolbarControlIdentify.Angle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.MemberLayers), ContextualToolbarControlIdentify.MemberLayers);
            mToolbarLayoutDictionary.Add("TEXTTOOL", layout);

            // The zoom, zoom-rectangle, turntable and orbit view tools all get layouts with no
            // items.
            layout = new ToolbarLayout("ZOOMTOOL", Resources.STR_ZOOM);
            mToolbarLayoutDictionary.Add("ZOOMTOOL", layout);

            layout = new ToolbarLayout("ZOOMRECTTOOL", Resources.STR_ZOOMRECT);
            mToolbarLayoutDictionary.Add("ZOOMRECTTOOL", layout);

            layout = new ToolbarLayout("TURNTABLETOOL", Resources.STR_TURNTABLE);
            mToolbarLayoutDictionary.Add("TURNTABLETOOL", layout);

            layout = new ToolbarLayout("ORBITTOOL", Resources.STR_ORBIT);
            mToolbarLayoutDictionary.Add("ORBITTOOL", layout);

            // The line shape layout starts with LineStartAngle and has no Angle or MemberLayers
            // item, unlike the text-like layouts above.
            layout = new ToolbarLayout("LINESHAPETOOL", Resources.STR_SHAPELINE);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.LineStartAngle), ContextualToolbarControlIdentify.LineStartAngle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Height), ContextualToolbarControlIdentify.Height);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetX), ContextualToolbarControlIdentify.OffsetX);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetZ), ContextualToolbarControlIdentify.OffsetZ);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Depth), ContextualToolbarControlIdentify.Depth);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.OffsetY), ContextualToolbarControlIdentify.OffsetY);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.Width), ContextualToolbarControlIdentify.Width);
            mToolbarLayoutDictionary.Add("LINESHAPETOOL", layout);

            // The search and model takeoff tools get layouts with no items.
            layout = new ToolbarLayout("SEARCHTAKEOFFTOOL", Resources.STR_SEARCHTAKEOFF);
            mToolbarLayoutDictionary.Add("SEARCHTAKEOFFTOOL", layout);

            layout = new ToolbarLayout("MODELTAKEOFFTOOL", Resources.STR_MODELTAKEOFF);
            mToolbarLayoutDictionary.Add("MODELTAKEOFFTOOL", layout);

            // The single-click auto takeoff layout leads with the TakeoffTool item and combines
            // the height, layer, cutout and calculation items.
            layout = new ToolbarLayout("SINGLECLICKAUTOTAKEOFFTOOL", Resources.STR_SINGLECLICKAUTOTAKEOFF);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffTool), ContextualToolbarControlIdentify.TakeoffTool);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SetCutout), ContextualToolbarControlIdentify.SetCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.AddCutout), ContextualToolbarControlIdentify.AddCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.RemoveCutout), ContextualToolbarControlIdentify.RemoveCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.PlanLayers), ContextualToolbarControlIdentify.PlanLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.CalculationContext), ContextualToolbarControlIdentify.CalculationContext);
            mToolbarLayoutDictionary.Add("SINGLECLICKAUTOTAKEOFFTOOL", layout);

            // The linear takeoff layout holds only takeoff height and slave layers.
            layout = new ToolbarLayout("LINEARTAKEOFFTOOL", Resources.STR_TAKEOFFPOLYLINELINEAR);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            mToolbarLayoutDictionary.Add("LINEARTAKEOFFTOOL", layout);

            // This layout uses the same display string as the linear takeoff layout but is
            // registered under its own key. It adds the two- and three-point polyline and
            // rectangle choices before height and layers.
            layout = new ToolbarLayout("POLYLINEINPUTTOOL", Resources.STR_TAKEOFFPOLYLINELINEAR);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TwoPointPolyline), ContextualToolbarControlIdentify.TwoPointPolyline);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.ThreePointPolyline), ContextualToolbarControlIdentify.ThreePointPolyline);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TwoPointRectangle), ContextualToolbarControlIdentify.TwoPointRectangle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.ThreePointRectangle), ContextualToolbarControlIdentify.ThreePointRectangle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            mToolbarLayoutDictionary.Add("POLYLINEINPUTTOOL", layout);

            // The rectangle linear layout offers only the rectangle choices from the polyline
            // input layout, plus height and layers.
            layout = new ToolbarLayout("RECTANGLELINEARTAKEOFFTOOL", Resources.STR_TAKEOFFRECTANGLELINEAR);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TwoPointRectangle), ContextualToolbarControlIdentify.TwoPointRectangle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.ThreePointRectangle), ContextualToolbarControlIdentify.ThreePointRectangle);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            mToolbarLayoutDictionary.Add("RECTANGLELINEARTAKEOFFTOOL", layout);

            // The area takeoff layout extends the linear set with the three cutout controls.
            layout = new ToolbarLayout("AREATAKEOFFTOOL", Resources.STR_TAKEOFFPOLYLINEAREA);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SetCutout), ContextualToolbarControlIdentify.SetCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.AddCutout), ContextualToolbarControlIdentify.AddCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.RemoveCutout), ContextualToolbarControlIdentify.RemoveCutout);
            mToolbarLayoutDictionary.Add("AREATAKEOFFTOOL", layout);

            // The polyline area layout adds the area-specific two- and three-point polyline
            // choices ahead of the area takeoff items.
            layout = new ToolbarLayout("POLYLINEAREATAKEOFFTOOL", Resources.STR_TAKEOFFPOLYLINEAREA);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TwoPointAreaPolyline), ContextualToolbarControlIdentify.TwoPointAreaPolyline);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.ThreePointAreaPolyline), ContextualToolbarControlIdentify.ThreePointAreaPolyline);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SetCutout), ContextualToolbarControlIdentify.SetCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.AddCutout), ContextualToolbarControlIdentify.AddCutout);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.RemoveCutout), ContextualToolbarControlIdentify.RemoveCutout);
            mToolbarLayoutDictionary.Add("POLYLINEAREATAKEOFFTOOL", layout);

            // The count layout pairs height and slave layers with plan layers and calculation
            // context.
            layout = new ToolbarLayout("COUNTTAKEOFFTOOL", Resources.STR_TAKEOFFCOUNT);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.TakeoffHeight), ContextualToolbarControlIdentify.TakeoffHeight);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.SlaveLayers), ContextualToolbarControlIdentify.SlaveLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.PlanLayers), ContextualToolbarControlIdentify.PlanLayers);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.CalculationContext), ContextualToolbarControlIdentify.CalculationContext);
            mToolbarLayoutDictionary.Add("COUNTTAKEOFFTOOL", layout);

            // The two back-out layouts share a display string; the plain one is empty, and the
            // polyline one offers line and point back-out.
            layout = new ToolbarLayout("BACKOUTTOOL", Resources.STR_TAKEOFFPOLYLINEBACKOUT);
            mToolbarLayoutDictionary.Add("BACKOUTTOOL", layout);

            layout = new ToolbarLayout("POLYLINEBACKOUTTOOL", Resources.STR_TAKEOFFPOLYLINEBACKOUT);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.LineBackOut), ContextualToolbarControlIdentify.LineBackOut);
            layout.addToolbarItem(mControlPool.GetBarItem(ContextualToolbarControlIdentify.PointBackOut), ContextualToolbarControlIdentify.PointBackOut);
            mToolbarLayoutDictionary.Add("POLYLINEBACKOUTTOOL", layout);
        }

        /// <summary>
        /// Returns the largest of three heights plus 6: the Zoom bitmap height, the bar items' font
        /// height and the bar font height. For example, bitmap 16, item font 13 and bar font 15
        /// give 16 + 6 = 22, while bitmap 16, item font 18 and bar font 17 give 18 + 6 = 24.
        /// </summary>
        private int CalToolBarHeight()
        {
            System.Drawing.Bitmap zoomBitMap = Autodesk.Takeoff.UI.Properties.Resources.Zoom;
            int bitMapHeight = 0;
            // When the Zoom resource bitmap is unavailable, 24 is used as the icon height instead.
            if (zoomBitMap != null)
            {
                bitMapHeight = zoomBitMap.Height;               
            }
            else
            {
                bitMapHeight = 24;
            }

            int fontHeight = 0;
            int barHeight = 0;
            // Without a bar, both font heights stay 0, so the result is just the bitmap height
            // plus 6, for example 24 + 6 = 30.
            if (mToolbar != null)
            {
                fontHeight = mToolbar.Manager.GetController().AppearancesBar.ItemsFont.Height;
                barHeight = mToolbar.Manager.GetController().AppearancesBar.Bar.FontHeight;
            }
            int actualHeight = 0;
            // The nested comparison picks the maximum of the three values. On ties it keeps the
            // earlier candidate, which gives the same number.
            if (bitMapHeight >= fontHeight)
            {
                actualHeight = bitMapHeight >= barHeight ? bitMapHeight : barHeight;
            }
            else
            {
                actualHeight = fontHeight >= barHeight ? fontHeight : barHeight;
            }
            // The 6 is added on top of the tallest element, so the bar is never exactly as tall as
            // its largest content.
            return actualHeight+6;
        }
    }

}
