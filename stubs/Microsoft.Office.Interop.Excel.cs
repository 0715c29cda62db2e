// Stand-in for Microsoft.Office.Interop.Excel (Excel's COM interop), which cannot be had here: the
// members FcxOutputExcelCard calls, handing the work on to the ClosedXML package. Workbooks live in
// memory; a template file is only read, and only SaveCopyAs writes a file (always .xlsx).
using System;
using System.Collections.Generic;
using System.Globalization;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel application: its open workbooks; Sheets and Worksheets are those of the active
    /// (last added) workbook.
    /// </summary>
    public class ApplicationClass
    {
        private readonly Workbooks _Workbooks = new Workbooks();
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get { return _Workbooks; } }
        public Sheets Sheets { get { return _Workbooks.ActiveWorkbook.Worksheets; } }
        public Sheets Worksheets { get { return _Workbooks.ActiveWorkbook.Worksheets; } }
        public void Quit()
        {
            _Workbooks.Close();
        }
    }
    /// <summary>
    /// The open workbooks.
    /// </summary>
    public class Workbooks
    {
        private readonly List<Workbook> _List = new List<Workbook>();
        internal Workbook ActiveWorkbook { get { return _List[_List.Count - 1]; } }
        /// <summary>
        /// A new workbook from the template file (the file itself is left as it is), or a blank
        /// workbook with one sheet when Template is not a file name (Missing.Value).
        /// </summary>
        public Workbook Add(object Template)
        {
            string path = Template as string;
            XLWorkbook book;
            if (path == null)
            {
                book = new XLWorkbook();
                book.AddWorksheet("Sheet1");
            }
            else
            {
                book = new XLWorkbook(path);
            }
            Workbook workbook = new Workbook(book);
            _List.Add(workbook);
            return workbook;
        }
        /// <summary>
        /// Closes every workbook without saving it.
        /// </summary>
        public void Close()
        {
            foreach (Workbook workbook in _List)
            {
                workbook.Book.Dispose();
            }
            _List.Clear();
        }
    }
    public class Workbook
    {
        internal readonly XLWorkbook Book;
        internal Workbook(XLWorkbook book)
        {
            Book = book;
        }
        public Sheets Worksheets { get { return new Sheets(Book); } }
        /// <summary>
        /// Writes the workbook to Filename and leaves it open.
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
            Book.SaveAs((string)Filename);
        }
    }
    /// <summary>
    /// The sheets of a workbook, by 1-based position or by name.
    /// </summary>
    public class Sheets
    {
        private readonly XLWorkbook _Book;
        internal Sheets(XLWorkbook book)
        {
            _Book = book;
        }
        public int Count { get { return _Book.Worksheets.Count; } }
        public object this[object index]
        {
            get
            {
                string name = index as string;
                return new Worksheet(name != null ? _Book.Worksheet(name) : _Book.Worksheet(Convert.ToInt32(index)));
            }
        }
    }
    public class Worksheet
    {
        private readonly IXLWorksheet _Sheet;
        internal Worksheet(IXLWorksheet sheet)
        {
            _Sheet = sheet;
        }
        public string Name
        {
            get { return _Sheet.Name; }
            set { _Sheet.Name = value; }
        }
        public void Delete()
        {
            _Sheet.Delete();
        }
        /// <summary>
        /// Copies this sheet before the sheet Before, in that sheet's workbook (the code always
        /// passes Missing.Value for After); like Excel, the copy is named "name (2)", "name (3)" ….
        /// </summary>
        public void Copy(object Before, object After)
        {
            Worksheet target = (Worksheet)Before;
            int position = target._Sheet.Position;
            XLWorkbook book = target._Sheet.Workbook;
            string name = "";
            for (int n = 2; name == "" || book.Worksheets.Contains(name); n++)
            {
                string suffix = " (" + n + ")";
                name = _Sheet.Name.Substring(0, Math.Min(_Sheet.Name.Length, 31 - suffix.Length)) + suffix;
            }
            _Sheet.CopyTo(book, name, position);
        }
        /// <summary>
        /// The cells from Cell1 to Cell2 (A1 references).
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            string last = Cell2 as string;
            return new Range(_Sheet.Range((string)Cell1, last ?? (string)Cell1));
        }
    }
    public class Range
    {
        private readonly IXLRange _Range;
        internal Range(IXLRange range)
        {
            _Range = range;
        }
        /// <summary>
        /// Sets every cell of the range; a string is kept as text.
        /// </summary>
        public object Value2
        {
            set { _Range.Value = XLCellValue.FromObject(value, CultureInfo.InvariantCulture); }
        }
    }
}
