using System;
using DataModal;
using System.Xml;

namespace CardModal
{
    /// <summary>
    /// 数据表属性类
    /// </summary>
    /// <!--eng>
    ///  DataTable Attribute Class
    /// </eng-->
    public class BritezaDataAttr : BritezaDataMetaAttr
    {
        /// <summary>
        /// 属性计算顺序(不是js表达式中的顺序)
        /// </summary>
        /// <!--eng>
        /// Attribute Calculation Sequence (not in the order of JS Expression)
        /// </eng-->
        public int CalOrder;
        /// <summary>
        /// 输出顺序(横输出)
        /// </summary>
        /// <!--eng>
        /// Output Sequence(Transverse Exporting)
        /// </eng-->
        public int Order;
        /// <summary>
        /// 输出顺序(纵输出)
        /// </summary>
        /// <!--eng>
        /// Output Sequence(Portrait Exporting)
        /// </eng-->
        public int OrderP;
        /// <summary>
        /// P值是否输出(横输出)0输出,1不输出
        /// </summary>
        /// <!--eng>
        /// Whether P value is output (Transverse Exporting) 0:output 
        /// </eng-->
        public int OutputP;
        /// <summary>
        /// Excel表格横输出顺序
        /// </summary>
        /// <!--eng>
        /// Excel chart Export sequence (Transverse). 
        /// </eng-->
        public int ExcelOrder;
        /// <summary>
        /// Excel表格纵输出顺序
        /// </summary>
        /// <!--eng>
        /// Excel chart Export sequence (Portrait). 
        /// </eng-->
        public int ExcelOrderP;
        /// <summary>
        /// 是否只读属性
        /// </summary>
        /// <!--eng>
        /// Whether the Attribute is read-only.
        /// </eng-->
        public int ReadOnly;
        /// <summary>
        /// 属性类型(0正常属性;1界面切换属性)
        /// </summary>
        /// <!--eng>
        /// Subject type. 
        /// </eng-->
        public int AttrClass;
        /// <summary>
        /// 属性具体值对象类型
        /// </summary>
        /// <!--eng>
        /// The Attribute object type. 
        /// </eng-->
        public object ObjAttrValue;
        /// <summary>
        /// 相应字段所属的知识表名称为Zsk开头的表
        /// </summary>
        /// <!--eng>
        /// The Knowledge table name of the corresponding field belonged to: The table which initial letter of the name is Zsk.
        /// </eng-->
        public String KnowTableName = "";
        /// <summary>
        /// 相应字段所属的知识表名称为Zsk开头表中的字段名
        /// </summary>
        /// <!--eng>
        /// The field name of The Knowledge table name of the corresponding field belonged to: The initial letter of the name is Zsk.
        /// </eng-->
        public String KnowFieldName = "";
        /// <summary>
        /// 取得知识库对应的字段名称
        /// </summary>
        /// <!--eng>
        /// to acquire the corresponding field name in the knowledge database
        /// </eng-->
        public String CharFieldName = "";
        /// <summary>
        /// 相应字段所属的知识表名称为Zsk开头表中的条件字段名
        /// </summary>
        /// <!--eng>
        /// The condition field name of The Knowledge table name of the corresponding field belonged to: The initial letter of the name is Zsk.
        /// </eng-->
        public String CondFieldName = "";
        /// <summary>
        /// 钢筋椭圆所属的属性名称
        /// </summary>
        /// <!--eng>
        ///  The attribute name of the rebar oval 
        /// </eng-->
        public String PartAttrName = "";
        /// <summary>
        /// 特殊字符(手工布筋中点击词条布置每排钢筋之间的分隔符)
        /// </summary>
        /// <!--eng>
        ///   Special character ( In manual layout tendon, click the entry to arrange the separator between each row of rebars )
        /// </eng-->
        public String SpecialSign = "";
        /// <summary>
        /// 属性JS表达式
        /// </summary>
        /// <!--eng>
        /// Attribute JS expression.
        /// </eng-->
        public String CalExpress = "";
        /// <summary>
        /// 属性小数点位数(-1表示采用系数的小数点位数)
        /// </summary>
        /// <!--eng>
        /// Subject Carries a few 
        /// </eng-->
        public int DotLen = -1;
        /// <summary>
        /// 属性宽度,单位是字符数
        /// </summary>
        /// <!--eng>
        /// The attribute width, in characters. 
        /// </eng-->
        public String ColumnWidth = "";
        /// <summary>	
        /// 卡片属性换行方式(1不换行2向上换行3向下换行4自动换行)
        /// </summary>
        /// <!--eng>
        /// The card attribute wrap mode( 1:no 2:top 3:bottom 4:Automatic) 
        /// </eng-->
        public String WrapManner = "";
        /// <summary>	
        /// 验收公差
        /// </summary>
        /// <!--eng>
        /// Acceptance Tolerance. 
        /// </eng-->
        public String Tolerance = "";
        /// <summary>
        /// 下拉选择框属性列表
        /// </summary>
        /// <!--eng>
        /// Select box pull-down list of attribute.
        /// </eng-->
        public String SelectValueList = "";
        /// <summary>
        /// 横输出表名称(节点名称)
        /// </summary>
        /// <!--eng>
        ///  Transverse output table name (Node name) 
        /// </eng-->
        public String OutputColumnName = "";
        /// <summary>
        /// 分隔符(横输出)
        /// </summary>
        /// <!--eng>
        /// separator (Transverse output). 
        /// </eng-->
        public String Sep = "";
        /// <summary>
        /// 竖输出名称
        /// </summary>
        /// <!--eng>
        ///  Portrait output name 
        /// </eng-->
        public String OutputColumnNameP = "";
        /// <summary>
        /// 分隔符(竖输出)
        /// </summary>
        /// <!--eng>
        /// separator (Portrait output).  
        /// </eng-->
        public String SepP = "";
        /// <summary>
        /// 批量处理横输出位置：表名
        /// </summary>
        /// <!--eng>
        ///  Batch processing transverse output position : Table name 
        /// </eng-->
        public String ColumnPosition = "";
        /// <summary>
        /// 批量处理横输出位置：行号
        /// </summary>
        /// <!--eng>
        ///  Batch processing transverse output position : Row number 
        /// </eng-->
        public int StartPos = -1;
        /// <summary>
        /// 批量处理横输出位置：表名
        /// </summary>
        /// <!--eng>
        ///  Batch processing transverse output position : Table name 
        /// </eng-->
        public String CtnColumnPosition = "";
        /// <summary>
        /// 批量处理横输出位置：行号
        /// </summary>
        /// <!--eng>
        ///  Batch processing transverse output position : Row number 
        /// </eng-->
        public int CtnStartPos = -1;
        /// <summary>
        /// Excel文本向右移量等于：开始坐标+sep*RowCount
        /// </summary>
        /// <!--eng>
        ///  Excel text offset = Start Coordinates +sep*RowCount
        /// </eng-->
        public String ExcelSep = "";
        /// <summary>
        /// 批量处理竖输出位置：表名
        /// </summary>
        /// <!--eng>
        ///  Batch processing Portrait output position : Table name
        /// </eng-->
        public String ColumnPositionP = "";
        /// <summary>
        /// 批量处理竖输出位置：行号
        /// </summary>
        /// <!--eng>
        ///  Batch processing Portrait output position : Row number 
        /// </eng-->
        public int StartPosP = -1;
        /// <summary>
        /// 批量处理竖输出位置：表名
        /// </summary>
        /// <!--eng>
        ///  Batch processing Portrait output position : Table name 
        /// </eng-->
        public String CtnColumnPositionP = "";
        /// <summary>
        /// 批量处理竖输出位置：行号
        /// </summary>
        /// <!--eng>
        ///   Batch processing Portrait output position : Row number 
        /// </eng-->
        public int CtnStartPosP = -1;
        /// <summary>
        /// Excel文本向下移量等于：开始坐标+sep*ColumnCount
        /// </summary>
        /// <!--eng>
        ///  Excel text offset = Start Coordinates +sep*ColumnCount
        /// </eng-->
        public String ExcelSepP = "";
        //竖向保护层输出
        public String ColumnPositionC = "";
        /// <summary>
        /// 横向保护层输出
        /// </summary>
        public String ColumnPositionH = "";
        //直径和间距组合
        public String AttrValue = "";

