/*
 * Records a deleted object's ID, link ID and state as strings.
 */
namespace CardModal
{
    /// <summary>删除的对象
    /// </summary>
    public class FcxDeleteObjAttr
    {
        public string ObjID = "0";
        public string LinkObjID = "0";
        public string ObjState = "1";
    }
}
