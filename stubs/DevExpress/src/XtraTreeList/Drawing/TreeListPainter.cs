// Stand-in for the third-party UI library (DevExpress.XtraTreeList.Drawing and
// .StyleFormatConditions, and DevExpress.Data): written from its callers in this repository,
// built on System.Windows.Forms.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Drawing
{
    /// <summary>
    /// Paints a tree list plainly from its layout: rows of cells with text, expand buttons,
    /// grid lines, headers and the focus frame, raising the custom draw events on the way.
    /// </summary>
    internal static class TreeListPainter
    {
        private static readonly ObjectPainter mHeaderPainter = new ObjectPainter();

        public static void Paint(TreeList tl, Graphics g)
        {
            TreeListViewInfo vi = tl.ViewInfo;
            using (GraphicsCache cache = new GraphicsCache(g))
            {
                // Everything is painted with plain fills, system pens and TextRenderer. DevExpress
                // paints through its skin and look-and-feel painters, so colours and shapes differ
                // from the real control.
                g.FillRectangle(tl.Appearance.Row.GetBackBrush(cache), tl.ClientRectangle);
                foreach (RowInfo row in vi.RowsInfo)
                {
                    if (!row.SelectImageBounds.IsEmpty)
                    {
                        tl.RaiseCustomDrawNodeImages(new CustomDrawNodeImagesEventArgs(cache, row.SelectImageBounds, tl.Appearance.Row, row.Node,
                            row.SelectImageIndex, row.StateImageIndex, row.SelectImageBounds, row.StateImageBounds, row.SelectImageLocation, row.StateImageLocation));
                    }
                    foreach (CellInfo cell in row) DrawCell(tl, cache, row.Node, cell);
                    if (vi.IndicatorWidth > 0) DrawIndicator(tl, cache, row);
                    if (tl.OptionsView.ShowButtons && row.Node.HasChildren) DrawButton(tl, cache, row);
                    if (tl.OptionsView.ShowHorzLines)
                    {
                        g.DrawLine(SystemPens.ControlLight, row.Bounds.Left, row.Bounds.Bottom - 1, row.Bounds.Right, row.Bounds.Bottom - 1);
                    }
                }
                foreach (ColumnInfo ci in vi.ColumnsInfo) DrawHeader(tl, cache, ci, HitInfoType.Column);
                if (vi.IndicatorWidth > 0)
                {
                    ColumnInfo corner = new ColumnInfo(null, new Rectangle(0, 0, vi.IndicatorWidth, vi.ColumnPanelHeight), ObjectState.Normal, tl.Appearance.HeaderPanel);
                    DrawHeader(tl, cache, corner, HitInfoType.ColumnButton);
                }
                Rectangle panel = vi.ViewRects.ColumnPanel;
                int behind = vi.ColumnsWidth - tl.LeftCoord;
                if (behind < panel.Right)
                {
                    ColumnInfo empty = new ColumnInfo(null, new Rectangle(behind, 0, panel.Right - behind, panel.Height), ObjectState.Normal, tl.Appearance.HeaderPanel);
                    DrawHeader(tl, cache, empty, HitInfoType.BehindColumn);
                }
                RowInfo focusedRow = tl.FocusedNode == null ? null : vi.RowsInfo[tl.FocusedNode];
                CellInfo focusedCell = focusedRow == null || tl.FocusedColumn == null ? null : focusedRow[tl.FocusedColumn];
                if (tl.OptionsView.ShowFocusedFrame && focusedCell != null && tl.Focused)
                {
                    XPaint.Graphics.DrawFocusRectangle(g, focusedCell.Bounds, tl.Appearance.Row.ForeColor, tl.Appearance.Row.BackColor);
                }
                if (tl.Handler.Data.DragMaster.IsDragging) g.DrawImage(tl.Handler.Data.DragMaster.Image, tl.Handler.Data.DragMaster.ClientLocation);
                // Every border style other than NoBorder is drawn here as the same one-pixel dark
                // frame. DevExpress draws the border according to the chosen style.
                if (tl.BorderStyle != DevExpress.XtraEditors.Controls.BorderStyles.NoBorder)
                {
                    g.DrawRectangle(SystemPens.ControlDark, 0, 0, tl.Width - 1, tl.Height - 1);
                }
            }
        }

        /// <summary>Raises CustomDrawColumnHeader; unless handled, paints the header, its caption and its sort shape.</summary>
        public static void DrawHeader(TreeList tl, GraphicsCache cache, ColumnInfo ci, HitInfoType columnType)
        {
            HeaderObjectInfoArgs info = new HeaderObjectInfoArgs();
            info.Bounds = ci.Bounds;
            info.State = ci.State;
            info.Cache = cache;
            info.HeaderPosition = HeaderPositionKind.Center;
            Rectangle sortShape = new Rectangle(ci.Bounds.Right - 14, ci.Bounds.Y + (ci.Bounds.Height - 10) / 2, 10, 10);
            if (ci.Column != null)
            {
                info.Caption = ci.Column.Caption;
                info.SortOrder = ci.Column.SortOrder;
                info.SortShape = sortShape;
                info.Appearance = ci.Appearance;
            }
            CustomDrawColumnHeaderEventArgs e = new CustomDrawColumnHeaderEventArgs(cache, ci.Appearance, ci.Column, columnType, info, mHeaderPainter, sortShape);
            tl.RaiseCustomDrawColumnHeader(e);
            if (e.Handled) return;
            mHeaderPainter.DrawObject(info);
        }

        private static void DrawCell(TreeList tl, GraphicsCache cache, TreeListNode node, CellInfo cell)
        {
            AppearanceObject appearance = CellStyle.GetAppearance(tl, node, cell.Column);
            CustomDrawNodeCellEventArgs e = new CustomDrawNodeCellEventArgs(cache, cell.Bounds, appearance, node, cell.Column, tl.GetCellDisplayText(node, cell.Column));
            e.EditViewInfo = cell.EditViewInfo;
            tl.RaiseCustomDrawNodeCell(e);
            if (e.Handled) return;
            if (appearance.BackColor.A > 0) cache.Graphics.FillRectangle(appearance.GetBackBrush(cache), cell.Bounds);
            HorzAlignment alignment = cell.Column.AppearanceCell.TextOptions.HAlignment;
            TextRenderer.DrawText(cache.Graphics, e.CellText, appearance.Font, Rectangle.Inflate(cell.Bounds, -2, 0), appearance.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
                (alignment == HorzAlignment.Far ? TextFormatFlags.Right : alignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
            if (tl.OptionsView.ShowVertLines)
            {
                cache.Graphics.DrawLine(SystemPens.ControlLight, cell.Bounds.Right - 1, cell.Bounds.Top, cell.Bounds.Right - 1, cell.Bounds.Bottom);
            }
        }

        private static void DrawIndicator(TreeList tl, GraphicsCache cache, RowInfo row)
        {
            CustomDrawNodeIndicatorEventArgs e = new CustomDrawNodeIndicatorEventArgs(cache, row.IndicatorBounds, tl.Appearance.HeaderPanel, row.Node);
            tl.RaiseCustomDrawNodeIndicator(e);
            if (e.Handled) return;
            HeaderObjectInfoArgs info = new HeaderObjectInfoArgs();
            info.Bounds = row.IndicatorBounds;
            info.Cache = cache;
            mHeaderPainter.DrawObject(info);
        }

        private static void DrawButton(TreeList tl, GraphicsCache cache, RowInfo row)
        {
            CustomDrawNodeButtonEventArgs e = new CustomDrawNodeButtonEventArgs(cache, row.ButtonBounds, tl.Appearance.Row, row.Node);
            tl.RaiseCustomDrawNodeButton(e);
            if (e.Handled) return;
            Rectangle r = row.ButtonBounds;
            cache.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            int middle = r.Y + r.Height / 2;
            cache.Graphics.DrawLine(SystemPens.ControlText, r.X + 2, middle, r.Right - 3, middle);
            if (!row.Node.Expanded)
            {
                int center = r.X + r.Width / 2;
                cache.Graphics.DrawLine(SystemPens.ControlText, center, r.Y + 2, center, r.Bottom - 3);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    /// <summary>
    /// Chooses the appearance of a cell from the focus and selection state (selected rows in the selected-row
    /// appearance, or the hide-selection one while the tree list has no focus), then lets NodeCellStyle change it.
    /// </summary>
    internal static class CellStyle
    {
        public static AppearanceObject GetAppearance(TreeList tl, TreeListNode node, TreeListColumn column)
        {
            AppearanceObject source = tl.Appearance.Row;
            bool focusedRow = node == tl.FocusedNode;
            AppearanceObject result = new AppearanceObject(source.ForeColor, source.BackColor);
            result.Font = source.Font;
            AppearanceObject selected = tl.ContainsFocus ? tl.Appearance.SelectedRow : tl.Appearance.HideSelectionRow;
            // The focused cell gets the fixed system highlight colours in this stub, and the
            // focused row gets the selected-row colours. DevExpress instead uses the tree list's
            // own FocusedCell and FocusedRow appearances.
            if (focusedRow && column == tl.FocusedColumn && tl.OptionsSelection.EnableAppearanceFocusedCell)
            {
                result.ForeColor = SystemColors.HighlightText;
                result.BackColor = SystemColors.Highlight;
            }
            else if ((focusedRow && tl.OptionsSelection.EnableAppearanceFocusedRow) || (tl.OptionsSelection.MultiSelect && tl.Selection.Contains(node)))
            {
                result.ForeColor = selected.ForeColor;
                result.BackColor = selected.BackColor;
            }
            tl.RaiseNodeCellStyle(new GetCustomNodeCellStyleEventArgs(node, column, result));
            return result;
        }
    }
}

namespace DevExpress.Data
{
    /// <summary>Compares two cell values for sorting: numbers as numbers, other values by their text.</summary>
    internal static class ValueComparer
    {
        public static int Compare(object value1, object value2)
        {
            if (value1 == null || value2 == null) return value1 == null ? (value2 == null ? 0 : -1) : 1;
            if (value1.GetType() == value2.GetType() && value1 is IComparable) return ((IComparable)value1).CompareTo(value2);
            double number1;
            double number2;
            if (double.TryParse(value1.ToString(), out number1) && double.TryParse(value2.ToString(), out number2)) return number1.CompareTo(number2);
            return string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
        }
    }
}
