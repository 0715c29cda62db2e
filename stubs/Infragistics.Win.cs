// Stand-in for the Infragistics.Win library (shared types of the vendor's WinForms controls), which
// cannot be had here: only the members CardModal calls, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum TextTrimming { Default, EllipsisWord }
    public class Appearance { public Color BackColor { get; set; } public TextTrimming TextTrimming { get; set; } }
    public abstract class EmbeddableEditorBase : IDisposable
    {
        public virtual bool ExitEditMode(bool forceExit, bool applyChanges) { throw new NotImplementedException(); }
        public virtual void Dispose() { }
    }
}
