/*
 * Wraps one lazily created RichTextEditor and returns 1 or 0 for attaching it to a parent window,
 * setting read-only, ending a cell edit and disposing it.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using TextEditorNetCtrl;
using DataModal;

namespace CardModal
{
    public class FcxTextEditorObject
    {
        #region 定义
        public int GridRowHeight = 20;
        private RichTextEditor _TextEditor;
        #endregion

        /// <summary>
        /// Created on first access with the current GridRowHeight; later changes to GridRowHeight
        /// do not reach an existing editor.
        /// </summary>
        public RichTextEditor TextEditor
        {
            get
            {
                if (_TextEditor == null)
                {
                    _TextEditor = new RichTextEditor();
                    _TextEditor.g_iheight = this.GridRowHeight;
                }

                return _TextEditor;
            }
        }

        public int SetTextEditor(IntPtr handle)
        {
            try
            {
                // ToInt32 throws an OverflowException for handles that do not fit in 32 bits, and
                // the method then returns 0.
                TextEditor.pParentHandle = handle.ToInt32();
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        public int SetTextEditorReadOnly(int readOnly)
        {
            try
            {
                // Without an editor nothing is applied, but the method still returns 1.
                if (_TextEditor != null)
                {
                    _TextEditor.iReadOnly = readOnly;
                    _TextEditor.FinishEditor();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        public int ReleaseTextEditor()
        {
            try
            {
                if (_TextEditor == null)
                {
                    return 0;
                }
                _TextEditor.Dispose();
                return 1;
            }
            catch (Exception sqlExp)
            {
                throw sqlExp;
            }
            finally
            {
                // Cleared even if Dispose throws, so the next TextEditor access builds a new
                // editor.
                _TextEditor = null;
            }
        }

        public int EndTextEditorCellEdit()
        {
            try
            {
                if (_TextEditor != null)
                {
                    _TextEditor.ExitEditMode(true, true);
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
    }
}
