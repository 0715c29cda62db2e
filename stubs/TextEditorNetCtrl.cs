// Stand-in for the TextEditorNetCtrl library (the rich-text cell editor), which cannot be had here:
// an in-place cell editor on a TextBox with only the members CardModal calls. It edits plain text,
// which has no special signs (engineering symbols and the like).
using System;
using System.Windows.Forms;

namespace TextEditorNetCtrl
{
    public class RichTextEditor : Infragistics.Win.EmbeddableEditorBase
    {
        /// <summary>
        /// Row height: the editing box is at least this high.
        /// </summary>
        public int g_iheight { get; set; }
        /// <summary>
        /// Handle of the window that owns the editor (the card table).
        /// </summary>
        public int pParentHandle { get; set; }
        /// <summary>
        /// 1 makes the editor read-only once FinishEditor applies it.
        /// </summary>
        public int iReadOnly { get; set; }
        /// <summary>
        /// The text being edited; setting it replaces the text of the edit in progress.
        /// </summary>
        public object Value
        {
            get { return Editing ? Box.Text : null; }
            set { if (Editing) Box.Text = value == null ? "" : value.ToString(); }
        }
        internal override bool EditorReadOnly { get { return iReadOnly == 1; } }
        internal override int MinHeight { get { return g_iheight; } }

        /// <summary>
        /// Ends the edit in progress and applies iReadOnly.
        /// </summary>
        public void FinishEditor()
        {
            ExitEditMode(true, true);
            Box.ReadOnly = iReadOnly == 1;
        }
        public void Copy()
        {
            if (Editing && Box.SelectionLength > 0) Clipboard.SetDataObject(Box.SelectedText);
        }
        public void Cut()
        {
            if (!Editing || Box.ReadOnly || Box.SelectionLength == 0) return;
            Copy();
            Box.SelectedText = "";
        }
        public void Paste()
        {
            if (!Editing || Box.ReadOnly) return;
            IDataObject dataObj = Clipboard.GetDataObject();
            if (dataObj != null && dataObj.GetDataPresent(DataFormats.Text))
            {
                Box.SelectedText = (string)dataObj.GetData(DataFormats.UnicodeText);
            }
        }
        public void SelectAllTxt()
        {
            if (Editing) Box.SelectAll();
        }
        /// <summary>
        /// Puts text at the caret in place of the selection.
        /// </summary>
        public void UpdCurEditorBoxbyKdb(string text)
        {
            if (Editing && !Box.ReadOnly) Box.SelectedText = text;
        }
        /// <summary>
        /// Whether the separator at index ends a line; it always does in plain text.
        /// </summary>
        public void CheckContentValidity(string text, int index, string separator, ref int textType, ref bool result)
        {
            result = true;
        }
        /// <summary>
        /// Length of the special-sign markup in text: none in plain text.
        /// </summary>
        public void IsHasSpeText(string text, ref int length)
        {
            length = 0;
        }
        public void FindString(string text, string find, ref bool found)
        {
            found = text != null && find != null && text.IndexOf(find) >= 0;
        }
    }
}
