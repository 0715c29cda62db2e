/*
 * Drives a card built from the shipped configuration through CardHostForm: each test adds a
 * process with its operations and shows the card. It then works the grids through the card's
 * menus, keys and clicks and the template's public methods, and checks the bound tables and the
 * grid layout. Operation values are read back as one string per column, the values joined by
 * commas with an empty cell giving an empty item, so "10,,20,30" is four rows with the second
 * empty. The WinForms collection makes xUnit run these tests one at a time with the others of that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// The card's grid jobs (1, 2, 4, 5, 16, 17) through the card's own handlers, on the shipped configuration.
    /// </summary>
    [Collection("WinForms")]
    public class CardGridTests
    {
        [Fact]
        public void Job1_CardBuiltFromConfigurationBindsGridsWithBands()
        {
            using (CardHostForm host = new CardHostForm())
            {
                List<DataRow> opers = host.AddProcess();
                host.ShowCard();
                // One card table for the process, one for its operations.
                Assert.Equal(2, host.Template.CardTables.Count);
                UltraGrid grid = host.OperGrid;
                // band 0 the operation table, then its child tables depth-first: machine, step, tool
                Assert.Equal(4, grid.DisplayLayout.Bands.Count);
                // A table's first SysAttrCount columns are system columns, so the first configured
                // column sits at that index: the machine name in band 1, the tool name in band 3.
                Assert.Equal("设备名称", grid.DisplayLayout.Bands[1].Columns[host.Table("T_Equip_T_OperEquip").SysAttrCount].Key);
                Assert.Equal("工装名称", grid.DisplayLayout.Bands[3].Columns[host.Table("T_Tool_T_StepTool").SysAttrCount].Key);
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("30", grid.Rows[2].Cells["工序号"].Value);
                // A step row hangs from the operation's second child band, the first being the
                // machines, and its parent is the operation row itself.
                UltraGridRow step = grid.Rows[0].ChildBands[1].Rows[0];
                Assert.Equal("粗车", step.Cells["工步内容"].Value);
                Assert.Equal("外圆车刀", step.ChildBands[0].Rows[0].Cells["工装名称"].Value);
                Assert.Same(grid.Rows[0], step.ParentRow);
                Assert.True(grid.DisplayLayout.Bands[0].Columns["OBJ_ID"].Hidden);
                Assert.Equal(Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox, grid.DisplayLayout.Bands[0].Columns["关键工序"].Style);
                Assert.Equal(1, host.Card("T_Process_T_PartProcess").ultraGrid1.Rows.Count);

                // Expanding shows the child rows; DoEvents lets the grids repaint before each one
                // is drawn into the shared bitmap at its place in the form. The picture goes to
                // grid.png in the temp folder and nothing is asserted on it.
                host.Template.ExpandAll();
                Application.DoEvents();
                using (Bitmap bitmap = new Bitmap(host.ClientSize.Width, host.ClientSize.Height))
                {
                    foreach (BritezaCardTable table in host.Template.CardTables)
                    {
                        Point at = host.PointToClient(table.ultraGrid1.PointToScreen(Point.Empty));
                        table.ultraGrid1.DrawToBitmap(bitmap, new Rectangle(at, table.ultraGrid1.Size));
                    }
                    bitmap.Save(Path.Combine(Path.GetTempPath(), "grid.png"), ImageFormat.Png);
                }
            }
        }

        [Fact]
        public void Job2_CardLayoutSavedAndReopened()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "card.bin");
            using (CardHostForm host = new CardHostForm())
            {
                host.AddProcess();
                host.ShowCard();
                host.Template.Name = "工艺过程卡";
                host.Template.CardType = 1;
                using (FileStream stream = File.Create(file))
                {
                    // SaveTemplate writes through the process data's Writer, so the writer is set
                    // first; it is flushed before the using block closes the file.
                    host.ProcessData.Writer = new BinaryWriter(stream);
                    Assert.Equal(1, host.Template.SaveTemplate());
                    host.ProcessData.Writer.Flush();
                }
            }
            using (CardHostForm host = new CardHostForm())
            {
                host.AddProcess();
                // The second host starts from an empty template, and OpenTemplate fills its name,
                // card type and table list from the file through the Reader.
                host.Template = host.NewTemplate();
                host.Controls.Add(host.Template);
                using (FileStream stream = File.OpenRead(file))
                {
                    host.ProcessData.Reader = new BinaryReader(stream);
                    Assert.Equal(1, host.Template.OpenTemplate());
                }
                Assert.Equal("工艺过程卡", host.Template.Name);
                Assert.Equal(1, host.Template.CardType);
                Assert.Equal("T_Oper_T_ProcessOper", host.Template.TemplateTableList[1].TabName);
                Assert.Equal("300", host.Template.TemplateTableList[1].TabHeight);
                // InitTemplate builds the grids from the list just read; the layout is measured
                // only after the form is shown.
                host.Template.InitTemplate();
                host.Show();
                // the grids lie one under another at their stored heights
                Rectangle process = host.Template.TemplateTableList[0].ultraGrid1.Bounds;
                Rectangle opers = host.Template.TemplateTableList[1].ultraGrid1.Bounds;
                Assert.Equal(0, process.Top);
                Assert.Equal(process.Bottom, opers.Top);
                Assert.Equal(300, opers.Height);
                Assert.Equal(3, host.OperGrid.Rows.Count);
                Assert.Equal(4, host.OperGrid.DisplayLayout.Bands.Count);
            }
        }

        [Fact]
        public void Job4_EditingRowsThroughTheCardsMenusAndKeys()
        {
            using (CardHostForm host = new CardHostForm(0))
            {
                host.AddProcess();
                host.ShowCard();
                BritezaCardTable card = host.OperCard;
                UltraGrid grid = host.OperGrid;
                Func<string> nos = () => CardHostForm.Column(host.Opers, "工序号");
                Func<string> names = () => CardHostForm.Column(host.Opers, "工序名称");

                // with nothing copied the row menu opens, its paste items off
                Clipboard.Clear();
                card.Position(2);
                CardHostForm.Click(grid.Rows[1].Cells["工序号"], MouseButtons.Right);
                // The row menu is a private field, so it is read by reflection.
                ContextMenuStrip rowMenu = (ContextMenuStrip)typeof(BritezaCardTable).GetField("contextMenuStrip1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(card);
                Assert.True(rowMenu.Visible);
                Assert.False(rowMenu.Items["menuItemPasteRow"].Enabled);
                rowMenu.Close();
                // and a paste says it cannot paste
                host.Answer(() => CardHostForm.Key(grid, Keys.Control | Keys.V), form => CardHostForm.Button(form, "OK"));
                // Position is 1-based: position 2 is the row holding 20, and an insert there puts
                // the empty row before it.
                card.Position(2);
                CardHostForm.Menu(card, "menuItemInsertRow");
                Assert.Equal("10,,20,30", nos());
                card.Position(1);
                // The handler returns false for any other form and, for the number dialog, asks
                // for 2 rows, giving two empty rows before the first.
                host.Answer(() => CardHostForm.Menu(card, "menuItemInsertMultiRow"), form =>
                {
                    DataModal.BritezaInputNumber input = form as DataModal.BritezaInputNumber;
                    if (input == null) return false;
                    input.NumberValue = 2;
                    input.DialogResult = DialogResult.OK;
                    return true;
                });
                Assert.Equal(",,10,,20,30", nos());
                // Rows 0, 1 and 3 are the three empty rows; Delete, confirmed with Yes, removes
                // all of them at once.
                grid.Selected.Rows.Clear();
                grid.Rows[0].Selected = true;
                grid.Rows[1].Selected = true;
                grid.Rows[3].Selected = true;
                host.Answer(() => CardHostForm.Key(grid, Keys.Delete), form => CardHostForm.Button(form, "Yes"));
                Assert.Equal("10,20,30", nos());

                // Row 1 (10) is copied over row 3 (30), which then reads 10.
                card.Position(1);
                CardHostForm.Menu(card, "menuItemCopyRow");
                card.Position(3);
                CardHostForm.Menu(card, "menuItemPasteRow");
                // pasting onto the last row leaves an empty row after it (AllowAddNew 0)
                Assert.Equal("10,20,10,", nos());
                Assert.True(host.ProcessData.EnableAutoSave);
                card.Position(2);
                // Cutting row 2 empties it in place rather than removing it, names included.
                CardHostForm.Menu(card, "menuItemCutRow");
                Assert.Equal("10,,10,", nos());
                Assert.Equal("车削,,车削,", names());
                card.Position(3);
                CardHostForm.Key(grid, Keys.Control | Keys.V);
                // insert paste: a row after the last one takes the line, and one more empty row follows
                Assert.Equal("10,,10,20,", nos());
                // Undo empties the pasted row again but keeps the row added after it; Redo puts 20
                // back.
                card.Undo();
                Assert.Equal("10,,10,,", nos());
                card.Redo();
                Assert.Equal("10,,10,20,", nos());
                // Clearing acts on position 3, the second 10.
                CardHostForm.Menu(card, "menuItemClearRow");
                Assert.Equal("10,,,20,", nos());

                // a child table's first row, from the menu the right click shows
                UltraGridRow third = grid.Rows[2];
                CardHostForm.Click(third.Cells["工序号"], MouseButtons.Right);
                // The machine item adds the operation's first machine row; its owner, the
                // right-click menu, is hidden afterward.
                ToolStripMenuItem addTable = (ToolStripMenuItem)typeof(BritezaCardTable).GetField("menuItemAddTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(card);
                addTable.DropDownItems["ToolStripMenuItem设备"].PerformClick();
                addTable.Owner.Hide();
                // The new machine row is the table's second, after the first operation's machine,
                // and its roleA_id links it to this operation's roleB_id.
                Assert.Equal(third.Cells["roleB_id"].Value, host.Table("T_Equip_T_OperEquip").DtTable.Rows[1]["roleA_id"]);
                Assert.Equal(1, third.ChildBands[0].Rows.Count);
                Assert.True(third.Expanded);

                // activating a cell of the last row adds the row after it (AllowAddNew 0)
                CardHostForm.Click(grid.Rows[4].Cells["工序号"]);
                Assert.Equal(6, grid.Rows.Count);
            }
            // inserting on a process opened from the database
            using (Interop.EAPLib.CxDalDatabase db = DatabaseTests.NewDatabase())
            using (CardHostForm host = new CardHostForm(0, db))
            {
                // The seeded process, opened with "11", has operations 10 and 20; an insert at
                // position 1 puts an empty row ahead of them.
                DatabaseTests.SeedProcess(db);
                host.ProcessData.ProcessTable.NewProcess(1, "", "", "0", "", "", "");
                Assert.Equal(1, host.ProcessData.ProcessTable.OpenProcessDatabaseTable("11", 0));
                host.ShowCard();
                host.OperCard.Position(1);
                CardHostForm.Menu(host.OperCard, "menuItemInsertRow");
                Assert.Equal(",10,20", CardHostForm.Column(host.Opers, "工序号"));
            }
        }

        [Fact]
        public void Job5_FillCellsAndKnowledge()
        {
            using (CardHostForm host = new CardHostForm())
            {
                host.AddProcess();
                host.ShowCard();
                BritezaCardTable card = host.OperCard;
                UltraGrid grid = host.OperGrid;
                // Entering the name cell sets the knowledge table and the query the host reads,
                // entries of table^field^value joined by #.
                CardHostForm.Click(grid.Rows[0].Cells["工序名称"]);
                Assert.Equal("工序库", host.CurrentCellKnowTableName);
                Assert.Equal("工序库^工序名称^车削#工序库^工序内容^车外圆", host.KnowRelaQuery);
                Assert.True(grid.ActiveCell.IsInEditMode);
                // With the caret after the two characters of 车削, FillCell with 1 inserts (精)
                // there, while FillKnowCell with 0 replaces the whole value.
                grid.ActiveCell.SelStart = 2;
                card.FillCell("(精)", 1);
                Assert.Equal("车削(精)", host.Opers.DtTable.Rows[0]["工序名称"]);
                card.FillKnowCell("半精车", 0);
                Assert.Equal("半精车", host.Opers.DtTable.Rows[0]["工序名称"]);
                // The array holds field, value, flag triples: 工序内容 with flag "0" takes its new
                // value, and 工序名称 with flag "-1" gets 精车 after 半精车.
                card.FillKnowRowData(new object[] { "工序内容", "车外圆至尺寸", "0", "工序名称", "精车", "-1" });
                Assert.Equal("半精车精车", host.Opers.DtTable.Rows[0]["工序名称"]);
                Assert.Equal("车外圆至尺寸", host.Opers.DtTable.Rows[0]["工序内容"]);
                Assert.Equal(1, host.ProcessData.IsUpdate);

                CardHostForm.Click(grid.Rows[1].Cells["工序内容"]);
                // With the knowledge field name cleared, the value goes into the edited cell; the
                // test ends the edit before reading the table.
                host.CurrentCellKnowFieldName = "";
                card.FillKnowCellData(new object[] { "工序内容", "铣台阶", "-1" });
                Assert.Equal(1, card.EndCellEdit());
                Assert.Equal("铣台阶", host.Opers.DtTable.Rows[1]["工序内容"]);

                // Position 1 and the selected row 1 give two rows; KnowCells gives each field's
                // table on its first line, the field names on its second, then one line of values
                // per row.
                card.Position(1);
                grid.Rows[1].Selected = true;
                CardHostForm.Menu(card, "menuItemKnowToLib");
                Assert.Equal(new string[,] { { "工序库", "工序库" }, { "工序名称", "工序内容" }, { "半精车精车", "车外圆至尺寸" }, { "铣削", "铣台阶" } }, host.KnowCells);
            }
        }

        [Fact]
        public void Job16_FindAndReplaceThroughTheTemplate()
        {
            using (CardHostForm host = new CardHostForm())
            {
                host.AddProcess();
                host.ShowCard();
                UltraGrid grid = host.OperGrid;
                FcxFindPara find = host.Template.FindPara;
                // The first search for 车 stops at the first operation's name.
                Assert.Equal(1, host.Template.FindNext("车", "", 0, 0, 0, 0, 1));
                Assert.Same(grid.Rows[0].Cells["工序名称"], grid.ActiveCell);
                // With the three filters set to 1 again, each further search moves on: to the same
                // row's content, then to the machine name in its first child row.
                find.FindGridFilter = find.FindRowFilter = find.FindCellFilter = 1;
                Assert.Equal(1, host.Template.FindNext("车", "", 0, 0, 0, 0, 1));
                Assert.Same(grid.Rows[0].Cells["工序内容"], grid.ActiveCell);
                find.FindGridFilter = find.FindRowFilter = find.FindCellFilter = 1;
                Assert.Equal(1, host.Template.FindNext("车", "", 0, 0, 0, 0, 1));
                Assert.Same(grid.Rows[0].ChildBands[0].Rows[0].Cells["设备名称"], grid.ActiveCell);
                // Replacing 钻孔 by 扩孔 returns 0 here, and both cells of the third operation hold 扩孔
                // afterward.
                Assert.Equal(0, host.Template.FindNext("钻孔", "扩孔", 0, 0, 1, 1, 1));
                Assert.Equal("扩孔,扩孔 φ10", host.Opers.DtTable.Rows[2]["工序名称"] + "," + host.Opers.DtTable.Rows[2]["工序内容"]);
            }
        }

        [Fact]
        public void Job17_DisplayExpandHeadersReadOnlyAndAddRow()
        {
            using (CardHostForm host = new CardHostForm())
            {
                List<DataRow> opers = host.AddProcess();
                host.ShowCard();
                UltraGrid grid = host.OperGrid;
                UltraGridCell second = grid.Rows[1].Cells["工序号"];
                // Showing the second operation alone hides the process grid and leaves the first
                // operation's row off screen; DisplayProcess brings the process grid back, which
                // moves the second row down.
                Assert.Equal(1, host.Template.DisplayOperation((int)opers[1]["roleB_id"], "Operation"));
                Assert.False(host.Card("T_Process_T_PartProcess").ultraGrid1.Visible);
                Assert.False(Shown(grid.Rows[0].Cells["工序号"]));
                int top = Bounds(second).Y;
                Assert.Equal(1, host.Template.DisplayProcess());
                Assert.True(host.Card("T_Process_T_PartProcess").ultraGrid1.Visible);
                Assert.True(Bounds(second).Y > top);

                UltraGridCell machine = grid.Rows[0].ChildBands[0].Rows[0].Cells["设备名称"];
                Assert.False(Shown(machine));
                host.Template.ExpandAll();
                Assert.True(Shown(machine));
                top = Bounds(machine).Y;
                // ColumnHeadVH toggles: the first call moves the machine row up, the second puts
                // it back.
                host.Template.ColumnHeadVH();
                Assert.True(Bounds(machine).Y < top);
                host.Template.ColumnHeadVH();
                Assert.Equal(top, Bounds(machine).Y);
                host.Template.CollapseAll();
                Assert.False(Shown(machine));

                // In read-only mode a click does not start editing; mode 0 allows it again.
                host.Template.SetReadOnly(1);
                CardHostForm.Click(second);
                Assert.False(second.IsInEditMode);
                host.Template.SetReadOnly(0);
                CardHostForm.Click(second);
                Assert.True(second.IsInEditMode);

                // the add row on top of the rows: clicking it starts a new row
                top = Bounds(second).Y;
                // AllowAddNew 0 removes the add row above the rows, so the second row moves up; 1
                // restores it.
                host.Template.SetAllowAddNew(0);
                Assert.True(Bounds(second).Y < top);
                host.Template.SetAllowAddNew(1);
                Assert.Equal(top, Bounds(second).Y);
                // The click lands one row height above the first row, on the add row, which starts
                // a fourth row.
                CardHostForm.Click(grid.Rows[0].Cells["工序号"], MouseButtons.Left, -grid.Rows[0].Height);
                Assert.Equal(4, grid.Rows.Count);
                Assert.True(grid.ActiveRow.IsAddRow);
            }
        }

        [Fact]
        public void ClearAndPasteKeepReadOnlyAttributes()
        {
            using (CardHostForm host = new CardHostForm())
            {
                List<DataRow> opers = host.AddProcess();
                // These part numbers survive the clear and paste below: clearing row 1 empties its
                // name but not LJ-A, and pasting row 1 onto row 2 brings 车削 but leaves LJ-B.
                opers[0]["零件号"] = "LJ-A";
                opers[1]["零件号"] = "LJ-B";
                host.ShowCard();
                BritezaCardTable card = host.OperCard;
                card.Position(1);
                CardHostForm.Menu(card, "menuItemClearRow");
                Assert.Equal("LJ-A,", opers[0]["零件号"] + "," + opers[0]["工序名称"]);
                opers[0]["工序名称"] = "车削";
                CardHostForm.Menu(card, "menuItemCopyRow");
                card.Position(2);
                CardHostForm.Menu(card, "menuItemPasteRow");
                Assert.Equal("LJ-B,车削", opers[1]["零件号"] + "," + opers[1]["工序名称"]);
                // clearing several cells, or the active cell, keeps a read-only value too
                UltraGrid grid = host.OperGrid;
                grid.Selected.Rows.Clear();
                grid.Rows[1].Cells["零件号"].Selected = true;
                grid.Rows[1].Cells["工序名称"].Selected = true;
                CardHostForm.Key(grid, Keys.Delete);
                Assert.Equal("LJ-B,", opers[1]["零件号"] + "," + opers[1]["工序名称"]);
                grid.Selected.Cells.Clear();
                grid.ActiveCell = grid.Rows[1].Cells["零件号"];
                // With no cells selected, menuItemClear3 acts on the active cell, whose value
                // stays.
                CardHostForm.Menu(card, "menuItemClear3");
                Assert.Equal("LJ-B", opers[1]["零件号"]);
            }
        }

        [Fact]
        public void PasteAddsRowsAsNeededAndTheAddRowIsCommittedWhileActive()
        {
            using (CardHostForm host = new CardHostForm())
            {
                host.AddProcess();
                host.ShowCard();
                BritezaCardTable card = host.OperCard;
                UltraGrid grid = host.OperGrid;
                // Position 1 and the selected row 1 copy the rows holding 10 and 20; pasting them
                // after row 3 appends both and then an empty row.
                card.Position(1);
                grid.Rows[1].Selected = true;
                CardHostForm.Menu(card, "menuItemCopyRow");
                card.Position(3);
                CardHostForm.Menu(card, "menuItemAddPasteRow");
                Assert.Equal("10,20,30,10,20,", CardHostForm.Column(host.Opers, "工序号"));
                // Rows[5] is that empty row: it is the grid's add row and has no OBJ_ID yet.
                DataRow added = host.Opers.DtTable.Rows[5];
                Assert.True(grid.ActiveRow.IsAddRow);
                Assert.Equal(DBNull.Value, added["OBJ_ID"]);
                // Ending the edit commits the add row: it gets an OBJ_ID, both links point to the
                // process object, and no row stays active.
                Assert.Equal(1, card.EndCellEdit());
                Assert.Null(grid.ActiveRow);
                Assert.NotEqual(DBNull.Value, added["OBJ_ID"]);
                Assert.Equal(host.ProcessData.ProcessObjID, added["roleA_id"]);
                Assert.Equal(host.ProcessData.ProcessObjID, added["ParentObjID"]);
            }
        }

        [Fact]
        public void KeysAndRightClicksReachTheGridWhileACellIsEdited()
        {
            using (CardHostForm host = new CardHostForm())
            {
                List<DataRow> opers = host.AddProcess();
                host.ShowCard();
                UltraGrid grid = host.OperGrid;
                grid.Rows[0].Expanded = true;
                UltraGridRow machine = grid.Rows[0].ChildBands[0].Rows[0];
                CardHostForm.Click(machine.Cells["设备编号"]);
                // The editor is a TextBox placed among the grid's controls while the cell is
                // edited.
                TextBox box = null;
                foreach (Control control in grid.Controls) if (control is TextBox) box = (TextBox)control;
                box.Text = "C6140";
                // Down commits the typed text and moves the edit to the next shown row, the first
                // step, still in edit mode.
                CardHostForm.Key(box, Keys.Down);
                Assert.Equal("C6140", machine.Cells["设备编号"].Value);
                // the machine row was committed while active: its operation is flagged as updated
                Assert.Equal(1, opers[0]["IsUpdate"]);
                Assert.Equal("粗车", grid.ActiveCell.Row.Cells["工步内容"].Value);
                Assert.True(grid.ActiveCell.IsInEditMode);

                // The box is looked up again since the edit now sits in another cell.
                foreach (Control control in grid.Controls) if (control is TextBox) box = (TextBox)control;
                // A right button release on the editing box opens contextMenuStrip3, another
                // private menu of the card.
                CardHostForm.Mouse(box, "OnMouseUp", MouseButtons.Right);
                ContextMenuStrip menu = (ContextMenuStrip)typeof(BritezaCardTable).GetField("contextMenuStrip3", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(host.OperCard);
                Assert.True(menu.Visible);
                menu.Close();
            }
        }

        private static Rectangle Bounds(UltraGridCell cell)
        {
            return CardHostForm.CellBounds(cell);
        }
        private static bool Shown(UltraGridCell cell)
        {
            return !Bounds(cell).IsEmpty;
        }
    }
}
