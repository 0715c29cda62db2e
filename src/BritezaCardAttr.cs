using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CardModal
{
    /// <summary>
    /// 3DC平台数据属性与界面上控件单个绑定类,包括了单个控件的绑定验证及匿名函数
    /// </summary>
    public class BritezaCardAttr
    {
        /// <summary>
        /// 绑定的数据表对象
        /// </summary>
        /// <!--eng>
        ///  The bound data table object
        /// </eng-->
        public BritezaDataTable DtTable;
        /// <summary>
        /// 绑定的数据属性对象
        /// </summary>
        /// <!--eng>
        ///  The bound data attribute object
        /// </eng-->
        public BritezaDataAttr DataAttr;
        /// <summary>
        /// 绑定的文本框控件
        /// </summary>
        /// <!--eng>
        ///  The bound text box control
        /// </eng-->
        public TextBox textBox1;
        /// <summary>
        /// 3DC类转换绑定类对象
        /// </summary>
        /// <!--eng>
        ///  Convert 3DC Data to Binding Class
        /// </eng-->
        public BritezaProcessData ProcessData;
        /// <summary>
        /// 模板名称
        /// </summary>
        /// <!--eng>
        ///  Template name
        /// </eng-->
        private string _TemplateName = "";


        /// <summary>
        /// 构件绑定类构造函数
        /// </summary>
        /// <!--eng>
        ///  The construct function for Component BindingClass
        /// </eng-->
        public BritezaCardAttr()
        {
        }
        /// <summary>
        /// 初始化数据类数据与控件
        /// </summary>
        /// <param name="tempName">模板名称</param>
        /// <returns>
        /// 0 初始化失败　
        /// 1 初始化成功
        /// </returns>
        ///  <!--eng>
        /// <param name="tempName">template name</param>
        /// <returns>
        ///  0:badly initialize
        ///  1:success for initialize
        /// </returns>
        /// </eng-->
        public int InitForm(String tempName)
        {
            // Returns 0 with no message when no text box is attached, so the caller cannot tell
            // this case apart from a bad template definition.
            if (textBox1 == null) return 0;
            this._TemplateName = tempName;
            //read exists attribute control
            try
            {                
                String tabName = "";
                String attrName = "";
                // The control name carries the binding: it must be exactly "table_attribute" with
                // one underscore. A name with no underscore or with two or more gives an empty
                // table or attribute name and is reported as invalid.
                String ctrlName = textBox1.Name;
                String[] tempArray = ctrlName.Split('_');
                if (2 == tempArray.Length)
                {
                    tabName = tempArray[0];
                    attrName = tempArray[1];
                }
                if (tabName == string.Empty || attrName == string.Empty)
                {
                    MessageBox.Show("二次开发模板" + _TemplateName + "中属性名" + ctrlName + "定义无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                // The table is looked up by the part before the underscore and the attribute by
                // the part after it. The attribute match is case-insensitive, so "Beam_width" and
                // "Beam_WIDTH" bind the same attribute.
                this.DtTable = ProcessData.GetDataTable(tabName);
                if (DtTable == null)
                {
                    MessageBox.Show("二次开发模板"+ _TemplateName+"中表名" + tabName + "不存在！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                DataAttr = this.DtTable.DataAttrs.GetDataAttrByFieldName(attrName);
                if (DataAttr == null)
                {
                    MessageBox.Show("二次开发模板"+_TemplateName+"中属性名在相应的表中" + attrName + "不存在！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }                
                // Returns 0 without a message when the table has no process data set. The text box
                // is then left unbound and keeps its original back colour.
                if (DtTable.ProcessDataSet == null) return 0;

                // Binds to the column named by the attribute's display name, not its field name.
                // The column in DtTable.DtTable must therefore carry AttrDisplayName as its name.
                textBox1.DataBindings.Add("Text", DtTable.DtTable, DataAttr.AttrDisplayName);
                // The back colour changes only after binding succeeds, so a coloured box marks a
                // bound attribute.
                textBox1.BackColor = BritezaBackColor.OperBackColor;
                return 1;
            }
            catch (Exception re)
            {
                // Rethrowing the caught variable resets the stack trace to this line.
                throw re;
            }
        }
    }
    public class  BritezaDataType
    {
        public BritezaDataType()
        {

        }
        /// <summary>
        /// 将字符串转换为Int
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <param name="ipSuccess">成功标志(1表示成功,0表示失败)</param>
        /// <returns></returns>
        static public int StringToInt(string ipValue, ref int ipSuccess)
        {
            // The flag is cleared first, so every failure path, including an empty string, leaves
            // it at 0 and the return value at 0. Callers must read the flag to tell a parsed 0
            // from a failure.
            ipSuccess = 0;
            try
            {
                // A null input is not caught here; the parse throws and the method still returns 0
                // with the flag at 0.
                if (ipValue == string.Empty)
                {
                    return 0;
                }
                // Parses with the current culture. Values beyond the int range throw
                // OverflowException, which is caught and returns 0.
                int result = int.Parse(ipValue);
                ipSuccess = 1;
                return result;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 将字符串转换为Double
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <param name="ipSuccess">成功标志(1表示成功,0表示失败)</param>
        /// <returns></returns>
        static public double StringToDouble(string ipValue, ref int ipSuccess)
        {
            ipSuccess = 0;
            try
            {
                // An empty string returns 0.0 with the flag at 0. The current culture decides the
                // decimal separator, so "1,5" and "1.5" can parse differently on different
                // machines.
                if (ipValue == string.Empty)
                {
                    return 0.0;

                }
                Double result = Double.Parse(ipValue);
                ipSuccess = 1;
                return result;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// 将字符串转换为bool
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <param name="ipSuccess">成功标志(1表示成功,0表示失败)</param>
        /// <returns></returns>
        static public bool StringToBool(string ipValue,ref int ipSuccess)
        {
            ipSuccess = 0;
            try
            {
                if (ipValue == string.Empty)
                {
                    return false;
                }
                // bool.Parse accepts only "true" or "false" in any case, with surrounding spaces
                // allowed. "1", "0", "yes" and similar values fail and return false with the flag
                // at 0.
                bool result = bool.Parse(ipValue);
                ipSuccess = 1;
                return result;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 判断字符串是否可以转换为数字
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <returns>
        /// True 可以转换为数字
        /// False 不能转换为数字
        /// </returns>
        static public bool IsNumeric(string ipValue)
        {
            try
            {
                if (ipValue == string.Empty)
                {
                    return false;
                }
                // Anything Double.Parse accepts counts as numeric under the current culture,
                // including thousands separators and exponent forms such as "1e3".
                Double.Parse(ipValue);
                return true;
            }
            catch
            {

                return false;
            }
        }

        /// <summary>
        /// 判断字符串是否可以转换为整数
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <returns>
        /// True 可以转换为整数
        /// False 不能转换为整数
        /// </returns>
        static public bool IsInt(string ipValue)
        {
            int tempValue = 0;
            try
            {
                if (ipValue == string.Empty)
                {
                    return false;
                }
                tempValue = int.Parse(ipValue);
                // The round-trip check rejects strings that parse but are not in canonical form.
                // For example, "007", "+5" and " 5" fail, while "5" and "-5" pass.
                if (ipValue == tempValue.ToString())
                {

                    return true;
                }
                return false;
            }
            catch
            {

                return false;
            }
        }


        /// <summary>
        /// 判断字符串是否正整数
        /// </summary>
        /// <param name="ipValue">字符串</param>
        /// <returns>
        /// True 可以转换为正整数
        /// False 不能转换为正整数
        /// </returns>
        static public bool IsPositiveInt(string ipValue)
        {
            int tempValue = 0;
            try
            {
                if (ipValue == string.Empty)
                {
                    return false;
                }
                tempValue = int.Parse(ipValue);
                // Zero is not positive: "0" returns false. The round-trip check also rejects
                // "+3" and "03".
                if ((tempValue > 0)&&(ipValue == tempValue.ToString()))
                {
                    return true;
                }
                return false;
            }
            catch
            {

                return false;
            }
        }

    }

}
