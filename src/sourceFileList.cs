using System.Collections.Generic;

namespace ElroVel
{
    /// <summary>
    /// One source folder of EML files: a row of the mapping list.
    /// </summary>
    public class sourceFileList
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string Mailbox { get; set; }
        public string Status { get; set; }
        public List<clsFolderList> FolderList { get; set; }
    }
}
