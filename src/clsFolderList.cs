using System.Windows.Forms;

namespace ElroVel
{
    /// <summary>
    /// One folder of a source, with the tree node that tells whether it is selected.
    /// </summary>
    public class clsFolderList
    {
        public string DirectoryPath { get; set; }
        public TreeNode TreeNode { get; set; }
    }
}
