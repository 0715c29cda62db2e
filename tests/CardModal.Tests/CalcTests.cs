/*
 * Checks the expression calculation on a process's operation and step tables. Each test gets its
 * own process data from DataModelTests.Host and creates a process with batch quantity 4. It adds
 * operation and step rows through the helpers, runs CalculateExpress on the process table or the
 * operation table, and reads the calculated cells back through Host.Get.
 */
using System;
using System.Data;
using System.Linq;
using CardModal;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// Job 10: CalculateExpress through the Calc.dll replacement (libCalc.so), on the shipped
    /// configuration: 批量工时 BatchTime = UnitTime*BatchQty (CalOrder 1, DotLen 2), 总工时 TotalTime =
    /// BatchTime+PrepTime (CalOrder 2, listed first), and on the steps 机动时间 MachineTime = CutLength/Feed (DotLen 1).
    /// </summary>
    public class CalcTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so no two tests share this data or the
        /// process made in the constructor.
        /// </summary>
        private readonly BritezaProcessData _ProcessData = DataModelTests.Host.Read();
        private readonly int _ProcessID;
        private BritezaDataTable Oper { get { return _ProcessData.GetDataTable(DataModelTests.Host.OperTab); } }
        private BritezaDataTable Step { get { return _ProcessData.GetDataTable(DataModelTests.Host.StepTab); } }

        public CalcTests()
        {
            _ProcessID = _ProcessData.ProcessTable.NewProcess(0, "轴工艺", "机加工艺", "0", "", "", "");
            // The batch quantity 4 is the multiplier of every BatchTime below, e.g. 1.5 * 4 = 6.0.
            DataModelTests.Host.Set(_ProcessData.ProcessTable, _ProcessID, "批量", 4);
        }

        private int NewOper(object unitTime, object prepTime)
        {
            int operID = Oper.NewObject(_ProcessID);
            DataModelTests.Host.Set(Oper, operID, "单件工时", unitTime);
            DataModelTests.Host.Set(Oper, operID, "准结工时", prepTime);
            return operID;
        }

        private int NewStep(int operID, object cutLength, object feed)
        {
            int stepID = Step.NewObject(operID);
            DataModelTests.Host.Set(Step, stepID, "切削长度", cutLength);
            DataModelTests.Host.Set(Step, stepID, "进给量", feed);
            return stepID;
        }

        [Fact]
        public void CalculateExpressFillsTheCalculatedCellsOfEveryRowAndOfTheChildTables()
        {
            int oper1 = NewOper(1.5, 2.0);
            int oper2 = NewOper(0.25, 1.0);
            int step1 = NewStep(oper1, 100.0, 0.3);
            int step2 = NewStep(oper2, 50.0, 0.5);

            // A successful run returns 1 and fills both the operation rows and the step rows under
            // them.
            Assert.Equal(1, _ProcessData.ProcessTable.CalculateExpress());

            // Traced: 1.5*4 = 6.0 and 6.0+2.0 = 8.0; 0.25*4 = 1.0 and 1.0+1.0 = 2.0; 100/0.3 =
            // 333.33… kept to one decimal as 333.3, and 50/0.5 = 100.0.
            Assert.Equal(new object[] { 6.0, 1.0 }, new[] { DataModelTests.Host.Get(Oper, oper1, "批量工时"), DataModelTests.Host.Get(Oper, oper2, "批量工时") });
            Assert.Equal(new object[] { 8.0, 2.0 }, new[] { DataModelTests.Host.Get(Oper, oper1, "总工时"), DataModelTests.Host.Get(Oper, oper2, "总工时") });
            Assert.Equal(new object[] { 333.3, 100.0 }, new[] { DataModelTests.Host.Get(Step, step1, "机动时间"), DataModelTests.Host.Get(Step, step2, "机动时间") });
        }

        [Fact]
        public void AZeroResultLeavesTheCellAndPassesZeroOn()
        {
            int operID = NewOper(DBNull.Value, 2.0);
            DataModelTests.Host.Set(Oper, operID, "批量工时", 5.0);

            _ProcessData.ProcessTable.CalculateExpress();

            // With no unit time, BatchTime works out to zero, so the 5.0 set above stays in the
            // cell, while TotalTime still gets 0 + 2.0 = 2.0.
            Assert.Equal(5.0, DataModelTests.Host.Get(Oper, operID, "批量工时"));
            Assert.Equal(2.0, DataModelTests.Host.Get(Oper, operID, "总工时"));
        }

        [Fact]
        public void ALaterExpressionUsesTheEarlierResultUnrounded()
        {
            int operID = NewOper(0.1234, 2.0);

            _ProcessData.ProcessTable.CalculateExpress();

            // 0.1234*4 = 0.4936 is stored as 0.49, but TotalTime is 0.4936 + 2.0 = 2.4936, not
            // 0.49 + 2.0 = 2.49, and is compared to ten decimals.
            Assert.Equal(0.49, DataModelTests.Host.Get(Oper, operID, "批量工时"));
            Assert.Equal(2.4936, (double)DataModelTests.Host.Get(Oper, operID, "总工时"), 10);
        }

        [Fact]
        public void AChildRowIsCalculatedWithItsOwnValuesOnly()
        {
            int operID = NewOper(1.0, 1.0);
            int step1 = NewStep(operID, 100.0, 0.5);
            int step2 = NewStep(operID, 60.0, DBNull.Value);

            Oper.CalculateExpress();

            Assert.Equal(200.0, DataModelTests.Host.Get(Step, step1, "机动时间"));
            // Run on the operation table alone, the calculation still reaches its steps: 100/0.5 =
            // 200.0 for the first, while the second has no feed and keeps an empty cell instead of
            // using the first step's feed.
            Assert.Equal(DBNull.Value, DataModelTests.Host.Get(Step, step2, "机动时间"));
        }
    }
}
