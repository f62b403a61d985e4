// Stand-in for the EasyStorage save library, which no registry serves: a save device that writes
// real files, one folder per container, under a root folder.
using System;
using System.IO;

namespace EasyStorage
{
    public class SaveDevice
    {
        private readonly string root;

        public SaveDevice(string rootFolder)
        {
            root = rootFolder;
        }

        public bool IsReady
        {
            get { return true; }
        }

        /// <summary>
        /// Writes the file through the given action before it returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            Directory.CreateDirectory(Path.Combine(root, containerName));
            using (FileStream stream = File.Create(PathOf(containerName, fileName)))
                saveAction(stream);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
                loadAction(stream);
        }

        private string PathOf(string containerName, string fileName)
        {
            return Path.Combine(root, containerName, fileName);
        }
    }
}