        /// <summary>
        /// 属性构造函数
        /// </summary>
        /// <!--eng>
        /// Attribute construct   
        /// </eng-->
        public BritezaDataAttr()
        {
        }
        /// <summary>
        /// 根据节点读取相应的参数
        /// </summary>
        /// <param name="parentNode">数据文件配置模板节点</param>
        /// <returns>
        /// 1 读取节点成功
        /// 0 读取节点失败
        /// </returns>
        /// <!--eng>
        /// <param name="parentNode">DataFile configure template node</param>
        /// <returns>
        /// 1 :success for read node
        /// 0 :bad for read node
        /// </returns>
        /// </eng-->
        public int ReadAttributeConfigNode(XmlNode parentNode)
        {
            int success = 0;
            try
            {
                // Each XML attribute is matched by exact, case-sensitive name. Unknown names are
                // ignored, and a repeated name keeps the last value.
                XmlAttributeCollection attrs = parentNode.Attributes;
                String name = "";
                String value = "";
                for (int i = 0; i < attrs.Count; i++)
                {
                    XmlAttribute attr = attrs[i];
                    name = attr.Name;
                    value = attr.Value;
                    //属性名
                    if (name == "AttrName")
                    {
                        AttrName = value;
                    }
                    //属性显示名
                    else if (name == "AttrDisplayName")
                    {
                        AttrDisplayName = value;
                    }
                    //属性类型
                    else if (name == "AttrType")
                    {
                        this.AttrType = value;
                    }
                    //参数所属知识表名称
                    else if (name == "KnowTableName")
                    {
                        KnowTableName = value;
                    }
                    //参数所属知识表名称中字段名称
                    else if (name == "KnowFieldName")
                    {
                        KnowFieldName = value;
                    }
                    //知识库对应字段名称
                    else if (name == "CharFieldName")
                    {
                        CharFieldName = value;
                    }
                    //知识表条件字段名称
                    else if (name == "CondFieldName")
                    {
                        CondFieldName = value;
                    }
                    //钢筋椭圆所属的属性名称
                    else if (name == "PartAttrName")
                    {
                        PartAttrName = value;
                    }
                    //特殊字符
                    else if (name == "SpecialSign")
                    {
                        SpecialSign = value;
                    }
                    //JS表达式
                    else if (name == "CalExpress")
                    {
                        CalExpress = value;
                    }
                    //属性小数点位数
                    else if (name == "DotLen")
                    {
                        if (value != string.Empty)
                        {
                            // An empty DotLen keeps the default of -1. An unparsable value becomes
                            // 0, because StringToInt returns 0 on failure.
                            DotLen = BritezaDataType.StringToInt(value, ref success);
                        }
                    }
                    //属性计算顺序
                    else if (name == "CalOrder")
                    {
                        // Integer fields share one success flag that is never checked. A bad
                        // number silently becomes 0, overwriting defaults such as -1 for StartPos
                        // and the other position fields.
                        CalOrder = BritezaDataType.StringToInt(value, ref success);
                    }
                    //属性宽度
                    else if (name == "ColumnWidth")
                    {
                        ColumnWidth = value;
                    }
                    //卡片属性换行方式
                    else if (name == "WrapManner")
                    {
                        WrapManner = value;
                    }
                    //验收公差
                    else if (name == "Tolerance")
                    {
                        Tolerance = value;
                    }
                    //属性选择列表
                    else if (name == "SelectValueList")
                    {
                        SelectValueList = value;
                    }
                    //横输出表名称
                    else if (name == "OutputColumnName")
                    {
                        OutputColumnName = value;
                    }
                    //分隔符
                    else if (name == "Sep")
                    {
                        Sep = value;
                    }
                    //属性输出顺序
                    else if (name == "Order")
                    {
                        Order = BritezaDataType.StringToInt(value, ref success);
                    }
                    //P值输出名称
                    else if (name == "OutputColumnNameP")
                    {
                        OutputColumnNameP = value;
                    }
                    //P值分隔符
                    else if (name == "SepP")
                    {
                        SepP = value;
                    }
                    //P值输出顺序
                    else if (name == "OrderP")
                    {
                        OrderP = BritezaDataType.StringToInt(value, ref success);
                    }
                    //P值是否输出
                    else if (name == "OutputP")
                    {
                        OutputP = BritezaDataType.StringToInt(value, ref success);
                    }
                    //批量填写横输出位置：表名
                    else if (name == "ColumnPosition")
                    {
                        ColumnPosition = value;
                    }
                    //批量填写横输出起始位置
                    else if (name == "StartPos")
                    {
                        StartPos = BritezaDataType.StringToInt(value, ref success);
                    }
                    //批量填写横输出位置：表名
                    else if (name == "CtnColumnPosition")
                    {
                        CtnColumnPosition = value;
                    }
                    //批量填写横输出起始位置
                    else if (name == "CtnStartPos")
                    {
                        CtnStartPos = BritezaDataType.StringToInt(value, ref success);
                    }
                    //Excel文本向右移量等于：开始坐标+sep*RowCount
                    else if (name == "ExcelSep")
                    {
                        ExcelSep = value;
                    }
                    //Excel横表格输出顺序
                    else if (name == "ExcelOrder")
                    {
                        ExcelOrder = BritezaDataType.StringToInt(value, ref success);
                    }
                    //批量填写竖输出位置：表名
                    else if (name == "ColumnPositionP")
                    {
                        ColumnPositionP = value;
                    }
                    //批量填写P值竖输出起始位置
                    else if (name == "StartPosP")
                    {
                        StartPosP = BritezaDataType.StringToInt(value, ref success);
                    }
                    //批量填写竖输出位置：表名
                    else if (name == "CtnColumnPositionP")
                    {
                        CtnColumnPositionP = value;
                    }
                    //批量填写竖输出起始位置
                    else if (name == "CtnStartPosP")
                    {
                        CtnStartPosP = BritezaDataType.StringToInt(value, ref success);
                    }
                    //Excel文本向下移量等于：开始坐标+sep*ColumnCount
                    else if (name == "ExcelSepP")
                    {
                        ExcelSepP = value;
                    }
                    //Excel表格纵输出顺序
                    else if (name == "ExcelOrderP")
                    {
                        ExcelOrderP = BritezaDataType.StringToInt(value, ref success);
                    }
                    //竖向保护层输出
                    else if (name == "ColumnPositionC")
                    {
                        ColumnPositionC = value;
                    }
                    //横向保护层输出
                    else if (name == "ColumnPositionH")
                    {
                        ColumnPositionH = value;
                    }
                    else if (name == "ReadOnly")
                    {
                        ReadOnly = BritezaDataType.StringToInt(value, ref success);
                    }
                }
                // Always returns 1 once the loop finishes; the documented 0 result never occurs.
                return 1;
            }
            catch (Exception re)
            {
                throw re;
            }
        }
        /// <summary>
        /// 属性设置需要保存的值
        /// </summary>
        /// <returns>
        /// 1 属性设置需要保存的值成功
        /// 0 属性设置需要保存的值失败
        /// </returns>
        /// <!--eng>
        /// Save property settings value
        /// <returns>
        /// 1 :property settings value success
        /// 0 :bad for property settings value
        /// </returns>
        /// </eng-->
        public int SetObjValue()
        {
            try
            {
                // AttrType codes handled here are "0", "1", "2" and "3". Any other code falls
                // through to the same empty-string default as "0".
                if (this.AttrType == "0")
                {
                    if (ObjAttrValue == DBNull.Value)
                    {
                        ObjAttrValue = "";
                    }
                }
                else if (this.AttrType == "1")
                {
                    if ((ObjAttrValue == DBNull.Value) || "".Equals(ObjAttrValue))
                    {
                        ObjAttrValue = 0;
                    }
                }
                else if (this.AttrType == "2")
                {
                    if ((ObjAttrValue == DBNull.Value) || "".Equals(ObjAttrValue))
                    {
                        ObjAttrValue = 0;
                    }
                }
                else if (this.AttrType == "3")
                {
                    if (ObjAttrValue == DBNull.Value)
                    {
                        ObjAttrValue = 0;
                    }
                    else if (bool.Parse(ObjAttrValue.ToString()) == false)
                    {
                        ObjAttrValue = 0;
                    }
                    else if (BritezaProcessData.DataBaseType == 0)
                    {
                        ObjAttrValue = 1;
                    }
                    else
                    {
                        ObjAttrValue = -1;
                    }
                }
                else
                {
                    if (ObjAttrValue == DBNull.Value)
                    {
                        ObjAttrValue = "";
                    }
                }
                return 1;
            }
            catch
            {

            }
            return 0;
        }
    }
}
