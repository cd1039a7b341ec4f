/*
 * Makes the tree list's in-place text editor grow with its content and adjusts arrow-key handling
 * while editing. ApplyTo subscribes to the tree list's ShownEditor and EditorKeyDown events, and
 * ReleaseFrom removes the same handlers. Each time an editor is shown, the handler stores the tree
 * list and the editor's initial width in fields and attaches mEditor_ChangingValue. That handler
 * reads both fields to resize the editor on every value change.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    internal class DynamicEditorWidthVisitor : IFunctor<TreeList>
    {
        private ContentBrowserTreeList mTreeList = null;
        private int mOriginalEditorWidth = 0;

        #region private method

        private void mTreeList_EditorKeyDown(object sender, KeyEventArgs e)
        {
            TreeList treeList = sender as TreeList;
            TextEdit textEdit = treeList.ActiveEditor as TextEdit;
            if (textEdit == null)
            {
                return;
            }

            // Left only drops the selection and is not marked handled, so the caret still moves as
            // usual. Right with a selection collapses it to the end of the text and is marked
            // handled, so the caret does not move one more position.
            if (e.KeyCode == Keys.Left)
            {
                textEdit.SelectionLength=0;
            }
            else if (e.KeyCode == Keys.Right && textEdit.SelectionLength>0)
            {
                textEdit.SelectionLength = 0;
                textEdit.SelectionStart = textEdit.Text.Length;
                e.Handled = true;
            }
        }

        private void mTreeList_ShownEditor(object sender, EventArgs e)
        {
            mTreeList= sender as ContentBrowserTreeList;
            mOriginalEditorWidth = mTreeList.ActiveEditor.Width;

            mTreeList.ActiveEditor.BorderStyle = BorderStyles.Simple;
            mTreeList.ActiveEditor.EditValueChanging += new ChangingEventHandler(mEditor_ChangingValue);

        }
        private void mEditor_ChangingValue(object sender, ChangingEventArgs e)
        {
            TextEdit editor = sender as TextEdit;
            if (editor == null)
            {
                return;
            }

            string valueText = e.NewValue as string;
            using (Graphics g = editor.CreateGraphics())
            {
                SizeF measureSize;
                if (valueText != null)
                {
                    measureSize = g.MeasureString(valueText, editor.Font);
                    // Width is the measured text plus 10 pixels, capped so the editor stops 10
                    // pixels short of the tree list's right edge and never narrower than when
                    // shown. For example, with tree width 300 and editor Left 100, text measuring
                    // 250 gives 260, capped to 190, while text measuring 40 gives 50, raised to an
                    // original width of 120.
                    int widthText =(int)measureSize.Width + 10;

                    if (widthText > mTreeList.Width - editor.Left-10)
                    {
                        editor.Width = mTreeList.Width - editor.Left-10;
                        
                    }
                    else
                    {
                        editor.Width = widthText;
                    }
                    if(editor.Width<mOriginalEditorWidth)
                    {
                        editor.Width=mOriginalEditorWidth;
                    }
                    // Sets the caret to 0 and back to its saved position, leaving it where it was
                    // after the width change.
                    int startPos = editor.SelectionStart;
                    editor.SelectionStart = 0;
                    editor.SelectionStart = startPos;
                  
                    if (mTreeList != null)
                    {
                        mTreeList.Refresh();
                    }
                }
            }
        }
        #endregion

        #region IFunctor<TreeList> Members

        /// <summary>
        /// ApplyTo TreeList. Do not use virtual
        /// </summary>
        /// <param name="treeList">TreeList</param>
        public void ApplyTo(TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.EditorKeyDown += new KeyEventHandler(mTreeList_EditorKeyDown);
                treeList.ShownEditor += new EventHandler(mTreeList_ShownEditor);
            }
        }

        /// <summary>
        /// ReleaseFrom TreeList. Do not use virtual
        /// </summary>
        /// <param name="treeList">TreeList</param>
        public void ReleaseFrom(TreeList treeList)
        {
            if(treeList!=null)
            {
                treeList.EditorKeyDown -= new KeyEventHandler(mTreeList_EditorKeyDown);
                treeList.ShownEditor -= new EventHandler(mTreeList_ShownEditor);
            }
           
        }
        #endregion
    }
}
