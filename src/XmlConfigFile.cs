/*
 * Keeps an XmlDocument together with the file path it loads from and saves to. Constructors either
 * leave an empty document, load an existing file, or create and at once write a new one with a
 * declaration and a single root element; ReLoadConfigFile and SaveConfigFile then reuse the stored
 * path. XmlRootNode is refreshed on each load and is null whenever the document has no root.
 * Static helpers read and write attributes, append child elements, and keep an integer ID counter
 * in an attribute.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace CardModal
{
    public class XmlConfigFile
    {
        public XmlDocument XmlDoc;
        public XmlElement XmlRootNode;
        private string _ConfigFileName = "";
        public string ConfigFileName
        {
            get { return this._ConfigFileName; }
            set { this._ConfigFileName = value; }
        }

        /// <summary>
        /// An empty XmlDocument has no DocumentElement, so XmlRootNode starts as null; NewConfigDoc
        /// gives it a root.
        /// </summary>
        public XmlConfigFile()
        {
            this.XmlDoc = new XmlDocument();
            //初始化xml
            this.XmlRootNode = this.XmlDoc.DocumentElement;
        }
        public XmlConfigFile(string configFileName)
        {
            LoadConfigFile(configFileName);
        }
        public XmlConfigFile(string rootElemName, string configFileName)
        {
            NewConfigFile(rootElemName, configFileName);
        }
        /// <summary>
        /// Setting XmlResolver to null stops external resources from being fetched during Load. If
        /// the file does not exist, the document stays empty and XmlRootNode null, yet 1 is still
        /// returned.
        /// </summary>
        public int LoadConfigFile(string configFileName)
        {
            try
            {
                this._ConfigFileName = configFileName;
                this.XmlDoc = new XmlDocument();
                this.XmlDoc.XmlResolver = null;
                if (File.Exists(configFileName))
                {
                    this.XmlDoc.Load(configFileName);
                }
                this.XmlRootNode = this.XmlDoc.DocumentElement;
                return 1;
            }
            catch(Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Clears and reloads the same XmlDocument object, so outside references to XmlDoc stay
        /// valid while elements taken from it earlier are no longer part of it.
        /// </summary>
        public int ReLoadConfigFile()
        {
            try
            {
                this.XmlDoc.RemoveAll();
                this.XmlDoc.XmlResolver = null;
                if (File.Exists(this._ConfigFileName))
                {
                    this.XmlDoc.Load(this._ConfigFileName);
                }
                this.XmlRootNode = this.XmlDoc.DocumentElement;
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary> 
        /// 创建一个xml文档 
        /// </summary> 
        /// <param name="configFileName">xml文档保存路径</param> 
        public int NewConfigFile(string rootElemName, string configFileName)
        {
            try
            {
                this._ConfigFileName = configFileName;
                this.XmlDoc = new XmlDocument();
                XmlNode xnd = this.XmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                this.XmlDoc.AppendChild(xnd);

                this.XmlRootNode = this.XmlDoc.CreateElement("", rootElemName, "");
                this.XmlDoc.AppendChild(this.XmlRootNode);
                this.XmlDoc.Save(this._ConfigFileName);
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Appends to the current document without clearing it, so it expects a document with no
        /// declaration or root yet, as the default constructor leaves it; XmlDocument refuses a
        /// second root element.
        /// </summary>
        public int NewConfigDoc(string rootElemName)
        {
            try
            {
                XmlNode xnd = this.XmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                this.XmlDoc.AppendChild(xnd);

                this.XmlRootNode = this.XmlDoc.CreateElement("", rootElemName, "");
                this.XmlDoc.AppendChild(this.XmlRootNode);
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the other members, it swallows any failure and reports it as 0 instead of
        /// throwing.
        /// </summary>
        public int SaveConfigFile()
        {
            try
            {
                this.XmlDoc.Save(this._ConfigFileName);
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// 设置元素节点属性值的方法
        /// </summary>
        public static void SetNodeAttribute(XmlDocument xmlDoc, XmlNode node, string attrName, string attrValue)
        {
            XmlAttribute nodeAttr = node.Attributes[attrName];
            if (nodeAttr == null)
            {
                nodeAttr = xmlDoc.CreateAttribute("", attrName, "");
                node.Attributes.Append(nodeAttr);
            }
            if (nodeAttr != null)
                nodeAttr.InnerText = attrValue;
        }

        /// <summary>
        /// 获取元素节点属性的方法
        /// </summary>
        public static void GetNodeAttribute(XmlDocument xmlDoc, XmlNode node, string attrName, out string attrValue)
        {
            XmlAttribute nodeAttr = node.Attributes[attrName];
            if (nodeAttr != null)
            {
                attrValue = nodeAttr.Value;
            }
            else
            {
                attrValue = "";
            }
        }

        /// <summary>
        /// 添加一个子元素节点
        /// </summary>
        public static XmlElement AddChildElement(XmlDocument xmlDoc, XmlElement parentElement, string elemName, string elemValue)
        {
            XmlElement element = xmlDoc.CreateElement("", elemName, "");
            if (elemValue != "")
            {
                XmlText xText = xmlDoc.CreateTextNode(elemValue);
                element.AppendChild(xText);
            }
            parentElement.AppendChild(element);
            return element;
        }

        /// <summary>
        /// 添加一个子元素节点
        /// </summary>
        public static XmlElement AddChildElement(XmlDocument xmlDoc, XmlElement parentElement, string elemName)
        {
            XmlElement element = xmlDoc.CreateElement("", elemName, "");
            parentElement.AppendChild(element);
            return element;
        }
        /// <summary>
        /// 设置子元素节点属性值的方法
        /// </summary>
        public static void SetElementAttribute(XmlElement element, string attrName, string attrValue)
        {
            element.SetAttribute(attrName, "", attrValue);
        }
        /// <summary>
        /// XmlElement.GetAttribute already returns an empty string for a missing attribute.
        /// </summary>
        public static void GetElementAttribute(XmlElement element, string attrName, out string attrValue)
        {
            attrValue = "";
            try
            {
                attrValue = element.GetAttribute(attrName, "");
            }
            catch { }
        }

        /// <summary>
        /// 设置节点属性值的方法
        /// </summary>
        public static void SetNodeAttribute(XmlNode node, string attrName, string attrValue)
        {
            node.Attributes[attrName].Value = attrValue;
        }

        /// <summary>
        /// 获取节点属性值的方法
        /// </summary>
        public static void GetNodeAttribute(XmlNode node, string attrName, out string attrValue)
        {
            attrValue = "";
            try
            {
                attrValue = node.Attributes[attrName].Value;
            }
            catch { }
        }
        //生成元素的ID
        public static string GenElementID(XmlElement xElement, string elemID)
        {
            string strID = "";
            GetElementAttribute(xElement, elemID, out strID);
            if (strID == "")//无ID
            {
                strID = "1";
            }
            else//有ID
            {
                strID = (int.Parse(strID) + 1).ToString();
            }
            SetElementAttribute(xElement, elemID, strID);
            return strID;
        }
    }

}
