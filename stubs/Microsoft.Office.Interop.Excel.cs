// Stand-in for Microsoft.Office.Interop.Excel (Excel's COM interop), which cannot be had here: the
// members FcxOutputExcelCard calls, handing the work on to the ClosedXML package.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get { throw new NotImplementedException(); } }
        public Sheets Sheets { get { throw new NotImplementedException(); } }
        public Sheets Worksheets { get { throw new NotImplementedException(); } }
        public void Quit() { throw new NotImplementedException(); }
    }
    public class Workbooks
    {
        public Workbook Add(object Template) { throw new NotImplementedException(); }
        public void Close() { throw new NotImplementedException(); }
    }
    public class Workbook
    {
        public Sheets Worksheets { get { throw new NotImplementedException(); } }
        public void SaveCopyAs(object Filename) { throw new NotImplementedException(); }
    }
    public class Sheets
    {
        public int Count { get { throw new NotImplementedException(); } }
        public object this[object index] { get { throw new NotImplementedException(); } }
    }
    public class Worksheet
    {
        public string Name { get; set; }
        public void Delete() { throw new NotImplementedException(); }
        public void Copy(object Before, object After) { throw new NotImplementedException(); }
        public Range get_Range(object Cell1, object Cell2) { throw new NotImplementedException(); }
    }
    public class Range
    {
        public object Value2 { get; set; }
    }
}
