/*
 * Declares the contract a process-data form implements: read/write properties for the current card
 * table, the initialization and read-only state and the current cell's table and field names, plus
 * methods other code calls on the form; nothing is implemented here.
 */
namespace CardModal
{
    public interface IBritezaProcessDataForm
    {
        BritezaCardTable CurrentCardTable
        {
            get;
            set;
        }
        bool InitFinish
        {
            get;
            set;
        }
        int ReadOnly
        {
            get;
            set;
        }
        string CurrentCellKnowTableName
        {
            get;
            set;
        }
        string CurrentCellKnowFieldName
        {
            get;
            set;
        }

        int ShowKnowTable(string tabName, string cond);
        int ShowKnowRelaTable(string tabName, string cond);
        int SendMessage(int id, string msg, string cond);
        void KnowToLib(ref string[,] cellData);
        int SetToolBar(int readOnly);
        int GetFirstTableRows();
        int SetPasteEnable();
        int GetFormHandle();
    }
}
