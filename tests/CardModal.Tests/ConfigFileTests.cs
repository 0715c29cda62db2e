/*
 * Tests that XmlConfigFile creates, saves and reloads XML configuration files, and that
 * BritezaFilePath derives its folders from the application folder. Each test works in a fresh
 * folder from TestFiles.NewFolder. BritezaFilePath is used through static properties, so the path
 * test sets each derived path to empty before reading it back. The last test runs BritezaFilePath
 * inside a separate AppDomain based on a copied bin folder, so AppPath is computed there from
 * scratch, and the value is returned through the domain's data slots.
 */
using System;
using System.IO;
using System.Xml;
using CardModal;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// Job 18: configuration files (XmlConfigFile) and paths (BritezaFilePath).
    /// </summary>
    public class ConfigFileTests
    {
        [Fact]
        public void MissingFileGivesEmptyDocumentAndNewFileSavesAndReloads()
        {
            string dir = TestFiles.NewFolder();
            string fileName = Path.Combine(dir, "Card.xml");
            XmlConfigFile missing = new XmlConfigFile(fileName);
            // A file that does not exist gives a null root node, not an exception.
            Assert.Null(missing.XmlRootNode);

            // With a root name, a new document with a CONFIG root is built in memory; the file is
            // written only by SaveConfigFile below.
            XmlConfigFile config = new XmlConfigFile("CONFIG", fileName);
            XmlElement card = XmlConfigFile.AddChildElement(config.XmlDoc, config.XmlRootNode, "CARD", "卡片");
            XmlConfigFile.SetElementAttribute(card, "Name", "A");
            XmlConfigFile.SetNodeAttribute(config.XmlDoc, card, "Width", "10");
            // GenElementID keeps a counter in the root's ID attribute: the first call gives "1"
            // and the second "2", and the reloaded root still holds "2".
            Assert.Equal("1", XmlConfigFile.GenElementID(config.XmlRootNode, "ID"));
            Assert.Equal("2", XmlConfigFile.GenElementID(config.XmlRootNode, "ID"));
            Assert.Equal(1, config.SaveConfigFile());

            XmlConfigFile reloaded = new XmlConfigFile(fileName);
            XmlElement card2 = (XmlElement)reloaded.XmlRootNode.FirstChild;
            string name, width, missingAttr;
            XmlConfigFile.GetElementAttribute(card2, "Name", out name);
            XmlConfigFile.GetNodeAttribute(reloaded.XmlDoc, card2, "Width", out width);
            // An attribute that is not there reads back as an empty string, not null.
            XmlConfigFile.GetNodeAttribute(card2, "None", out missingAttr);
            Assert.Equal("A", name);
            Assert.Equal("10", width);
            Assert.Equal("", missingAttr);
            Assert.Equal("卡片", card2.InnerText);
            Assert.Equal("2", reloaded.XmlRootNode.GetAttribute("ID"));
        }

        [Fact]
        public void PathsFollowTheApplicationFolder()
        {
            string app = TestFiles.NewFolder();
            // Each derived path is set to empty before it is read, and the asserts show it is then
            // rebuilt from AppPath: 3DCapp under the application folder, with Template and
            // ConfigFile\ under that.
            BritezaFilePath.AppPath = app;
            BritezaFilePath.TDCappPath = "";
            BritezaFilePath.TemplatePath = "";
            BritezaFilePath.ConfigFilePath = "";
            char sep = Path.DirectorySeparatorChar;
            Assert.Equal(app + @"\3DCapp", BritezaFilePath.TDCappPath);
            Assert.Equal(app + @"\3DCapp\Template", BritezaFilePath.TemplatePath);
            Assert.Equal(app + @"\3DCapp\ConfigFile\", BritezaFilePath.ConfigFilePath);
            Assert.True(Directory.Exists(app));

            // The rules file is put in the test assembly's base folder, which is where
            // ReguMngFileName resolves once cleared; it is deleted at the end so later runs start
            // without it.
            string reguFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReguMng.XML");
            new XmlConfigFile("REGULATIONS", reguFile);
            BritezaFilePath.ReguMngFileName = "";
            BritezaFilePath.XmlReguMngDoc = null;
            Assert.Equal(reguFile, BritezaFilePath.ReguMngFileName);
            Assert.Equal("REGULATIONS", BritezaFilePath.XmlReguMngDoc.XmlRootNode.Name);
            File.Delete(reguFile);
        }

        /// <summary>
        /// A base of root/3DCapp/bin drops bin and then the trailing 3DCapp, leaving root itself;
        /// root/Debug/bin drops only bin, leaving root/Debug.
        /// </summary>
        [Theory]
        [InlineData("3DCapp/bin", "")]
        [InlineData("Debug/bin", "Debug")]
        public void AppPathDropsTheLastFolderThenATrailing3DCapp(string baseFolder, string expected)
        {
            string root = TestFiles.NewFolder();
            string appBase = Path.Combine(root, baseFolder);
            Directory.CreateDirectory(appBase);
            // The assemblies are copied so the new domain can load the code under test from its
            // own base folder.
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(dll, Path.Combine(appBase, Path.GetFileName(dll)));
            }
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = appBase + Path.DirectorySeparatorChar;
            AppDomain domain = AppDomain.CreateDomain("AppPath", null, setup);
            try
            {
                // DoCallBack runs ReadAppPath inside the new domain, so AppPath is worked out from
                // that domain's base folder.
                domain.DoCallBack(ReadAppPath);
                // For the empty case, Path.Combine(root, "") is root; TrimEnd removes any trailing
                // separator so that the comparison ignores it.
                Assert.Equal(Path.Combine(root, expected).TrimEnd(Path.DirectorySeparatorChar), domain.GetData("AppPath"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// The method is static with no parameters, so it can be passed to DoCallBack as a
        /// CrossAppDomainDelegate; SetData carries the result back to the calling domain.
        /// </summary>
        private static void ReadAppPath()
        {
            AppDomain.CurrentDomain.SetData("AppPath", BritezaFilePath.AppPath);
        }
    }
}
