namespace CardModal
{
    /// <summary>
    /// A typed collection over the base BritezaDataMetaTables with no members of its own.
    /// </summary>
    public class BritezaDataTables : DataModal.BritezaDataMetaTables<DataModal.BritezaDataMetaTable>
    {
    }
}
