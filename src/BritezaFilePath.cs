using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CardModal
{
    /// <summary>
    /// 操作文件路径设置类
    /// </summary>
    /// <!--eng>
    ///  File Path Setting Class
    /// </eng-->
    public class BritezaFilePath
    {
        /// <summary>
        /// 3DC应用程序路径(比如在Debug下是E:\3DC\product\Debug)
        /// </summary>
        /// <!--eng>
        ///  The 3DC Application's File Path (for example in the E:\3DC\product\Debug)
        /// </eng-->
        private static String _AppPath = "";
        /// <summary>
        /// 外挂程序路径;是应用程序的子目录3DCapp(比如在Debug下是E:\3DC\product\Debug\3DCapp)
        /// </summary>
        /// <!--eng>
        ///  The External Load Program File Path;is the 3DCapp sub File path of the Application (for example in the E:\3DC\product\Debug\3DCapp)
        /// </eng-->
        private static String _TDCappPath = "";
        /// <summary>
        /// 打印模版路径;是3DCApp的子目录Template(比如在Debug下是E:\3DC\product\Debug\3DCapp\Template)
        /// </summary>
        /// <!--eng>
        ///  The Template File Path of Print;is 3DCApp sub Template File path(for example in the E:\3DC\product\Debug\3DCapp\Template)
        /// </eng-->
        private static String _TemplatePath = "";
        /// <summary>
        /// 配置文件路径;是3DCapp的子目录ConfigFile(比如在Debug下是E:\3DC\product\Debug\3DCapp\ConfigFile)
        /// </summary>
        /// <!--eng>
        ///  The Configuration File Path;is the ConfigFile sub path of 3DCapp (for example in the E:\3DC\product\Debug\3DCapp\ConfigFile)
        /// </eng-->
        private static String _ConfigFilePath = "";
        /// <summary>
        /// 法规管理数据文件名称(是Xml文件ReguMng.XML)
        /// </summary>
        /// <!--eng>
        ///  The Application Management File Name (is the Xml file ReguMng.XML)
        /// </eng-->
        private static String _ReguMngFileName = "";
        /// <summary>
        /// 法规管理Xml数据文件基类
        /// </summary>
        /// <!--eng>
        ///  The Application Management File XML Base Class
        /// </eng-->
        private static XmlConfigFile _XmlReguMngDoc = null;

        /// <summary>
        /// 操作文件路径设置类构造器
        /// </summary>
        /// <!--eng>
        ///  File Path Setting Class Construct
        /// </eng-->
        public BritezaFilePath()
        {
        }
        /// <summary>
        /// 获取和设置3DC应用程序路径(比如是在D:\9.0\Debug)
        /// </summary>
        /// <!--eng>Acquire and set the 3DC Application's path(for example in the D:\9.0\Debug)
        /// </eng-->
        public static String AppPath
        {
            get
            {
                // Computed once and cached. A later setter call that assigns an empty string makes
                // the next get recompute the path.
                if (_AppPath == "")
                {
                    // Worked example: a base directory of E:\3DC\product\Debug\3DCapp\bin\ becomes
                    // ...\3DCapp\bin after the trailing slash is removed, then ...\3DCapp after
                    // the last segment is dropped, and finally E:\3DC\product\Debug after the
                    // 7-character "\3DCapp" suffix is stripped.
                    _AppPath = System.AppDomain.CurrentDomain.BaseDirectory;
                    if (_AppPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        _AppPath = _AppPath.Remove(_AppPath.Length - 1);
                    }
                    // The last path segment is always dropped, so the result is the parent of the
                    // base directory, not the base directory itself.
                    int intEndPos = _AppPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                    _AppPath = _AppPath.Substring(0, intEndPos);
                    if (_AppPath.EndsWith(System.IO.Path.DirectorySeparatorChar + "3DCapp"))
                    {
                        _AppPath = _AppPath.Remove(_AppPath.Length - 7);
                    }
                }
                return _AppPath;
            }
            set
            {
                _AppPath = value;
                // The setter creates the directory on assignment; null or empty values skip
                // creation.
                if (_AppPath != null && _AppPath != string.Empty && !System.IO.Directory.Exists(_AppPath))
                {
                    System.IO.Directory.CreateDirectory(_AppPath);
                }
            }
        }
        /// <summary>
        /// 获取和设置3DC程序路径;是3DCapp的目录(比如在Debug下是E:\3DC\product\Debug\3DCapp)
        /// </summary>
        /// <!--eng>
        ///  Acquire and set the 3D path;is the 3DCapp path
        /// </eng-->
        public static String TDCappPath
        {
            get
            {
                if (_TDCappPath == "")
                {
                    // The derived paths below are built from AppPath, not from TDCappPath. Setting
                    // TDCappPath does not move the template or configuration folders.
                    _TDCappPath = AppPath + @"\3DCapp";
                    // The folder is created on first read, so reading this property can write to
                    // disk.
                    if (!System.IO.Directory.Exists(_TDCappPath))
                    {
                        System.IO.Directory.CreateDirectory(_TDCappPath);
                    }
                }
                return _TDCappPath;
            }
            set
            {
                _TDCappPath = value;
            }
        }
        /// <summary>
        /// 获取和设置模版路径;是TDCappPath\Template(比如在Debug下是E:\3DC\product\Debug\3DCapp\Template)
        /// </summary>
        /// <!--eng>
        ///  Acquire and set the template path;is TDCappPath\Template
        /// </eng-->
        public static String TemplatePath
        {
            get
            {
                if (_TemplatePath == "")
                {
                    _TemplatePath = AppPath + @"\3DCapp\Template";
                    if (!System.IO.Directory.Exists(_TemplatePath))
                    {
                        System.IO.Directory.CreateDirectory(_TemplatePath);
                    }
                }
                return _TemplatePath;
            }
            set
            {
                _TemplatePath = value;
            }
        }

        /// <summary>
        /// 获取和设置配置文件路径(比如在Debug下是E:\3DC\product\Debug\3DCapp\ConfigFile)
        /// </summary>
        /// <!--eng>
        ///  Acquire and set the Configuration File path
        /// </eng-->
        public static String ConfigFilePath
        {
            get
            {
                if (_ConfigFilePath == "")
                {
                    _ConfigFilePath = AppPath + @"\3DCapp\ConfigFile";
                    if (!System.IO.Directory.Exists(_ConfigFilePath))
                    {
                        System.IO.Directory.CreateDirectory(_ConfigFilePath);
                    }
                    // Only the derived value gets a trailing separator, so callers can append a
                    // file name directly. A value assigned through the setter is returned exactly
                    // as given.
                    _ConfigFilePath = _ConfigFilePath + "\\";
                }
                return _ConfigFilePath;
            }
            set
            {
                _ConfigFilePath = value;
            }
        }
        /// <summary>
        /// 获取和设置法规管理数据文件名称(比如是在D:\5.0\Debug\ReguMng.XML)
        /// </summary>
        /// <!--eng>
        ///  Get and set the Application Management File Name(for example in the D:\5.0\Debug\ReguMng.XML)
        /// </eng-->
        public static String ReguMngFileName
        {
            get
            {
                if (_ReguMngFileName == "")
                {
                    // This file is looked up in the base directory itself, not under AppPath. The
                    // file name is cached even when the file is missing, so the warning appears
                    // only on the first read.
                    _ReguMngFileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ReguMng.XML");
                    if (!System.IO.File.Exists(_ReguMngFileName))
                    {
                        MessageBox.Show("文件" + _ReguMngFileName + "不存在！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                return _ReguMngFileName;
            }
            set
            {
                _ReguMngFileName = value;
            }
        }
        /// <summary>
        /// 法规管理Xml数据文件基类
        /// </summary>
        /// <!--eng>
        ///  The Application Management File XML Base Class
        /// </eng-->
        public static XmlConfigFile XmlReguMngDoc
        {
            get
            {
                if (_XmlReguMngDoc == null)
                {
                    // When the file is missing, an empty document is created and cached. It stays
                    // in use even if the file appears later, until the setter replaces it.
                    if (System.IO.File.Exists(ReguMngFileName))
                    {
                        _XmlReguMngDoc = new XmlConfigFile(ReguMngFileName);
                    }
                    else
                    {
                        _XmlReguMngDoc = new XmlConfigFile();
                    }
                }
                return _XmlReguMngDoc;
            }
            set
            {
                _XmlReguMngDoc = value;
            }
        }
    }
}
