using System;
using DataModal;
using System.Xml;


namespace CardModal
{
    /// <summary>
    /// 数据表属性类集合
    /// </summary>
    /// <!--eng>
    ///  DataTable Attribute Class Set 
    /// </eng-->
    public class BritezaDataAttrs : BritezaDataMetaAttrs<BritezaDataMetaAttr>
    {
        /// <summary>
        /// 数据表属性设置对象
        /// </summary>
        /// <param name="index">属性集合的序号</param>
        /// <returns>
        /// 属性对象
        /// </returns>
        /// <!--eng>
        /// DataTable
        /// </eng-->
        public new BritezaDataAttr this[int index] 
        {
            get 
            {
                // The cast throws InvalidCastException if the base collection holds a
                // BritezaDataMetaAttr that is not a BritezaDataAttr.
                return (BritezaDataAttr)base[index];
            }
        }

        /// <summary>
        /// 根据节点读取数据表里面的属性集合(ATTRIBUTE)
        /// </summary>
        /// <param name="parentNode">数据文件配置模板节点</param>
        /// <returns>
        /// 1 读取节点成功
        /// 0 读取节点失败
        /// </returns>
        /// <!--eng>
        ///  Read data form according to nodes, attribute set (ATTRIBUTE)
        /// </eng-->
        public int ReadAttributesConfigNode(XmlNode parentNode)
        {
            try
            {
                foreach (XmlNode node in parentNode.ChildNodes)
                {
                   
                    // Only direct child elements named ATTRIBUTE are read; nested and other nodes
                    // are skipped. Attributes are added in document order.
                    if ((node.NodeType == XmlNodeType.Element) && (node.LocalName == "ATTRIBUTE"))
                    {
                        BritezaDataAttr dataAttr = new BritezaDataAttr();
                        // The read result is not checked; an attribute whose values failed to
                        // parse is still added.
                        dataAttr.ReadAttributeConfigNode(node);
                        this.Add(dataAttr);
                    }
                }
                return 1;
            }
            catch (Exception re)
            {
                throw re;
            }
        }

        /// <summary>
        /// 据属性名称查找属性对象;不区分大小写
        /// </summary>
        /// <param name="fieldName">属性名称;不区分大小写</param>
        /// <returns>
        /// BritezaDataAttr对象 属性名称查找属性对象成功
        /// null 属性名称查找属性对象失败
        /// </returns>
        /// <!--eng>
        /// <returns>
        /// BritezaDataAttr Property class:
        ///  success to find property object
        /// null: bad to find property object
        /// </returns>
        /// </eng-->
        public BritezaDataAttr GetDataAttrByFieldName(String fieldName)
        {
            try
            {
                foreach (BritezaDataAttr dataAttr in this)
                {
                    {
                        // Returns the first case-insensitive match on AttrName, not
                        // AttrDisplayName. A null fieldName matches only an attribute whose
                        // AttrName is also null.
                        if (String.Compare(fieldName, dataAttr.AttrName, true) == 0)
                        {
                            return dataAttr;
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 根据知识表名称表名称和字段名称在属性集合中查找属性对象
        /// </summary>
        /// <param name="tabName">知识表名称</param>
        /// <param name="fieldName">知识表字段名称</param>
        /// <returns>
        /// BritezaDataAttr对象 根据知识表名称表名称和字段名称在属性集合中查找属性对象成功
        /// null 根据知识表名称表名称和字段名称在属性集合中查找属性对象失败
        /// </returns>
        /// <!--eng>
        /// <returns>
        /// BritezaDataAttr Property class:
        ///  success according to the Knowledge table name and field name and  find property object in the attribute set
        /// null: bad according to the Knowledge table name and field name and find property object in the attribute set
        /// </returns>
        /// </eng-->
        public BritezaDataAttr ExistKnowFieldName(String tabName,String fieldName)
        {
            try
            {
                foreach (BritezaDataAttr dataAttr in this)
                {
                    // Both names must match exactly and case-sensitively. Attributes with empty
                    // knowledge names match when empty strings are passed in.
                    if ((tabName == dataAttr.KnowTableName) && (fieldName == dataAttr.KnowFieldName))
                    {
                        return dataAttr;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// 根据属性名称在属性集合中查找属性对象
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>
        /// BritezaDataAttr对象 根据属性名称在属性集合中查找属性对象成功
        /// null 根据属性名称在属性集合中查找属性对象失败
        /// </returns>
        /// <!--eng>
        /// <returns>
        /// BritezaDataAttr Property class:
        ///  success according to attribute name to find attribute object in the attribute set
        /// null: bad according to attribute name to find attribute object in the attribute set
        /// </returns>
        /// </eng-->
        public BritezaDataAttr ExistKnowFieldNameEx(String fieldName)
        {
            try
            {
                foreach (BritezaDataAttr dataAttr in this)
                {

                    // Unlike GetDataAttrByFieldName, this match is case-sensitive and returns the
                    // first exact match.
                    if (fieldName == dataAttr.AttrName)
                    {
                        return dataAttr;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
