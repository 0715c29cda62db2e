// Stand-in for the TextEditorNetCtrl library (the rich-text cell editor), which cannot be had here:
// an in-place cell editor on a TextBox with only the members CardModal calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TextEditorNetCtrl
{
    public class RichTextEditor : Infragistics.Win.EmbeddableEditorBase
    {
        public int g_iheight { get; set; }
        public int pParentHandle { get; set; }
        public int iReadOnly { get; set; }
        public object Value { get; set; }
        public void FinishEditor() { throw new NotImplementedException(); }
        public void Copy() { throw new NotImplementedException(); }
        public void Cut() { throw new NotImplementedException(); }
        public void Paste() { throw new NotImplementedException(); }
        public void SelectAllTxt() { throw new NotImplementedException(); }
        public void UpdCurEditorBoxbyKdb(string text) { throw new NotImplementedException(); }
        public void CheckContentValidity(string text, int index, string separator, ref int textType, ref bool result) { throw new NotImplementedException(); }
        public void IsHasSpeText(string text, ref int length) { throw new NotImplementedException(); }
        public void FindString(string text, string find, ref bool found) { throw new NotImplementedException(); }
    }
}
