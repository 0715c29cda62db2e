using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace CardModal.Tests
{
    /// <summary>
    /// Folders and files the tests make, and the shipped configuration they read.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "CardModalTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The shipped card configuration (ConfigFile/CardConfig.xml beside the tests).
        /// </summary>
        public static XmlDocument LoadConfig()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFile", "CardConfig.xml"));
            return doc;
        }
    }

    /// <summary>
    /// Closes every modal form that opens while it lives (message boxes, dialogs) from a WinForms timer,
    /// which ticks inside their modal loop, and records their captions; a test that meets one fails
    /// instead of hanging.
    /// </summary>
    internal sealed class DialogGuard : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer _Timer = new Timer();

        public DialogGuard()
        {
            _Timer.Interval = 100;
            _Timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Shown.Add(form.Text);
                    form.Close();
                }
            };
            _Timer.Start();
        }

        public void Dispose()
        {
            _Timer.Stop();
            _Timer.Dispose();
        }
    }
}
