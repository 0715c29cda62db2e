// Stand-in for the Infragistics.Win library (shared types of the vendor's WinForms controls), which
// cannot be had here: only the members CardModal calls, written from its callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum TextTrimming { Default, EllipsisWord }
    /// <summary>
    /// Colours and text trimming the grid paints with; Color.Empty means the grid's default.
    /// </summary>
    public class Appearance { public Color BackColor { get; set; } public TextTrimming TextTrimming { get; set; } }
    /// <summary>
    /// In-place cell editor: a TextBox the grid places over the cell it edits. While an edit is in
    /// progress ExitHandler ends it (the grid sets it); one editor can serve several grids in turn.
    /// </summary>
    public class EmbeddableEditorBase : IDisposable
    {
        private TextBox _Box;
        internal Func<bool, bool> ExitHandler;
        internal EmbeddableEditorBase() { }
        internal TextBox Box
        {
            get
            {
                if (_Box == null || _Box.IsDisposed) _Box = new EditBox();
                return _Box;
            }
        }
        internal bool Editing { get { return ExitHandler != null; } }
        internal virtual bool EditorReadOnly { get { return false; } }
        internal virtual int MinHeight { get { return 0; } }
        /// <summary>
        /// Ends the edit in progress, writing the text to the cell when applyChanges; false when none.
        /// </summary>
        public virtual bool ExitEditMode(bool forceExit, bool applyChanges)
        {
            return ExitHandler != null && ExitHandler(applyChanges);
        }
        public virtual void Dispose()
        {
            ExitEditMode(true, true);
            if (_Box != null) _Box.Dispose();
            _Box = null;
        }
        /// <summary>
        /// A multi-line TextBox without its own context menu, so a right click reaches the grid.
        /// </summary>
        private class EditBox : TextBox
        {
            public EditBox()
            {
                Multiline = true;
                BorderStyle = BorderStyle.None;
            }
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x7B) return;   // WM_CONTEXTMENU
                base.WndProc(ref m);
            }
        }
    }
}
