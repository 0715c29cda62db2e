using System;
using System.IO;

namespace CardModal.Tests
{
    /// <summary>
    /// Folders and files the tests make.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "CardModalTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
