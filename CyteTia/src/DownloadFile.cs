/*
 * Holds one file-list entry: name, version, path, method, size and a CanUpdate flag. Update reads
 * Name and Version from the local XML list and sets CanUpdate on Program.NeedUpdateFileList
 * entries while comparing versions.
 */
using System;

namespace CyteTia
{
    public class DownloadFile
    {
        private string name;
        private string version;
        private string path;
        private string method;
        private long size;
        /// <summary>
        /// Starts true, so an entry counts as updatable until a version match clears it.
        /// </summary>
        private bool canUpdate = true;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        public bool CanUpdate
        {
            get { return canUpdate; }
            set { canUpdate = value; }
        }
    }
}
