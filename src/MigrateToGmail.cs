/*
 * Maps each source entry to a destination mailbox, then imports its e-mail files over IMAP with
 * Aspose.Email. Load fills in missing mappings by matching address name parts and flattens the
 * caller's tree so folder checkboxes can be looked up by path. "Import Now" starts a
 * BackgroundWorker running LoadData, which walks every source's folder list and imports only
 * folders whose tree node is checked. Each .eml/.emlx file is loaded, converted and passed to
 * ImportMailItems, which appends it to the IMAP folder CreateFolder built from the source's
 * FileName plus the folder's relative path. CurrentFolder, tempLog and cancel_process are shared
 * by the worker, the UI-thread Invoke calls and the Cancel button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Pst;
using System.Text;

namespace ElroVel
{
    public partial class MigrateToGmail : Form
    {
        /// <summary>
        /// Once CreateFolder sets this after a namespace error, it stays true for the form's
        /// lifetime, so every later folder path on each pass is prefixed with "Inbox\\".
        /// </summary>
        bool prefixInbox;
        /// <summary>
        /// Flat list of every node in treeView, roots and all descendants, filled once on Load and
        /// searched by CheckFolderForSave.
        /// </summary>
        private List<TreeNode> ListTreeNode = new List<TreeNode>();
        /// <summary>
        /// Set by LoadData to the source entry being imported.
        /// </summary>
        sourceFileList CurrentSource = null;
        /// <summary>
        /// Written by the Cancel button on the UI thread and polled by LoadData on the worker
        /// thread. LoadData resets it to false at the start of each run.
        /// </summary>
        bool cancel_process;
        EWS_Mapping szFrmMapping;
        PersonalStorage personalStorage = null;
        PersonalStorage pst;
        string currentmailbox = "";

        public AccessParameters _access_paramiter { get; set; }
        
        /// <summary>
        /// When this equals "Demo", LoadData imports at most 30 files from each folder.
        /// </summary>
        public string SoftwareAs { get; set; }
        
        public Product pd { get; set; }
        
        /// <summary>
        /// Overwritten by LoadData with the folder list of each source in turn.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        /// <summary>
        /// Mailbox assigned on Load to any unmapped source whose name part matches no entry in
        /// MailBoxList.
        /// </summary>
        public string defaultusername { get; set; }
        public string usertype { get; set; }
        /// <summary>
        /// Directory where ImportMailItems writes each temporary .eml file before appending it; it
        /// must already exist.
        /// </summary>
        public string tempPath { get; set; }
        /// <summary>
        /// Its nodes' Checked flags decide which folders are imported. Matching is by
        /// TreeNode.FullPath against each clsFolderList's TreeNode.FullPath.
        /// </summary>
        public TreeView treeView { get; set; }
        /// <summary>
        /// Must be set before the form loads: Load maps and lists these entries, and LoadData
        /// imports them in list order.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }

        /// <summary>
        /// Candidate addresses for the automatic mapping on Load. ChangeMappingField does nothing
        /// while this list is empty.
        /// </summary>
        public List<string> MailBoxList { get; set; }
        /// <summary>
        /// When non-empty, it replaces the window caption on Load.
        /// </summary>
        public string main_title { get; set; }
        public bool connecting_thread { get; set; }
        string rootFolder = "Inbox";
        /// <summary>
        /// Set per source to its FileName, not its mapped Mailbox. It becomes the top-level IMAP
        /// folder under which that source's folders are created.
        /// </summary>
        string DestinationStoreName = "";
        string SourceOSTPath = "";
        string foldername = "";
        /// <summary>
        /// IMAP folder that ImportMailItems appends to. LoadData sets it before each non-empty
        /// folder's files are imported.
        /// </summary>
        ImapFolderInfo CurrentFolder;
        FolderInfo currentFolder;
        /// <summary>
        /// Searched by InitFolderPathID for a folder named "Inbox" when folder creation fails.
        /// </summary>
        ImapFolderInfoCollection folderInfoColl;
        /// <summary>
        /// Replaced with a new list for each source.
        /// </summary>
        List<savingLogProgress> MessageLog;
        /// <summary>
        /// Progress row for the folder being imported. The worker increments its saved count, and
        /// the UI thread redraws it through RefreshObject.
        /// </summary>
        savingLogProgress tempLog;
        /// <summary>
        /// Must hold a connected IMAP client before an import starts; CreateFolder and
        /// ImportMailItems use it directly.
        /// </summary>
        public ImapClient imapclientservices
        {
            get; set;
        }
        public MigrateToGmail()
        {
            InitializeComponent();
            // The region is computed from the panel's size at construction, so later size changes
            // do not reshape it. The 4x4 ellipse rounds each corner slightly.
            panelDesktop.Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, panelDesktop.Width, panelDesktop.Height, 4, 4));
        }
        /// <summary>
        /// Native GDI call that returns a handle to a rounded-rectangle region; Region.FromHrgn
        /// wraps it for the panel.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
       (
           int nLeftRect,     // x-coordinate of upper-left corner
           int nTopRect,      // y-coordinate of upper-left corner
           int nRightRect,    // x-coordinate of lower-right corner
           int nBottomRect,   // y-coordinate of lower-right corner
           int nWidthEllipse, // width of ellipse
           int nHeightEllipse // height of ellipse
       );
        /// <summary>
        /// Auto-maps every source that has no mailbox yet, then shows the sources and flattens the
        /// folder tree for CheckFolderForSave.
        /// </summary>
        private void MigrateToGmail_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(main_title)) { this.Text = main_title; }
            try
            {
                // Sources that already carry a Mailbox keep it unchanged and do not get "Pending"
                // status here.
                foreach (sourceFileList lst in sourceFileListData)
                {
                    if (string.IsNullOrEmpty(lst.Mailbox))
                    {
                        try
                        {
                            lst.Status = "Pending";
                            bool fnd = false;
                            string sfname = lst.FileName;
                            string[] ary = sfname.Split('@');
                            if (ary.Count() > 1)
                            {
                                sfname = ary[0];
                            }
                            foreach (string mb in MailBoxList)
                            {
                                try
                                {
                                    string mbname = "";
                                    // A mailbox without '@' leaves mbname empty, so it matches only
                                    // a source whose name part is empty.
                                    string[] ary1 = mb.Split('@');
                                    if (ary1.Count() > 1)
                                    {
                                        mbname = ary1[0];
                                    }
                                    if (sfname.ToLower() == mbname.ToLower())
                                    {
                                        fnd = true;
                                        lst.Mailbox = mb;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            // Unmatched sources fall back to defaultusername, which may be null or
                            // empty if the caller never set it.
                            if (!fnd)
                            {
                                lst.Mailbox = defaultusername;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            // Rows are added only after mapping, so the list shows the resolved mailboxes
            // immediately.
            objectListView1.AddObjects(sourceFileListData);
            // Retrieve TreeView nodes into generic list
            foreach (TreeNode n in treeView.Nodes)
            {
                ListTreeNode.Add(n);
                BuildTreeNodeList(ListTreeNode, n);
            }
        }
        /// <summary>
        /// Appends every descendant of Node, but not Node itself, in depth-first pre-order: child,
        /// its children, then the next child.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode node in Node.Nodes)
            {
                Nodes.Add(node);
                BuildTreeNodeList(Nodes, node);
            }
        }
        /// <summary>
        /// While an import runs, LoadData has set this button's text to "Cancel". A click then only
        /// raises the flag, and the worker stops at its next check. Otherwise the button closes the
        /// form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (buttonCancel.Text == "Cancel")
            {
                cancel_process = true;
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// Returns the first entry whose FilePath equals filepath exactly. When none matches, it
        /// returns a new empty sourceFileList, never null.
        /// </summary>
        public sourceFileList getSourceFileNode(string filepath)
        {
            sourceFileList NodeData = new sourceFileList();
            foreach (sourceFileList lst in sourceFileListData)
            {
                try
                {
                    if (lst.FilePath == filepath)
                    {
                        NodeData = lst;
                        break;
                    }
                }
                catch { }
            }
            return NodeData;
        }
        /// <summary>
        /// Updates every entry with this FilePath, not just the first, and redraws each changed
        /// row. Nothing changes while MailBoxList is empty.
        /// </summary>
        public void ChangeMappingField(String source, String destination)
        {
            if (MailBoxList.Count > 0)
            {
                foreach (var item in sourceFileListData)
                {
                    if (item.FilePath == source)
                    {
                        item.Mailbox = destination;
                        objectListView1.RefreshObject(item);
                    }
                }
            }

        }
        /// <summary>
        /// Both bounds are exclusive: a toTest equal to start or end returns false.
        /// </summary>
        private bool IsBetween(DateTime toTest, DateTime start, DateTime end)
        {
            return (start < toTest && toTest < end);
        }
        /// <summary>
        /// The first node whose FullPath matches decides the result. A path found in no node
        /// returns false, so that folder is skipped.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool isFolderSave = false;
            foreach (TreeNode node in ListTreeNode)
            {
                if (node.FullPath == fullpath)
                {
                    if (node.Checked) { isFolderSave = true; break; } else { isFolderSave = false; break; }
                }
            }
            return isFolderSave;
        }
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                string[] fid_path_part = append.Split('\\');
                foreach (string s in fid_path_part)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // The Replace keeps the separator a backslash even where the platform
                        // separator differs, because CreateFolder splits on backslash.
                        sourcePath = Path.Combine(sourcePath, s).Replace(Path.DirectorySeparatorChar, '\\');
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Lists only the folder's own files. The suffix test ignores case, so ".EML" files are
        /// picked up too.
        /// </summary>
        private static string[] GetFiles(string path)
        {
            return Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly).Where(s => s.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || s.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase)).ToArray();
        }
        /// <summary>
        /// Returns false only when the folder is missing or an unexpected error escapes. Each file,
        /// subfolder or final delete that fails is skipped silently, so true does not guarantee the
        /// folder is gone.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }
                try
                {
                    string[] files = Directory.GetFiles(folderPath);
                    foreach (string file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }
                }
                catch { }
                // Without recursion, subfolders stay behind. The Directory.Delete below then fails
                // silently on a non-empty folder.
                if (recursive)
                {
                    try
                    {
                        string[] directories = Directory.GetDirectories(folderPath);
                        foreach (string directory in directories)
                        {
                            try
                            {
                                EraseDirectory(directory, recursive);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                try
                {
                    Directory.Delete(folderPath);
                }
                catch { }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Splits on both slash kinds and drops empty parts. "C:\\Mail\\Inbox\\" gives "Inbox", and
        /// a path made only of separators gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path

                .Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries)

                .LastOrDefault();
        }
        /// <summary>
        /// Runs on the BackgroundWorker's thread. Every control change is routed through
        /// buttonMigration.Invoke when called off the UI thread.
        /// </summary>
        private async void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke((MethodInvoker)(() => { buttonCancel.Text = "Cancel"; }));
            }
            else
            {
                buttonCancel.Text = "Cancel";
            }
            // Shared across folders. If listing a folder throws, this keeps the previous folder's
            // files, but counter stays 0, so the counter > 0 check below keeps them from being
            // imported again.
            string[] fileArray = null;
            cancel_process = false;
            if (sourceFileListData.Count > 0)
            {
                try
                {
                    foreach (sourceFileList sofList in sourceFileListData)
                    {
                        // After a cancel, the remaining sources are not imported, but the status
                        // step below still marks each one "Cancel".
                        if (!cancel_process)
                        {
                            MessageLog = new List<savingLogProgress>();
                            SourceOSTPath = sofList.FilePath;
                            FolderList = sofList.FolderList;
                            DestinationStoreName = sofList.FileName;
                            CurrentSource = sofList;
                            // A source with no folder list does no work and is still marked
                            // "Completed" below.
                            if (FolderList != null)
                            {
                                // Disabling the button stops a second click from starting another
                                // worker while this one runs. It is re-enabled after the last
                                // source.
                                if (buttonMigration.InvokeRequired)
                                {
                                    buttonMigration.Invoke((MethodInvoker)(() => {
                                        buttonMigration.Enabled = false;
                                    sofList.Status = "Running";
                                    }));
                                }
                                else
                                {
                                    buttonMigration.Enabled = false;
                                    sofList.Status = "Running";
                                }
                                try
                                {
                                    if (FolderList != null)
                                    {
                                        foreach (clsFolderList item in FolderList)
                                        {
                                            if (CheckFolderForSave(item.TreeNode.FullPath))
                                            {
                                                if (!cancel_process)
                                                {
                                                    // The folder path relative to the source root.
                                                    // FilePath "C:\\Mail" and DirectoryPath
                                                    // "C:\\Mail\\Inbox\\Sub" give "\\Inbox\\Sub".
                                                    // Replace removes every occurrence of FilePath, not
                                                    // just a leading one.
                                                    string path = item.DirectoryPath;
                                                    path = path.Replace(sofList.FilePath, "");
                                                    // When the folder is the source root itself, nothing
                                                    // is left, so its own name is used: "C:\\Mail" gives
                                                    // "Mail".
                                                    if (string.IsNullOrEmpty(path))
                                                    {
                                                        path = GetLastPathSegment(item.DirectoryPath);
                                                    }
                                                    int counter = 0;
                                                    try
                                                    {
                                                        // Only the folder's own files are counted;
                                                        // subfolders are separate entries in FolderList.
                                                        fileArray = GetFiles(item.DirectoryPath);
                                                        counter = fileArray.Length;
                                                    }
                                                    catch { }
                                                    // Provide the custom location path  
                                                    if (!string.IsNullOrEmpty(path))
                                                    {
                                                        string foldernames = PathCombine(DestinationStoreName, path);
                                                        if (!string.IsNullOrEmpty(foldernames))
                                                        {
                                                            if (!cancel_process)
                                                            {
                                                                try
                                                                {
                                                                    if (buttonMigration.InvokeRequired)
                                                                    {
                                                                        buttonMigration.Invoke((MethodInvoker)(() => {
                                                                            // Each imported folder gets its own log row, even an
                                                                            // empty one, so the list shows every checked folder
                                                                            // with its file count.
                                                                            tempLog = new savingLogProgress();
                                                                            tempLog.mailbox_name = DestinationStoreName;
                                                                            tempLog.folder_path = path;
                                                                            tempLog.loaded_message_count = counter;
                                                                            tempLog.saved_message_count = 0;
                                                                            toolStripStatusL1.Text = "Please wait... loading folder";
                                                                            // The +1 keeps Maximum at least 1 for an empty
                                                                            // folder and above every value i reaches.
                                                                            progressBar1.Maximum = counter + 1;
                                                                            if (tempLog != null)
                                                                            {
                                                                                fastObjectListView1.AddObject(tempLog);
                                                                                fastObjectListView1.RefreshObject(tempLog);
                                                                                fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                            }
                                                                        }));
                                                                    }
                                                                    else
                                                                    {
                                                                        tempLog = new savingLogProgress();
                                                                        tempLog.mailbox_name = DestinationStoreName;
                                                                        tempLog.folder_path = path;
                                                                        tempLog.loaded_message_count = counter;
                                                                        tempLog.saved_message_count = 0;
                                                                        toolStripStatusL1.Text = "Please wait... loading folder";
                                                                        progressBar1.Maximum = counter + 1;
                                                                        if (tempLog != null)
                                                                        {
                                                                            fastObjectListView1.AddObject(tempLog);
                                                                            fastObjectListView1.RefreshObject(tempLog);
                                                                            fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                        }
                                                                    }
                                                                    // Empty folders create no IMAP folder.
                                                                    if (counter > 0)
                                                                    {
                                                                        // Null here means both creation and the Inbox
                                                                        // fallback failed, and then the folder's files are
                                                                        // skipped.
                                                                        CurrentFolder = InitFolderPathID(foldernames, "");
                                                                        if (CurrentFolder != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Appends in ImportMailItems name CurrentFolder, so
                                                                                // if this select throws, the error is only logged
                                                                                // and the messages still go to CurrentFolder.
                                                                                imapclientservices.SelectFolder(CurrentFolder.Name);
                                                                                imapclientservices.SubscribeFolder(imapclientservices.CurrentFolder.Name);
                                                                            }
                                                                            catch (Exception e)
                                                                            {
                                                                                Console.WriteLine(e.Message);
                                                                            }
                                                                            // Restarts at 0 for each folder.
                                                                            int pb = 0;


                                                                            foreach (string fl in fileArray)
                                                                            {

                                                                                // i is the file's 1-based position in the folder. It
                                                                                // also counts files that fail to load, but
                                                                                // saved_message_count counts only the messages
                                                                                // actually appended.
                                                                                int i = ++pb;
                                                                                if (SoftwareAs == "Demo")
                                                                                {
                                                                                    // The cap applies to each folder separately, not to
                                                                                    // the whole run.
                                                                                    if (i > 30) { break; }
                                                                                }
                                                                                // Checked before each file, so a cancel lets the
                                                                                // current file finish first.
                                                                                if (cancel_process) { break; }
                                                                                try
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        if (File.Exists(fl))
                                                                                        {
                                                                                            // UTF-8 is the preferred text encoding when
                                                                                            // Aspose.Email reads each .eml/.emlx file.
                                                                                            var eml_opt = new EmlLoadOptions { PrefferedTextEncoding = Encoding.UTF8 };
                                                                                            MailMessage currentmessage = MailMessage.Load(fl, eml_opt);
                                                                                            if (currentmessage != null)
                                                                                            {
                                                                                                var message = Aspose.Email.Mapi.MapiMessage.FromMailMessage(currentmessage);
                                                                                                if (message != null)
                                                                                                {
                                                                                                    if (CurrentFolder != null)
                                                                                                    {
                                                                                                        // ImportMailItems rethrows on failure. That skips
                                                                                                        // the increment below and lands in the empty catch,
                                                                                                        // so the failed file counts in i but not in
                                                                                                        // saved_message_count.
                                                                                                        ImportMailItems(message);
                                                                                                    }
                                                                                                    tempLog.saved_message_count++;

                                                                                                    if (buttonMigration.InvokeRequired)
                                                                                                    {

                                                                                                        buttonMigration.Invoke((MethodInvoker)(() => {
                                                                                                            // Runs only after a successful append. When the
                                                                                                            // message has no Subject, the status text and row
                                                                                                            // are not refreshed for that file.
                                                                                                            progressBar1.Value = i;
                                                                                                            if (message.Subject != null)
                                                                                                            {
                                                                                                                toolStripStatusL1.Text = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject + " )";
                                                                                                                if (tempLog != null)
                                                                                                                {
                                                                                                                    fastObjectListView1.RefreshObject(tempLog);
                                                                                                                }
                                                                                                            }
                                                                                                        }));
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (message.Subject != null)
                                                                                                        {
                                                                                                            toolStripStatusL1.Text = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject + " )";
                                                                                                            if (tempLog != null)
                                                                                                            {
                                                                                                                fastObjectListView1.RefreshObject(tempLog);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {

                                                                                    }
                                                                                }
                                                                                catch { }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                catch { }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        // Each processed source gets a final status, "Cancel" or "Completed",
                        // whether or not any of its folders were imported.
                        if (buttonMigration.InvokeRequired)
                        {
                            buttonMigration.Invoke((MethodInvoker)(() => {
                                if (cancel_process)
                            {
                                sofList.Status = "Cancel";
                            }
                            else
                            {
                                sofList.Status = "Completed";
                            }
                                objectListView1.RefreshObject(sofList);
                            }));
                        }
                        else
                        {
                            if (cancel_process)
                            {
                                sofList.Status = "Cancel";
                            }
                            else
                            {
                                sofList.Status = "Completed";
                            }
                            objectListView1.RefreshObject(sofList);
                        }
                    }
                    // This runs after the loop even when cancelled, so the final texts tell the
                    // two cases apart. Afterwards the button text is no longer "Import Now", so
                    // the next click closes the form.
                    if (buttonMigration.InvokeRequired)
                    {
                        buttonMigration.Invoke((MethodInvoker)(() => {
                            buttonMigration.Enabled = true;
                            progressBar1.Value = 0;
                            buttonMigration.Text = cancel_process ? "Cancelled" : "Completed";
                            toolStripStatusL1.Text = cancel_process ? "Saving process has been cancelled" : "Saving process has been completed successfully";
                        }));
                    }
                    else
                    {
                        buttonMigration.Enabled = true;
                        progressBar1.Value = 0;
                        buttonMigration.Text = cancel_process ? "Cancelled" : "Completed";
                        toolStripStatusL1.Text = cancel_process ? "Saving process has been cancelled" : "Saving process has been completed successfully";
                    }
                }
                catch { }
            }
            // Runs even when there were no sources, so the Cancel button always ends up closing
            // the form again.
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke((MethodInvoker)(() => { buttonCancel.Text = "Exit"; }));
            }
            else
            {
                buttonCancel.Text = "Exit";
            }
        }
        private ImapFolderInfo CreateFolder(string folderPath, string FolderType)
        {
            try
            {
                ImapFolderInfo folderInfo = null;
                String buildPath = "";
                bool retry;
                do
                {
                    retry = false;
                    if (prefixInbox)
                    {
                        // Done on each pass of the loop, so a path after a namespace error is
                        // retried with "Inbox\\" in front.
                        folderPath = "Inbox\\" + folderPath;
                    }
                    // Forward slashes inside names become spaces and brackets are dropped, so they
                    // are not taken as separators or special characters by the server.
                    folderPath = folderPath.Replace("/", " ");
                    folderPath = folderPath.Replace("[", "");
                    folderPath = folderPath.Replace("]", "");

                    buildPath = "";
                    try
                    {
                        foreach (String dir in folderPath.Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(dir))
                                {
                                    buildPath += dir;
                                    if (!imapclientservices.ExistFolder(buildPath))
                                    {
                                        imapclientservices.CreateFolder(buildPath);
                                    }
                                    // buildPath always ends with the delimiter after each level,
                                    // ready for the next name.
                                    buildPath += imapclientservices.Delimiter;
                                }
                            }
                            catch (Exception ex)
                            {
                                // This server reply means top-level folders are not allowed. The
                                // whole path is rebuilt from the start under Inbox.
                                if (ex.Message.Contains("AE_2_1_0006 NO Client tried to access nonexistent namespace"))
                                {
                                    prefixInbox = true;
                                    retry = true;
                                    break;
                                }
                                // Any other failure still ends the level, so the next one is built
                                // under it; the last check below finds whether the folder exists.
                                buildPath += imapclientservices.Delimiter;
                            }
                        }
                    }
                    catch { }
                } while (retry);
                // Drops the trailing delimiter. When no level was added, buildPath is empty,
                // Substring throws, and the method returns null.
                folderPath = buildPath.Substring(0, buildPath.Length - 1);

                // A final check that the full path exists, with one more create attempt, before
                // its info is fetched.
                if (imapclientservices.ExistFolder(folderPath))
                {
                    folderInfo = imapclientservices.GetFolderInfo(folderPath);
                }
                else
                {
                    imapclientservices.CreateFolder(folderPath);
                    folderInfo = imapclientservices.GetFolderInfo(folderPath);
                }
                return folderInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Falls back to the folder named "Inbox" in folderInfoColl when CreateFolder returns null
        /// or throws. Returns null if there is no such folder or the collection is null.
        /// </summary>
        private ImapFolderInfo InitFolderPathID(string folderpath, string folderType)
        {
            ImapFolderInfo currentFolder = null;
            try
            {
                currentFolder = CreateFolder(folderpath, folderType);
                if (currentFolder == null)
                {
                    if (folderInfoColl != null)
                    {
                        foreach (ImapFolderInfo fi in folderInfoColl)
                        {
                            if (fi.Name == "Inbox")
                            {
                                currentFolder = fi;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
                if (folderInfoColl != null)
                {
                    foreach (ImapFolderInfo fi in folderInfoColl)
                    {
                        if (fi.Name == "Inbox")
                        {
                            currentFolder = fi;
                            break;
                        }
                    }
                }
            }
            return currentFolder;
        }
        /// <summary>
        /// Either item type leads to the same ImportMailItems call. It acts only when CurrentFolder
        /// is set, and every failure is swallowed.
        /// </summary>
        private void ImportOffice365Server(string itemType, Aspose.Email.Mapi.MapiMessage message)
        {
            try
            {
                if (CurrentFolder != null)
                {
                    try
                    {
                        if (itemType == "IPF.Note" || itemType == "IPM.Note")
                        {
                            ImportMailItems(message);
                        }
                        else
                        {
                            ImportMailItems(message);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Writes the message to a temporary .eml file under tempPath, then appends that file to
        /// CurrentFolder. The file is deleted after the append, whether it succeeds or fails. A
        /// failure is logged and passed on, so the caller does not count the message as saved.
        /// </summary>
        private void ImportMailItems(Aspose.Email.Mapi.MapiMessage message)
        {
            try
            {
                // A new random name each time keeps successive temp files apart, for example
                // tempPath + "\\temp" + "3FA2C01B" + ".eml".
                string fileName = tempPath + "\\temp" + GetFormNumber() + ".eml";
                message.Save(fileName, SaveOptions.DefaultEml);
                try
                {
                    //append massage to folder
                    imapclientservices.AppendMessage(CurrentFolder.Name, fileName);
                }
                finally
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }
        /// <summary>
        /// XORs the four 32-bit words of a new GUID into one number and returns it as uppercase hex
        /// without leading zeros, 1 to 8 characters. Words 1, 2, 4 and 8 give 0xF, which is "F".
        /// Having only 32 bits, two calls can give the same value.
        /// </summary>
        public string GetFormNumber()
        {
            var guid = Guid.NewGuid();
            var bytes = guid.ToByteArray();
            var serialNumber =
                BitConverter.ToUInt32(bytes, 0) ^
                BitConverter.ToUInt32(bytes, 4) ^
                BitConverter.ToUInt32(bytes, 8) ^
                BitConverter.ToUInt32(bytes, 12);

            return serialNumber.ToString("X");

        }

        /// <summary>
        /// Only the "Import Now" text starts a worker. After a run the text is "Completed" or
        /// "Cancelled", so the next click closes the form. The worker has no completion handler;
        /// LoadData makes all its UI updates itself.
        /// </summary>
        private void buttonMigration_Click(object sender, EventArgs e)
        {
            try
            {
                if (buttonMigration.Text == "Import Now")
                {
                    BackgroundWorker backgroundWorker1 = new BackgroundWorker();
                    backgroundWorker1.DoWork += new DoWorkEventHandler(LoadData);
                    backgroundWorker1.RunWorkerAsync();
                }
                else { this.Close(); }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Attached in the designer; it draws nothing extra, so the panel keeps its default
        /// painting.
        /// </summary>
        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
