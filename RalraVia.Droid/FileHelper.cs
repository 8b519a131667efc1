using System;
using System.IO;
using RalraVia.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileHelper))]
namespace RalraVia.Droid
{
    public class FileHelper : IFileHelper
    {
        /// <summary>
        /// Keeps the file in the app's private folder.
        /// </summary>
        public string GetLocalFilePath(string filename)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), filename);
        }
    }
}
