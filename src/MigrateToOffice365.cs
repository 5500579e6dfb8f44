/*
 * Imports folders of .eml and .emlx files into Exchange or Office 365 mailboxes through Exchange
 * Web Services, with one mailbox chosen for each source. When the form loads, each source without
 * a mailbox is matched to an entry of MailBoxList by the part before '@'; if none matches,
 * defaultusername is used, and the user can change the choice in the EWS_Mapping dialog. "Import
 * Now" starts a BackgroundWorker that runs LoadData, which walks each source's FolderList, skips
 * folders whose tree node is unchecked, builds the matching folder path in the mailbox with
 * CreateFolder, and uploads each message as MIME through ImportMailItems. Progress rows go to the
 * lower list. Fields such as CurrentFolder, tempLog, currentmailbox and cancel_process carry state
 * from step to step, so one import runs at a time. ReportingMessage runs after each message and
 * renews the OAuth token through RefreshTokan when little time is left.
 */
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Contact = Microsoft.Exchange.WebServices.Data.Contact;
using ExtendedPropertyDefinition = Microsoft.Exchange.WebServices.Data.ExtendedPropertyDefinition;
using Folder = Microsoft.Exchange.WebServices.Data.Folder;

namespace ElroVel
{
    public partial class MigrateToOffice365 : Form
    {
        /// <summary>
        /// Access parameters used for token renewal; ReportingMessage and button16 pass them to
        /// RefreshTokan, and the forced refresh also passes them as the second argument of
        /// RefreshAccessToken.
        /// </summary>
        public AccessParameters _access_paramiter { get; set; }
        /// <summary>
        /// When this equals "Demo", LoadData stops each folder after 30 messages; any other value
        /// imports every file.
        /// </summary>
        public string SoftwareAs { get; set; }
        public Product pd { get; set; }
        /// <summary>
        /// Set to the source being imported at the start of each pass of LoadData's outer loop.
        /// </summary>
        private sourceFileList CurrentSource;
        /// <summary>
        /// Set by the Exit/Cancel button while an import runs and reset to false when LoadData
        /// starts; LoadData checks it before each source, folder and message, so the message in
        /// progress still finishes.
        /// </summary>
        bool cancel_process = false;
        /// <summary>
        /// The mapping dialog that is open, or null when none is; ColumnMapping opens a new dialog
        /// only while this is null, and the dialog's close handler sets it back to null.
        /// </summary>
        EWS_Mapping szFrmMapping;
        /// <summary>
        /// GDI call used by the constructor to build a rounded rectangle region for panelDesktop.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);
        /// <summary>
        /// Folder list of the source now being imported; LoadData replaces it for each source, and
        /// a null value makes LoadData skip that source's folders.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        PersonalStorage personalStorage;
        public string defaultusername { get; set; }
        PersonalStorage pst;
        /// <summary>
        /// Address of the target mailbox for the current source; CreateFolder addresses folders in
        /// that mailbox when this is non-empty, and in the service's own mailbox when it is empty.
        /// </summary>
        string currentmailbox = "";
        /// <summary>
        /// EWS folder that receives the messages of the folder being imported; InitFolderPathID
        /// sets it once per folder and ImportMailItems saves into its Id.
        /// </summary>
        Folder CurrentFolder;
        FolderInfo currentFolder;
        Folder ContactCurrentFolder;
        Folder CalendarCurrentFolder, TaskCurrentFolder, NotesCurrentFolder;
        /// <summary>
        /// When this equals "User", clicks, Enter and the "Click Here" button do not open the
        /// mapping dialog.
        /// </summary>
        public string usertype { get; set; }
        /// <summary>
        /// Directory where ImportMailItems writes a temporary .eml file for each message; it has to
        /// exist and be writable, or every upload fails.
        /// </summary>
        public string tempPath { get; set; }
        /// <summary>
        /// Tree whose checked nodes select the folders to import; Load flattens it into
        /// ListTreeNode, and nodes are matched to folders by FullPath.
        /// </summary>
        public TreeView treeView { get; set; }
        /// <summary>
        /// Sources to import; Load maps their mailboxes and shows them, and LoadData processes them
        /// in list order.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// Mailbox addresses offered for mapping; Load matches file names against them, and an
        /// empty list keeps ChangeMappingField and ColumnMapping from doing anything.
        /// </summary>
        public List<string> MailBoxList { get; set; }
        /// <summary>
        /// Every node of treeView, roots and descendants, in depth-first order; built once in Load
        /// and searched by CheckFolderForSave.
        /// </summary>
        List<TreeNode> ListTreeNode = new List<TreeNode>();
        /// <summary>
        /// File name of the current source; it becomes the first level of each destination path and
        /// is shown as the mailbox name in the progress log.
        /// </summary>
        string DestinationStoreName = "";
        string SourceOSTPath = "";
        string foldername = "";
        /// <summary>
        /// Recreated for each source in LoadData.
        /// </summary>
        List<savingLogProgress> MessageLog;
        /// <summary>
        /// Log row for the folder now being imported; created on the UI thread, its
        /// saved_message_count is raised after each confirmed upload, and RefreshObject redraws it.
        /// </summary>
        savingLogProgress tempLog;
        public bool connecting_thread { get; set; }
        /// <summary>
        /// EWS service used to create folders and upload items; while it is null, LoadData still
        /// reads and counts the files but uploads nothing.
        /// </summary>
        public ExchangeService exservices { get; set; }
        private ExchangeFolderInfo IEWSCurrentFolder;
        private ExchangeFolderInfo IEWSContactCurrentFolder;
        private ExchangeFolderInfo IEWSCalendarCurrentFolder;
        private ExchangeFolderInfo IEWSTaskCurrentFolder;
        private ExchangeFolderInfo IEWSNotesCurrentFolder;
        /// <summary>
        /// Set to true while a token refresh is in progress and set back to false once the refresh
        /// call returns.
        /// </summary>
        bool ews_refresh;
        /// <summary>
        /// Builds the designer controls first, so panelDesktop's width and height are known when
        /// its corner region is made.
        /// </summary>
        public MigrateToOffice365()
        {
            InitializeComponent();
            // Clips panelDesktop to a rectangle with 4-pixel rounded corners, the same size as the
            // panel.
            this.panelDesktop.Region = System.Drawing.Region.FromHrgn(CreateRoundRectRgn(0, 0, panelDesktop.Width, panelDesktop.Height, 4, 4));
        }

        /// <summary>
        /// Auto-maps sources to mailboxes, fills the source list, and flattens the folder tree;
        /// sourceFileListData, MailBoxList and treeView have to be set before the form is shown.
        /// </summary>
        private void MigrateToOffice365_Load(object sender, EventArgs e)
        {
            try
            {
                // A source that already has a mailbox keeps it; only empty ones are matched here.
                foreach (sourceFileList s in sourceFileListData)
                {
                    if (string.IsNullOrEmpty(s.Mailbox))
                    {
                        try
                        {
                            // Only sources mapped here are set to "Pending"; sources that already
                            // had a mailbox keep their status.
                            s.Status = "Pending";
                            bool found = false;
                            string fileName = s.FileName;
                            string[] fileNameParts = fileName.Split('@');
                            if (fileNameParts.Count() > 1)
                            {
                                fileName = fileNameParts[0];
                            }
                            // The first mailbox whose local part matches wins; later matches are
                            // not checked.
                            foreach (string mailbox in MailBoxList)
                            {

                                try
                                {
                                    string mailboxName = "";
                                    // A mailbox without '@' leaves mailboxName empty, so it can only
                                    // match an empty file name.
                                    string[] mailboxParts = mailbox.Split('@');
                                    if (mailboxParts.Count() > 1)
                                    {
                                        mailboxName = mailboxParts[0];
                                    }
                                    if (fileName.ToLower() == mailboxName.ToLower())
                                    {
                                        found = true;
                                        s.Mailbox = mailbox;
                                        break;

                                    }
                                }
                                catch
                                {
                                }
                            }
                            // With no match the source gets defaultusername, which may itself be
                            // empty, and the mapping dialog can then change it.
                            if (found == false)
                            {
                                s.Mailbox = defaultusername;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch { }
            // Runs outside the mapping try, so the list is filled even when some mapping steps
            // failed.
            objectListView1.AddObjects(sourceFileListData);
            // Each root node is added before its subtree, which gives a depth-first, parent-first
            // list of every node.
            foreach (TreeNode node in treeView.Nodes)
            {
                ListTreeNode.Add(node);
                BuildTreeNodeList(ListTreeNode, node);
            }
        }
        /// <summary>
        /// Appends each descendant of Node to Nodes, parent before children, by recursing into
        /// every child in order.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode child in Node.Nodes)
            {
                Nodes.Add(child);
                BuildTreeNodeList(Nodes, child);
            }
        }
        /// <summary>
        /// One button serves as Exit and Cancel; LoadData sets its text to "Cancel" while an import
        /// runs and back to "Exit" afterwards.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cancelling only raises the flag; the worker stops at its next check, and the form
            // stays open.
            if (buttonCancel.Text == "Cancel")
            {
                cancel_process = true;
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Returns the first source whose FilePath equals filepath; with no match it returns a new
        /// empty sourceFileList, so the result is never null.
        /// </summary>
        public sourceFileList getSourceFileNode(string filepath)
        {
            sourceFileList s = new sourceFileList();
            foreach (sourceFileList sf in sourceFileListData)
            {
                try
                {
                    if (sf.FilePath == filepath)
                    {
                        s = sf;
                        break;
                    }
                }
                catch
                {
                }
            }
            return s;
        }
        /// <summary>
        /// Sets the mailbox of every source with the given path, so duplicate paths are all
        /// changed, and redraws each changed row; nothing changes when MailBoxList is empty.
        /// </summary>
        public void ChangeMappingField(string source, string destination)
        {
            if (MailBoxList.Count > 0)
            {
                foreach (sourceFileList s in sourceFileListData)
                {
                    if (s.FilePath == source)
                    {
                        s.Mailbox =destination;
                        objectListView1.RefreshObject(s);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the mapping dialog for the selected source row, selecting the first row when none
        /// is selected, and copies the chosen mailbox back when the dialog reports a change.
        /// </summary>
        public void ColumnMapping()
        {
            // An empty list has nothing to map, so no dialog opens.
            if (objectListView1.Items.Count > 0)
            {
                if (objectListView1.SelectedItem == null)
                {
                    objectListView1.Items[0].Selected = true;
                    objectListView1.Select();
                }
                if (objectListView1.SelectedItem != null)
                {
                    // The first column holds FilePath and sub-item 1 holds Mailbox, following the
                    // column order set in the designer.
                    string filePathsource = objectListView1.SelectedItem.Text;
                    string UserMailboxText = objectListView1.SelectedItem.SubItems[1].Text;
                    if (filePathsource != "")
                    {
                        // A second click while the dialog is open does nothing, because
                        // szFrmMapping is still set.
                        if (MailBoxList.Count > 0 && szFrmMapping == null)
                        {
                            sourceFileList sorceFileObject = getSourceFileNode(filePathsource);
                            // The dialog gets the source path, the current mailbox text, the
                            // mailbox list and the EWS service so it can offer and check
                            // destinations.
                            szFrmMapping = new EWS_Mapping();
                            szFrmMapping.Owner = this;
                            szFrmMapping.CurrentPSTFile = filePathsource;
                            szFrmMapping.OutlookMappingText = UserMailboxText;
                            szFrmMapping.MailBoxList = MailBoxList;
                            szFrmMapping.exservices = exservices;
                            szFrmMapping.StartPosition = FormStartPosition.CenterParent;
                            // The close handler is attached before ShowDialog, so it runs when the
                            // modal dialog closes.
                            szFrmMapping.FormClosed += new FormClosedEventHandler((_, arg) =>
                            {
                                // The result is copied back only when the dialog sets
                                // changeAction; closing it otherwise leaves the mapping unchanged.
                                if (szFrmMapping != null && szFrmMapping.changeAction)
                                {
                                    string source = szFrmMapping.CurrentPSTFile;
                                    string dest = szFrmMapping.OutlookMappingText;
                                    ChangeMappingField(source, dest);
                                }
                                // Clearing the field lets the next click open a new dialog.
                                szFrmMapping = null;
                                this.Enabled = true;
                            });
                            // Modal, so this method returns only after the dialog has closed and
                            // the handler above has run.
                            szFrmMapping.ShowDialog();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Enter on the source list opens the mapping dialog, unless usertype is "User".
        /// </summary>
        private void objectListView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (usertype != "User")
            {
                // Keys.Return converts to the carriage-return character (13) that KeyPress reports
                // for Enter.
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    ColumnMapping();
                }
            }
        }

        /// <summary>
        /// A click anywhere on the source list opens the mapping dialog for the selected row,
        /// unless usertype is "User".
        /// </summary>
        private void objectListView1_Click(object sender, EventArgs e)
        {
            if (usertype != "User")
            {
                ColumnMapping();
            }
        }
        /// <summary>
        /// True only when toTest lies strictly between start and end; a value equal to either end
        /// gives false.
        /// </summary>
        bool IsBetween(DateTime toTest, DateTime start, DateTime end)
        {
            return start < toTest && toTest < end;
        }

        /// <summary>
        /// Returns whether the tree node whose FullPath equals fullpath is checked; with no such
        /// node the result is false.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool enableSave = false;
            // Nodes are searched in ListTreeNode order, so if two nodes share a FullPath only the
            // first one counts.
            foreach (TreeNode getNode in ListTreeNode)
            {
                if (getNode.FullPath == fullpath)
                {
                    if (getNode.Checked)
                    {
                        enableSave = true;
                    }
                    else
                    {
                        enableSave = false;
                    }
                    break;
                }
            }
            return enableSave;
        }

        /// <summary>
        /// Appends append to sourcePath one backslash-separated segment at a time, skipping empty
        /// segments, so "\\Inbox\\Sub" added to "box.pst" gives "box.pst\\Inbox\\Sub"; a null or
        /// empty append returns sourcePath unchanged.
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                // Only backslashes split segments; a forward slash stays inside a segment.
                string[] list = append.Split('\\');
                foreach (string s in list)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        sourcePath = Path.Combine(sourcePath, s);
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Deletes the files of folderPath, then its subfolders when recursive is true, then the
        /// folder itself; each step ignores its own failures.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                // A missing folder returns false before anything is deleted.
                if (!Directory.Exists(folderPath))
                    return false;

                try
                {
                    // Only the folder's own files are deleted here; subfolders are handled by the
                    // recursive branch.
                    foreach (string fileName in Directory.GetFiles(folderPath))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

                // Without recursion, any subfolder stays, and the Directory.Delete below then
                // fails quietly because the folder is not empty.
                if (recursive)
                {
                    try
                    {
                        foreach (string directoryName in Directory.GetDirectories(folderPath))
                        {
                            try
                            {
                                EraseDirectory(directoryName, recursive);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // Fails quietly when files or subfolders remain, so a true result does not
                    // prove that the folder is gone.
                    Directory.Delete(folderPath);
                }
                catch
                {
                }
            }
            catch
            {
                return false;
            }
            // True means the folder existed and no exception escaped the steps above.
            return true;
        }
        /// <summary>
        /// Returns the last non-empty segment, splitting on both slash kinds: "C:\\mail\\Inbox\\"
        /// gives "Inbox"; an empty or separator-only path gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }
        static string[] GetFiles(string path)
        {
            // Only the folder's own files are listed. The extension check ignores case, so ".EML"
            // files are picked up too.
            return Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly).Where(s => s.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || s.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase)).ToArray();
        }
        /// <summary>
        /// Worker-thread body of the import. For each source it walks the checked folders, creates
        /// each matching EWS folder, and uploads every message file, passing all UI changes through
        /// Invoke.
        /// </summary>
        private async void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // buttonMigration's InvokeRequired serves as the thread test for every control,
            // because all of them were created on the same UI thread.
            if (this.buttonMigration.InvokeRequired)
                buttonMigration.Invoke(new MethodInvoker(() => { this.buttonCancel.Text = "Cancel"; }));
            else
            {
                this.buttonCancel.Text = "Cancel";
            }
            string[] arrFiles = null;
            // Cleared before the loop, so a Cancel from an earlier run does not stop this one.
            cancel_process = false;
            if (sourceFileListData.Count > 0)
            {

                try
                {
                    // Sources run in list order; each pass overwrites the per-source fields used
                    // by CreateFolder and the logging code.
                    foreach (sourceFileList sofList in sourceFileListData)
                    {
                        // After a cancel the remaining sources are not imported, but the status
                        // code below still marks each of them "Cancel".
                        if (!cancel_process)
                        {
                            MessageLog = new List<savingLogProgress>();
                            SourceOSTPath = sofList.FilePath;
                            FolderList = sofList.FolderList;
                            DestinationStoreName = sofList.FileName;
                            CurrentSource = sofList;
                            currentmailbox = sofList.Mailbox;
                            // A source with no folder list is skipped, but it is still marked
                            // "Completed" or "Cancel" below.
                            if (FolderList != null)
                            {
                                // The Import button is disabled so it cannot start a second worker
                                // while this one runs.
                                if (this.buttonMigration.InvokeRequired)
                                    this.buttonMigration.Invoke(new MethodInvoker(() => { this.buttonMigration.Enabled = false; sofList.Status = "Running"; }));
                                else
                                {
                                    this.buttonMigration.Enabled = false;
                                    sofList.Status = "Running";
                                }
                                try
                                {
                                    if (FolderList != null)
                                    {
                                        foreach (clsFolderList folderItem in FolderList)
                                        {
                                            // A folder is imported only when its tree node,
                                            // matched by FullPath, is checked.
                                            if (CheckFolderForSave(folderItem.TreeNode.FullPath))
                                            {
                                                if (cancel_process == false)
                                                {
                                                    // The relative path is the folder's path with the
                                                    // source path removed: source "C:\\in\\box" and
                                                    // folder "C:\\in\\box\\Inbox" give "\\Inbox".
                                                    string path = folderItem.DirectoryPath;
                                                    // Replace removes every occurrence of the source
                                                    // path, not only a leading one.
                                                    path = path.Replace(sofList.FilePath, "");
                                                    // The source's root folder leaves an empty path, so
                                                    // its last segment is used instead: "C:\\in\\box"
                                                    // gives "box".
                                                    if (string.IsNullOrEmpty(path))
                                                    {
                                                        path = GetLastPathSegment(folderItem.DirectoryPath);
                                                    }
                                                    // Stays 0 when listing the folder fails; the folder
                                                    // is then logged with 0 items and nothing is
                                                    // uploaded for it.
                                                    int counter = 0;

                                                    try
                                                    {
                                                        // GetFiles lists only this folder's own files; the
                                                        // folders below it have entries of their own.
                                                        arrFiles = GetFiles(folderItem.DirectoryPath);
                                                        // Only .eml and .emlx files count; with 3 of them in
                                                        // the folder, counter is 3 and the log row shows 3
                                                        // loaded.
                                                        counter = arrFiles.Length;
                                                    }
                                                    catch
                                                    { }
                                                    // A relative path that is still empty or null skips
                                                    // the whole folder, log row included.
                                                    if (!string.IsNullOrEmpty(path))
                                                    {
                                                        // The destination path starts with the source's file
                                                        // name, so "box.pst" and "\\Inbox" give
                                                        // "box.pst\\Inbox", which CreateFolder builds under
                                                        // the mailbox root.
                                                        string destPath = PathCombine(DestinationStoreName, path);
                                                        if (!string.IsNullOrEmpty(destPath))
                                                        {
                                                            if (cancel_process == false)
                                                            {
                                                                try
                                                                {
                                                                    // The log row and progress setup run on the UI
                                                                    // thread; Invoke waits for them, so tempLog is set
                                                                    // before the upload loop reads it.
                                                                    if (this.buttonMigration.InvokeRequired)
                                                                        this.buttonMigration.Invoke(new MethodInvoker(() =>
                                                                        {
                                                                            tempLog = new savingLogProgress();
                                                                            tempLog.mailbox_name = DestinationStoreName;
                                                                            tempLog.folder_path = path;
                                                                            tempLog.loaded_message_count = counter;
                                                                            tempLog.saved_message_count = 0;

                                                                            toolStripStatusL1.Text = "Please wait... loading folder";
                                                                            // The maximum is one more than the file count, so
                                                                            // every position i from 1 to counter stays below it;
                                                                            // with 5 files the maximum is 6 and positions 1–5
                                                                            // pass ReportingMessage's Maximum > index test.
                                                                            progressBar1.Maximum = counter+1;
                                                                            if (tempLog != null)
                                                                            {

                                                                                // Adds a new row for each folder and scrolls the
                                                                                // list to its last item.
                                                                                this.fastObjectListView1.AddObject(tempLog);
                                                                                this.fastObjectListView1.RefreshObject(tempLog);
                                                                                this.fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                            }
                                                                        }));
                                                                    else
                                                                    {
                                                                        tempLog = new savingLogProgress();
                                                                        tempLog.mailbox_name = DestinationStoreName;
                                                                        tempLog.folder_path = path;
                                                                        tempLog.loaded_message_count = counter;
                                                                        tempLog.saved_message_count = 0;

                                                                        toolStripStatusL1.Text = "Please wait... loading folder";
                                                                        progressBar1.Maximum = counter+1;
                                                                        if (tempLog != null)
                                                                        {

                                                                            this.fastObjectListView1.AddObject(tempLog);
                                                                            this.fastObjectListView1.RefreshObject(tempLog);
                                                                            this.fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                        }
                                                                    }

                                                                // Folders with no message files get a log row but no
                                                                // EWS folder and no uploads.
                                                                if (counter > 0)
                                                                {
                                                                    // Without a service, CurrentFolder keeps whatever it
                                                                    // held before, but the upload check below also
                                                                    // requires the service, so nothing is saved.
                                                                    if (exservices != null)
                                                                    {
                                                                        // Resolves or creates the destination folder chain
                                                                        // once per folder; a null result skips every upload
                                                                        // for this folder.
                                                                        CurrentFolder = InitFolderPathID(destPath, "");
                                                                    }
                                                                    // i is the 1-based position of the current file and
                                                                    // is raised before the checks, so it also drives the
                                                                    // progress bar and the "n/total" text.
                                                                    int i = 0;
                                                                    foreach (var f in arrFiles)
                                                                    {

                                                                        i++;
                                                                        // In demo mode the 31st file ends the loop, so at
                                                                        // most 30 messages per folder are processed.
                                                                        if (SoftwareAs == "Demo" && i > 30)
                                                                        {
                                                                            break;
                                                                        }
                                                                        // Cancelling stops before the next file; files
                                                                        // already uploaded stay in the mailbox.
                                                                        if (cancel_process)
                                                                        {
                                                                            break;
                                                                        }
                                                                        try
                                                                        {
                                                                            try
                                                                            {
                                                                                // Skips files removed after the folder was listed.
                                                                                if (File.Exists(f))
                                                                                {

                                                                                    // UTF-8 is passed as the preferred text encoding
                                                                                    // when the .eml is loaded.
                                                                                    EmlLoadOptions emlLoadOptions = new EmlLoadOptions();
                                                                                    emlLoadOptions.PrefferedTextEncoding = Encoding.UTF8;

                                                                                    MailMessage msg = MailMessage.Load(f, emlLoadOptions);
                                                                                    if (msg != null)
                                                                                    {
                                                                                        // The message is converted to MAPI form, which
                                                                                        // ImportMailItems saves back to .eml and reads
                                                                                        // DeliveryTime from.
                                                                                        MapiMessage message = MapiMessage.FromMailMessage(msg);
                                                                                        if (message != null)
                                                                                        {
                                                                                            // Uploads only with a service and a resolved folder;
                                                                                            // otherwise the message is just read and reported.
                                                                                            if (exservices != null && CurrentFolder != null)
                                                                                            {
                                                                                                ImportMailItems(CurrentFolder.Id, message);

                                                                                                // This counts confirmed uploads only:
                                                                                                // ImportMailItems throws when a save fails.
                                                                                                tempLog.saved_message_count++;
                                                                                            }
                                                                                            // An exception from ImportMailItems skips this
                                                                                            // block, so a failed message advances neither the
                                                                                            // status text nor the log row.
                                                                                            if (this.buttonMigration.InvokeRequired)
                                                                                                this.buttonMigration.Invoke(new MethodInvoker(() => { 
                                                                                            // Here the bar moves for every message;
                                                                                            // ReportingMessage moves it again only when the
                                                                                            // subject is present.
                                                                                            progressBar1.Value = i;
                                                                                            // Messages without a subject update neither the
                                                                                            // status text nor the log row.
                                                                                            if (message.Subject != null)
                                                                                            {
                                                                                                string sTotal = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject + " )";
                                                                                                ReportingMessage(sTotal,i);
                                                                                                if(tempLog != null)
                                                                                                {
                                                                                                    this.fastObjectListView1.RefreshObject(tempLog);
                                                                                                }
                                                                                            }
       
                                                                                            }));
                                                                                      else 
                                                                                            {
                                                                                                if (message.Subject != null)
                                                                                                {
                                                                                                    string sTotal = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject + " )";
                                                                                                    ReportingMessage(sTotal,i);
                                                                                                    if (tempLog != null)
                                                                                                    {
                                                                                                        this.fastObjectListView1.RefreshObject(tempLog);
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                    }
                                                                                }
                                                                            }
                                                                            catch
                                                                            { }

                                                                            
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                    }
                                                                }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                        }
                        // Runs for every source, including skipped and cancelled ones; after a
                        // cancel, this source and every later one are marked "Cancel".
                        if (this.buttonMigration.InvokeRequired)
                            this.buttonMigration.Invoke(new MethodInvoker(() => { if (cancel_process) { sofList.Status = "Cancel"; } else { sofList.Status = "Completed"; }
                                this.objectListView1.RefreshObject(sofList);
                            }));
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
                            this.objectListView1.RefreshObject(sofList);
                        }
                    }
                    // Re-enables the button with the text "Cancelled" or "Completed"; with a text
                    // other than "Import Now", a click on it closes the form.
                    if (this.buttonMigration.InvokeRequired)
                        this.buttonMigration.Invoke(new MethodInvoker(() =>{
                        this.buttonMigration.Enabled = true;
                        progressBar1.Value = 0;
                        // Once renamed, the button does not start another import while the form
                        // stays open.
                        buttonMigration.Text = cancel_process ? "Cancelled" : "Completed";
                        toolStripStatusL1.Text = cancel_process ? "Saving process has been cancelled" : "Saving process has been completed successfully";
                    }));
                    else
                    {
                        this.buttonMigration.Enabled = true;
                        progressBar1.Value = 0;
                        buttonMigration.Text = cancel_process ? "Cancelled" : "Completed";
                        toolStripStatusL1.Text = cancel_process ? "Saving process has been cancelled" : "Saving process has been completed successfully";
                    }
                }
                catch { }

            }
            // Restores "Exit" even when there were no sources, so the button closes the form
            // again.
            if (this.buttonMigration.InvokeRequired)
                this.buttonMigration.Invoke(new MethodInvoker(() => {  this.buttonCancel.Text = "Exit";}));
            else
            {
                this.buttonCancel.Text = "Exit";
            }
        }

        /// <summary>
        /// Returns the EWS folder for a backslash- or slash-separated path in the target mailbox,
        /// sending contact, calendar and task paths to the well-known folders and otherwise finding
        /// or creating each level under the message root; any failure returns null.
        /// </summary>
        private Folder CreateFolder(string folderPath, string FolderType)
        {
            try
            {
                bool isContactExists = false;
                bool isCalendarexists = false;
                // StringSplitOptions.None keeps empty segments; the level loop below skips them.
                string[] folderNames = folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
                // FolderType is matched case-insensitively by substring and turned into a folder
                // class, so "Calendar Items" becomes "IPF.Appointment"; the tests run in order, so
                // a type naming both a task and a contact becomes "IPF.Task".
                if (FolderType.ToLower().Contains("appointment") || FolderType.ToLower().Contains("calendar"))
                {
                    FolderType = "IPF.Appointment";
                }
                else if (FolderType.ToLower().Contains("activity") || FolderType.ToLower().Contains("journal"))
                {
                    FolderType = "IPF.Activity";
                }
                else if (FolderType.ToLower().Contains("task") || FolderType.ToLower().Contains("task"))
                {
                    FolderType = "IPF.Task";
                }
                else if (FolderType.ToLower().Contains("StickyNote") || FolderType.ToLower().Contains("stickynote"))
                {
                    FolderType = "IPF.StickyNote";
                }
                else if (FolderType.ToLower().Contains("contact") || FolderType.ToLower().Contains("contact"))
                {
                    FolderType = "IPF.Contact";
                }
                

                // TrimEnd('s') lets "Contact", "Contacts" and "contacts" all count as a contact
                // level; the calendar test runs only when there is no contact level.
                if (folderNames.Any(n => n.ToLower().TrimEnd('s') == "contact"))
                {
                    isContactExists = true;
                }
                else if (folderNames.Any(n => n.ToLower().TrimEnd('s') == "calendar"))
                {
                    isCalendarexists = true;
                }
                // Stays null only when the path has no non-empty level, in which case null is
                // returned.
                Folder rootfolder = null;
          
                FolderId ParentFolderID = null;
                    
                // A non-empty currentmailbox addresses the root of that mailbox by FolderId;
                // otherwise the service's own root is bound, which is one server call.
                if (!string.IsNullOrEmpty(currentmailbox))
                {
                    ParentFolderID = new FolderId(WellKnownFolderName.MsgFolderRoot, currentmailbox);
                }
                else
                {

                    rootfolder = Folder.Bind(exservices, WellKnownFolderName.MsgFolderRoot);
                    ParentFolderID = rootfolder.Id;
                }
                
                // Any path with a level named Contact(s), Calendar(s) or Task(s) is sent to the
                // mailbox's well-known folder of that kind. The rest of the path is ignored. The
                // tests run in this order, so a path naming both a contact and a task level goes
                // to Contacts.
                if (isContactExists)
                {
                    // The well-known folder of the mapped mailbox is bound and returned, so the
                    // rest of the path creates no folders.
                    if (!string.IsNullOrEmpty(currentmailbox))
                    {
                        ParentFolderID = new FolderId(WellKnownFolderName.Contacts, currentmailbox);
                        rootfolder = Folder.Bind(exservices, ParentFolderID);
                        return rootfolder;
                    }

                    // Without a mapped mailbox, the service's own well-known folder is used.
                    rootfolder = Folder.Bind(exservices, WellKnownFolderName.Contacts);
                    return rootfolder;
                }
                else if (isCalendarexists)
                {


                    if (!string.IsNullOrEmpty(currentmailbox))
                    {
                        ParentFolderID = new FolderId(WellKnownFolderName.Calendar, currentmailbox);
                        rootfolder = Folder.Bind(exservices, ParentFolderID);
                        return rootfolder;
                    }

                    rootfolder = Folder.Bind(exservices, WellKnownFolderName.Calendar);
                    return rootfolder;
                }
                else if (folderNames.Any(n => n.ToLower().TrimEnd('s') == "task"))
                {
                    if (!string.IsNullOrEmpty(currentmailbox))
                    {
                        ParentFolderID = new FolderId(WellKnownFolderName.Tasks, currentmailbox);
                        rootfolder = Folder.Bind(exservices, ParentFolderID);
                        return rootfolder;
                    }
                    rootfolder = Folder.Bind(exservices, WellKnownFolderName.Tasks);
                    return rootfolder;
                }
                // Walks the path one level at a time, each found or created folder becoming the
                // parent of the next: "box.pst\\Inbox" finds or makes "box.pst" under the root,
                // then "Inbox" under it.
                foreach (string folderName in folderNames)
                {
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        if (exservices != null)
                        {
                            try
                            {
                              
                                    // Lists the current parent's direct children, with the page
                                    // size set to Int32.MaxValue so that all of them come back in
                                    // one call.
                                    FindFoldersResults findFolderResults = exservices.FindFolders(ParentFolderID, new FolderView(Int32.MaxValue));



                                bool exists = false;

                                // Each child is checked; if several have the name, the last one
                                // listed becomes the parent.
                                foreach (Folder folder in findFolderResults)
                                {
                                    if (isContactExists)
                                    {
                                        if (folder.FolderClass == "IPF.Contact")
                                        {
                                            ContactCurrentFolder = folder;
                                        }
                                    }
                                    else if (isCalendarexists)
                                    {
                                        if (folder.FolderClass == "IPF.Appointment")
                                        {
                                            CalendarCurrentFolder = folder;
                                        }
                                    }


                                    // Names must match exactly, case included, so "inbox" will not
                                    // reuse a folder named "Inbox".
                                    if (folder.DisplayName == folderName)
                                    {
                                        exists = true;
                                        rootfolder = folder;
                                        ParentFolderID = folder.Id;
                                    }
                                }

                                // A missing level is created under the current parent with the
                                // folder class chosen below.
                                if (!exists)
                                {
                                    // A class is chosen only while FolderType is empty; once one
                                    // is set, it is reused for every level created after it in
                                    // this call, so "box.pst\\Journal" with neither folder present
                                    // creates both as "IPF.Note".
                                    if (FolderType == "")
                                    {
                                        if (folderName == "Inbox")
                                        {
                                            FolderType = "IPF.Note";
                                        }
                                        else if (folderName == "Contacts")
                                        {
                                            FolderType = "IPF.Contact";
                                        }
                                        else if (folderName == "Calendar")
                                        {
                                            FolderType = "IPF.Appointment";
                                        }
                                        else if (folderName == "Journal")
                                        {
                                            FolderType = "IPF.Activity";
                                        }
                                        else if (folderName == "Tasks")
                                        {
                                            FolderType = "IPF.Task";
                                        }
                                        else
                                        {
                                            FolderType = "IPF.Note";
                                        }
                                    }
                                    // The new folder gets the level's name and the chosen class;
                                    // Save puts it under ParentFolderID on the server.
                                    Folder createFolder =
                                        new Folder(exservices)
                                        {
                                            DisplayName = folderName,
                                            FolderClass = FolderType
                                        };
                                    // After Save the folder has a server Id, which the next level
                                    // uses as its parent.
                                    createFolder.Save(ParentFolderID);


                                    rootfolder = createFolder;
                                    ParentFolderID = createFolder.Id;
                                }
                            }
                            catch (Exception ce)
                            {
                                // Any EWS failure on a level ends the walk with null, and LoadData
                                // then uploads nothing for that folder.
                                Console.WriteLine(ce.Message);
                                return null;
                            }
                        }
                    }
                }
                // The folder of the last level, either existing or newly created.
                return rootfolder;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Runs CreateFolder; if an exception reaches here, the message is shown and the service's
        /// own Inbox is returned.
        /// </summary>
        Folder InitFolderPathID(string folderpath, string folderType)
        {
            try
            {

                // CreateFolder reports its failures by returning null, which this passes through
                // unchanged.
                return CreateFolder(folderpath, folderType);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return Folder.Bind(exservices, WellKnownFolderName.Inbox);
            }

        }
        /// <summary>
        /// Saves one item into CurrentFolder, choosing the upload method by item class; IPF and IPM
        /// forms of a class are both accepted, and unknown classes are saved as mail.
        /// </summary>
        void ImportOffice365Server(string itemType, MapiMessage message)
        {
            try
            {
                // With no current folder nothing is saved, and the item is dropped without a
                // message.
                if (CurrentFolder != null)
                {
                    try
                    {
                        // ImportMailItems rethrows after showing its error; the catch below
                        // swallows it, so callers of this method cannot see the failure.
                        if (itemType == "IPF.Note" || itemType == "IPM.Note")
                        {
                            ImportMailItems(CurrentFolder.Id, message);

                        }
                        else if (itemType == "IPF.Contact" || itemType == "IPM.Contact")
                        {

                            // The cast throws when the item is not really a contact; the exception
                            // is swallowed and the item is skipped.
                            MapiContact mapiCont = (MapiContact)message.ToMapiMessageItem();
                            if (mapiCont != null)
                            {
                                ImportContactItems(CurrentFolder.Id, mapiCont);
                            }

                        }
                        else if (itemType == "IPF.Appointment" || itemType == "IPM.Appointment")
                        {
                            MapiCalendar mCalendar = (MapiCalendar)message.ToMapiMessageItem();
                            if (mCalendar != null)
                            {
                                ImportAppointmentItems(CurrentFolder.Id, mCalendar);
                            }
                        }
                        else if (itemType == "IPF.Task" || itemType == "IPM.Task")
                        {
                            MapiTask mapiTask = (MapiTask)message.ToMapiMessageItem();
                            if (mapiTask != null)
                            {
                                ImportTaskItems(CurrentFolder.Id, mapiTask);
                            }
                        }

                        else
                        {
                            // Any other class, sticky notes and journal items included, is
                            // uploaded as a mail message.
                            ImportMailItems(CurrentFolder.Id, message);
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// This method for importing Mails to the office 365 account using Exchange Web Service API
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="message"></param>
        private void ImportMailItems(FolderId folder, MapiMessage message)
        {
            // Writes the message to a temporary .eml file, uploads its bytes as the MIME content
            // of a new EWS message, and stores it in folder; on failure it shows the error and
            // rethrows.
            try
            {
                // Each message gets its own temp file name, so concurrent or leftover files do not
                // collide. The file is deleted after the save, whether it succeeds or fails.
                string destinationPath = tempPath + "\\temp" + GetFormNumber() + ".eml";
                // Saving through Aspose produces the MIME text that EWS accepts as MimeContent.
                message.Save(destinationPath, SaveOptions.DefaultEml);
                EmailMessage emailMessage = new EmailMessage(exservices);

               
                // The whole file is read into one array; the int cast limits this to files under 2
                // GB.
                using (FileStream fs = new FileStream(destinationPath, FileMode.Open, FileAccess.Read))
                {
                    Byte[] b = new Byte[fs.Length];
                    int totalBytesToRead = (int)fs.Length;
                    int offset = 0;
                    // Read may return fewer bytes than asked, so the loop continues until the file
                    // is read; a zero return ends it early and leaves the rest of the array zero.
                    while (totalBytesToRead > 0)
                    {
                        int bytesRead = fs.Read(b, offset, totalBytesToRead);
                        if (bytesRead == 0) break;
                        offset += bytesRead;
                        totalBytesToRead -= bytesRead;
                    }
                    // The bytes are sent as UTF-8 MIME content, and the server builds the item
                    // from them.
                    emailMessage.MimeContent = new MimeContent("UTF-8", b);
                    fs.Close();
                }

                // 0x0E06 and 0x0E07 are the MAPI delivery-time and message-flags properties; flag
                // value 1 marks the message as read.
                ExtendedPropertyDefinition OldMessageISRead = new ExtendedPropertyDefinition(0x0E07, Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer);
                emailMessage.SetExtendedProperty(new ExtendedPropertyDefinition(0x0E06, Microsoft.Exchange.WebServices.Data.MapiPropertyType.SystemTime), message.DeliveryTime);
                // Both properties are set before the first save, so the stored copy keeps the
                // source's delivery time and shows as read.
                emailMessage.SetExtendedProperty(OldMessageISRead, 0x0001);

                try
                {
                    // The only call here that reaches the server; an error from it goes through
                    // finally and then to the catch below.
                    emailMessage.Save(folder);
                }
                finally
                {
                    // The temp file is deleted whether the save succeeds or throws.
                    File.Delete(destinationPath);
                }

                emailMessage = null;
            }
            catch (Exception ex)
            {
                // The error is shown, then passed on so that the caller does not count the
                // message as saved.
                MessageBox.Show(ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Makes a short random hex name: the four 32-bit words of a new GUID are combined with XOR
        /// into one UInt32, giving up to 8 hex digits.
        /// </summary>
        public string GetFormNumber()
        {
            Guid g = Guid.NewGuid();
            byte[] bytes = g.ToByteArray();
            // XOR folds all 128 bits into 32, so every part of the GUID affects the result.
            UInt32 i = BitConverter.ToUInt32(bytes, 0) ^
                       BitConverter.ToUInt32(bytes, 4) ^
                       BitConverter.ToUInt32(bytes, 8) ^
                       BitConverter.ToUInt32(bytes, 12);
            // "X" gives uppercase hex without leading zeros, so the name can have fewer than 8
            // digits.
            return i.ToString("X");
        }
        /// <summary>
        /// Copies name, work details, addresses, e-mail addresses and phone numbers from a MAPI
        /// contact to a new EWS contact and saves it in folder; failures go to the console and are
        /// not rethrown.
        /// </summary>
        private void ImportContactItems(FolderId folder, MapiContact mContact)
        {
            try
            {
                // Three address entries are built: entry for business, entry1 for home and entry2
                // for other.
                Contact contact = new Contact(exservices);

                PhysicalAddressEntry entry = new PhysicalAddressEntry();
                PhysicalAddressEntry entry1 = new PhysicalAddressEntry();
                PhysicalAddressEntry entry2 = new PhysicalAddressEntry();
                EmailAddress email1 = new EmailAddress();
                EmailAddress email2 = new EmailAddress();
                EmailAddress email3 = new EmailAddress();
                // Each group of fields has its own try, so a failure in one group loses only the
                // rest of that group, and the contact is still saved.
                try
                {
                    string displayname = mContact.NameInfo.DisplayName;
                    if (!string.IsNullOrEmpty(displayname))
                    {
                        try
                        {
                            contact.DisplayName = displayname;
                        }
                        catch { }
                    }
                    // Given, middle and surname are assigned even when null or empty, unlike most
                    // other fields.
                    try
                    {
                        contact.GivenName = mContact.NameInfo.GivenName;
                        contact.MiddleName = mContact.NameInfo.MiddleName;
                        contact.Surname = mContact.NameInfo.Surname;
                        // The contact files as "Surname, GivenName".
                        contact.FileAsMapping = FileAsMapping.SurnameCommaGivenName;
                    }
                    catch { }
                    // Only non-empty strings are copied; empty source fields leave the EWS
                    // property unset.
                    try
                    {
                        string companyname = mContact.ProfessionalInfo.CompanyName;
                        if (!string.IsNullOrEmpty(companyname))
                        {
                            contact.CompanyName = companyname;
                        }
                        string department = mContact.ProfessionalInfo.DepartmentName;
                        if (!string.IsNullOrEmpty(department))
                        {
                            contact.Department = department;
                        }
                        string manager = mContact.ProfessionalInfo.ManagerName;
                        if (!string.IsNullOrEmpty(manager))
                        {
                            contact.Manager = manager;
                        }
                        string officeLocation = mContact.ProfessionalInfo.OfficeLocation;
                        if (!string.IsNullOrEmpty(officeLocation))
                        {
                            contact.OfficeLocation = officeLocation;
                        }
                        string profession = mContact.ProfessionalInfo.Profession;
                        if (!string.IsNullOrEmpty(profession))
                        {
                            contact.Profession = profession;
                        }
                        string title = mContact.ProfessionalInfo.Title;
                        if (!string.IsNullOrEmpty(title))
                        {
                            contact.JobTitle = title;
                        }
                        string assist = mContact.ProfessionalInfo.Assistant;
                        if (!string.IsNullOrEmpty(assist))
                        {
                            contact.AssistantName = assist;
                        }
                        string personalHomePage = mContact.PersonalInfo.PersonalHomePage;
                        string businesPage = mContact.PersonalInfo.BusinessHomePage;
                        if (!string.IsNullOrEmpty(businesPage))
                        {
                            contact.BusinessHomePage = businesPage;
                        }
                        string spouse = mContact.PersonalInfo.SpouseName;
                        if (!string.IsNullOrEmpty(spouse))
                        {
                            contact.SpouseName = spouse;
                        }
                        // Address and Street both go to Street; when both are present, Street is
                        // written later and wins.
                        string homeaddress = mContact.PhysicalAddresses.HomeAddress.Address;
                        if (!string.IsNullOrEmpty(homeaddress))
                        {
                            entry1.Street = homeaddress;
                        }
                        string homecity = mContact.PhysicalAddresses.HomeAddress.City;
                        if (!string.IsNullOrEmpty(homecity))
                        {
                            entry1.City = homecity;
                        }
                        string homeCountry = mContact.PhysicalAddresses.HomeAddress.Country;
                        if (!string.IsNullOrEmpty(homeCountry))
                        {
                            entry1.CountryOrRegion = homeCountry;
                        }
                        // The country code is appended to the country with no separator, so
                        // "Germany" and "DE" give "GermanyDE".
                        string homecountryCode = mContact.PhysicalAddresses.HomeAddress.CountryCode;
                        if (!string.IsNullOrEmpty(homecountryCode))
                        {
                            entry1.CountryOrRegion += homecountryCode;
                        }

                        string homePCode = mContact.PhysicalAddresses.HomeAddress.PostalCode;
                        if (!string.IsNullOrEmpty(homePCode))
                        {
                            entry1.PostalCode = homePCode;
                        }
                        string homepostoffice = mContact.PhysicalAddresses.HomeAddress.PostOfficeBox;
                        string homestate = mContact.PhysicalAddresses.HomeAddress.StateOrProvince;
                        if (!string.IsNullOrEmpty(homestate))
                        {
                            entry1.State = homestate;
                        }
                        // Written after Address, so a non-empty Street replaces the value taken
                        // from Address.
                        string homestreet = mContact.PhysicalAddresses.HomeAddress.Street;
                        if (!string.IsNullOrEmpty(homestreet))
                        {
                            entry1.Street = homestreet;
                        }
                        //WORK
                        string Workadd = mContact.PhysicalAddresses.WorkAddress.Address;

                        if (!string.IsNullOrEmpty(Workadd))
                        {
                            entry.Street = Workadd;
                        }
                        string Workcity = mContact.PhysicalAddresses.WorkAddress.City;
                        if (!string.IsNullOrEmpty(Workcity))
                        {
                            entry.City = Workcity;
                        }
                        string workCountry = mContact.PhysicalAddresses.WorkAddress.Country;
                        if (!string.IsNullOrEmpty(workCountry))
                        {
                            entry.CountryOrRegion = workCountry;
                        }
                        string workCountyCode = mContact.PhysicalAddresses.WorkAddress.CountryCode;

                        string WorkPCode = mContact.PhysicalAddresses.WorkAddress.PostalCode;
                        if (!string.IsNullOrEmpty(WorkPCode))
                        {
                            entry.PostalCode = WorkPCode;
                        }
                        string workpostoffice = mContact.PhysicalAddresses.WorkAddress.PostOfficeBox;
                        string Workstate = mContact.PhysicalAddresses.WorkAddress.StateOrProvince;
                        if (!string.IsNullOrEmpty(Workstate))
                        {
                            entry.State = Workstate;
                        }
                        string Workstreet = mContact.PhysicalAddresses.WorkAddress.Street;
                        if (!string.IsNullOrEmpty(Workstreet))
                        {
                            entry.Street = Workstreet;
                        }
                        //OTHER
                        string otheradd = mContact.PhysicalAddresses.OtherAddress.Address;
                        if (!string.IsNullOrEmpty(otheradd))
                        {
                            entry2.Street = otheradd;
                        }
                        string othercity = mContact.PhysicalAddresses.OtherAddress.City;
                        if (!string.IsNullOrEmpty(othercity))
                        {
                            entry2.City = othercity;
                        }
                        string Othercountry = mContact.PhysicalAddresses.OtherAddress.Country;
                        if (!string.IsNullOrEmpty(Othercountry))
                        {
                            entry2.CountryOrRegion = Othercountry;
                        }
                        string Othercountrycode = mContact.PhysicalAddresses.OtherAddress.CountryCode;

                        string OPostCode = mContact.PhysicalAddresses.OtherAddress.PostalCode;
                        if (!string.IsNullOrEmpty(OPostCode))
                        {
                            entry2.PostalCode = OPostCode;
                        }
                        string otherpostoffice = mContact.PhysicalAddresses.OtherAddress.PostOfficeBox;
                        string Otherstate = mContact.PhysicalAddresses.OtherAddress.StateOrProvince;
                        if (!string.IsNullOrEmpty(Otherstate))
                        {
                            entry2.State = Otherstate;
                        }

                        string OtherStreet = mContact.PhysicalAddresses.OtherAddress.Street;
                        if (!string.IsNullOrEmpty(OtherStreet))
                        {
                            entry2.Street = OtherStreet;
                        }

                        // All three entries are assigned, even when a source address is empty.
                        contact.PhysicalAddresses[PhysicalAddressKey.Home] = entry1;
                        contact.PhysicalAddresses[PhysicalAddressKey.Business] = entry;
                        contact.PhysicalAddresses[PhysicalAddressKey.Other] = entry2;
                    }
                    catch { }
                    // An e-mail slot is filled only when the source has an address; a display name
                    // alone is not enough.
                    try
                    {
                        bool flag1 = false;
                        string displayname1 = mContact.ElectronicAddresses.Email1.DisplayName;
                        if (!string.IsNullOrEmpty(displayname1))
                        {
                            email1.Name = displayname1;
                            flag1 = true;
                        }
                        string Email1 = mContact.ElectronicAddresses.Email1.EmailAddress;
                        if (!string.IsNullOrEmpty(Email1))
                        {
                            email1.Address = Email1;
                            flag1 = true;
                        }


                        bool flag2 = false;
                        string displayname2 = mContact.ElectronicAddresses.Email2.DisplayName;
                        if (!string.IsNullOrEmpty(displayname2))
                        {
                            email2.Name = displayname2;
                            flag2 = true;
                        }
                        string Email2 = mContact.ElectronicAddresses.Email2.EmailAddress;
                        if (!string.IsNullOrEmpty(Email2))
                        {
                            email2.Address = Email2;
                            flag2 = true;
                        }


                        bool flag3 = false;
                        string displayname3 = mContact.ElectronicAddresses.Email3.DisplayName;
                        if (!string.IsNullOrEmpty(displayname3))
                        {
                            email3.Name = displayname3;
                            flag3 = true;
                        }
                        string Email3 = mContact.ElectronicAddresses.Email3.EmailAddress;
                        if (!string.IsNullOrEmpty(Email3))
                        {
                            email3.Address = Email3;
                            flag3 = true;
                        }

                        // flag1 is also set by a display name alone, so the Address test decides
                        // whether slot 1 is filled.
                        if (flag1 && email1.Address != null)
                        {
                            contact.EmailAddresses[EmailAddressKey.EmailAddress1] = email1;
                        }
                        if (flag2 && email2.Address != null)
                        {
                            contact.EmailAddresses[EmailAddressKey.EmailAddress2] = email2;
                        }
                        if (flag3 && email3.Address != null)
                        {
                            contact.EmailAddresses[EmailAddressKey.EmailAddress3] = email3;
                        }
                    }
                    catch { }
                    // Phone numbers, fax numbers, initials, nickname and body are copied only when
                    // non-empty; fax numbers come from ElectronicAddresses, not Telephones.
                    try
                    {
                        string AssisPhone = mContact.Telephones.AssistantTelephoneNumber;
                        if (!string.IsNullOrEmpty(AssisPhone))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.AssistantPhone] = AssisPhone;
                        }

                        string business2 = mContact.Telephones.Business2TelephoneNumber;
                        if (!string.IsNullOrEmpty(business2))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = business2;
                        }

                        string business = mContact.Telephones.BusinessTelephoneNumber;
                        if (!string.IsNullOrEmpty(business))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.BusinessPhone] = business;
                        }

                        string callback = mContact.Telephones.CallbackTelephoneNumber;
                        if (!string.IsNullOrEmpty(callback))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.Callback] = callback;
                        }

                        string fax = mContact.ElectronicAddresses.HomeFax.FaxNumber;
                        if (!string.IsNullOrEmpty(fax))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.HomeFax] = fax;
                        }
                        string businessfax = mContact.ElectronicAddresses.BusinessFax.FaxNumber;
                        if (!string.IsNullOrEmpty(businessfax))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.BusinessFax] = businessfax;
                        }


                        string cartelephone = mContact.Telephones.CarTelephoneNumber;
                        if (!string.IsNullOrEmpty(cartelephone))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.CarPhone] = cartelephone;
                        }

                        string CompanyMainTelephoneNumber = mContact.Telephones.CompanyMainTelephoneNumber;
                        if (!string.IsNullOrEmpty(CompanyMainTelephoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.CompanyMainPhone] = CompanyMainTelephoneNumber;
                        }

                        string Home2TelephoneNumber = mContact.Telephones.Home2TelephoneNumber;
                        if (!string.IsNullOrEmpty(Home2TelephoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.HomePhone2] = Home2TelephoneNumber;
                        }

                        string homenumber = mContact.Telephones.HomeTelephoneNumber;
                        if (!string.IsNullOrEmpty(homenumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.HomePhone] = homenumber;
                        }

                        string isdn = mContact.Telephones.IsdnNumber;
                        if (!string.IsNullOrEmpty(isdn))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.Isdn] = isdn;
                        }

                        string mobilenumber = mContact.Telephones.MobileTelephoneNumber;
                        if (!string.IsNullOrEmpty(mobilenumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.MobilePhone] = mobilenumber;
                        }
                        string OtherTelephoneNumber = mContact.Telephones.OtherTelephoneNumber;
                        if (!string.IsNullOrEmpty(OtherTelephoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.OtherTelephone] = OtherTelephoneNumber;
                        }
                        string PagerTelephoneNumber = mContact.Telephones.PagerTelephoneNumber;
                        if (!string.IsNullOrEmpty(PagerTelephoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.Pager] = PagerTelephoneNumber;
                        }
                        string   PrimaryTelephoneNumber = mContact.Telephones.PrimaryTelephoneNumber;
                        if (!string.IsNullOrEmpty(PrimaryTelephoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.PrimaryPhone] = PrimaryTelephoneNumber;
                        }

                        string RadiPhoneNumber = mContact.Telephones.RadioTelephoneNumber;
                        if (!string.IsNullOrEmpty(RadiPhoneNumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.RadioPhone] = RadiPhoneNumber;
                        }
                        string telexnumber = mContact.Telephones.TelexNumber;
                        if (!string.IsNullOrEmpty(telexnumber))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.Telex] = telexnumber;
                        }

                        string teletyp = mContact.Telephones.TtyTddPhoneNumber;
                        if (!string.IsNullOrEmpty(teletyp))
                        {
                            contact.PhoneNumbers[PhoneNumberKey.TtyTddPhone] = teletyp;
                        }

                        string Initials = mContact.NameInfo.Initials;
                        if (!string.IsNullOrEmpty(Initials))
                        {
                            contact.Initials = Initials;
                        }

                        string Nickname = mContact.NameInfo.Nickname;
                        if (!string.IsNullOrEmpty(Nickname))
                        {
                            contact.NickName = Nickname;
                        }
                        // The body is copied as is, with no body type set here.
                        string Body = mContact.Body;

                        if (!string.IsNullOrEmpty(Body))
                        {
                            contact.Body = Body;
                        }
                    }
                    catch { }

                    // The server call; a failure is written to the console and the contact is lost
                    // with no report to the caller.
                    try
                    {
                        contact.Save(folder);


                    }
                    catch (Exception exx)
                    {
                        Console.WriteLine(exx.Message);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Copies body, attachments, start, subject, location and end from a MAPI calendar item to
        /// a new EWS appointment and saves it in folder; every error is swallowed or written to the
        /// console.
        /// </summary>
        private void ImportAppointmentItems(FolderId folder, MapiCalendar mAppointment)
        {
            try
            {
                Appointment app = new Appointment(exservices);
                // One try covers all fields, so a failure on one skips the fields after it, and
                // the appointment is still saved with the rest.
                try
                {
                
                    app.Body = mAppointment.Body;
                    // Each attachment is added by file name and bytes; one that fails is skipped
                    // and the others are kept.
                    if (mAppointment.Attachments.Count > 0)
                    {
                        foreach (var Attach in mAppointment.Attachments)
                        {
                            try
                            {
                                app.Attachments.AddFileAttachment(Attach.FileName,
                                    Attach.BinaryData);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Start and end come from the MAPI item as given, with no time-zone conversion
                    // here.
                    app.Start = mAppointment.StartDate;
                    app.Subject = mAppointment.Subject;
                    app.Location = mAppointment.Location;
                    app.End = mAppointment.EndDate;
                }
                catch
                {
                }
                try
                {
                    // A save failure is swallowed with no message, so the appointment is dropped
                    // without a trace.
                    app.Save(folder);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.Message);
            }
        }
        /// <summary>
        /// Saves a note as an EWS message with class "IPM.StickyNote" and a plain-text body and
        /// subject; all errors are swallowed.
        /// </summary>
        private void ImportStickyNoteItems(FolderId folder, MapiNote message)
        {
            try
            {
                EmailMessage stickyNote = new EmailMessage(exservices);
                try
                {
                    // The body is sent as plain text.
                    stickyNote.Body = new MessageBody(BodyType.Text, message.Body);

                    // The item class is set before saving, so the server stores it as a sticky
                    // note rather than as mail.
                    stickyNote.ItemClass = "IPM.StickyNote";
                    stickyNote.Subject = message.Subject;
                }
                catch
                {
                }
                try
                {
                    // A save failure is swallowed, and the note is dropped with no message.
                    stickyNote.Save(folder);
                }

                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Converts message to a MAPI task and saves it as an EWS task in folder through the
        /// service passed in; it reads no fields of the form.
        /// </summary>
        static void ImportActivityItems(ExchangeService service, FolderId folder, MapiMessage message)
        {
            try
            {
                Task task = new Task(service);
                MapiTask mapiTask = new MapiTask();
                // When the message is not a task, the cast throws, the outer catch ends the
                // method, and nothing is saved.
                mapiTask = (MapiTask)message.ToMapiMessageItem();

                // One try covers all fields, so a failure skips the later fields, and the task is
                // still saved.
                try
                {
                    task.Body = mapiTask.Body;
                    if (mapiTask.Attachments.Count > 0)
                    {
                        foreach (var Attach in mapiTask.Attachments)
                        {
                            try
                            {
                                task.Attachments.AddFileAttachment(Attach.FileName, Attach.BinaryData);
                            }
                            catch
                            {
                            }
                        }
                    }

                    task.StartDate = mapiTask.StartDate;
                    task.Subject = mapiTask.Subject;
                    task.DueDate = mapiTask.DueDate;
                }
                catch
                {
                }
                try
                {
                    // A save failure is swallowed, and the task is dropped with no message.
                    task.Save(folder);
                }

                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Copies body, attachments, start date, subject and due date from a MAPI task to a new EWS
        /// task and saves it in folder; all errors are swallowed.
        /// </summary>
        private void ImportTaskItems(FolderId folder, MapiTask mMapiTask)
        {
            try
            {
                Task task = new Task(exservices);
                try
                {
                    // One try covers all fields; attachments that fail are skipped one by one, and
                    // a failure elsewhere skips the fields after it.
                    task.Body = mMapiTask.Body;
                    if (mMapiTask.Attachments.Count > 0)
                    {
                        foreach (var Attach in mMapiTask.Attachments)
                        {
                            try
                            {
                                task.Attachments.AddFileAttachment(Attach.FileName, Attach.BinaryData);
                            }
                            catch
                            {
                            }
                        }
                    }

                    task.StartDate = mMapiTask.StartDate;
                    task.Subject = mMapiTask.Subject;
                    task.DueDate = mMapiTask.DueDate;
                }
                catch
                {
                }
                try
                {
                    // A save failure is swallowed, and the task is dropped with no message.
                    task.Save(folder);
                }

                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the import while the button reads "Import Now"; once LoadData has renamed it
        /// "Completed" or "Cancelled", a click closes the form.
        /// </summary>
        private void buttonMigration_Click(object sender, EventArgs e)
        {
            try
            {
                // The text acts as the state, so no separate flag records whether an import has
                // run.
                if (buttonMigration.Text == "Import Now")
                {
                    // A new worker is made for each start; nothing handles its completion, since
                    // LoadData updates the UI itself through Invoke.
                    BackgroundWorker backgroundWorker1 = new BackgroundWorker();
                    backgroundWorker1.DoWork += LoadData;
                    backgroundWorker1.RunWorkerAsync();
                }
                else
                {
                    // Closes the form after an import has finished or been cancelled.
                    this.Close();
                }
            }
            catch(Exception)
            {

            }
        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Opens the mapping dialog for the selected source, in the same way as a click on the
        /// list, unless usertype is "User".
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (usertype != "User")
            {
                ColumnMapping();
            }
        }

        /// <summary>
        /// Opens a help page about EWS throttling in the default browser.
        /// </summary>
        private void button15_Click(object sender, EventArgs e)
        {
            string page = "https://www.vendor.example/setting/disable-ews-throttling-in-exchange-online.html";
            try
            {
                // Process.Start with a URL goes through the shell, which hands it to the
                // registered browser.
                System.Diagnostics.Process.Start(page);
            }
            catch (Win32Exception)
            {
                // Mono's shell execution finds no handler for a URL; xdg-open hands it to the
                // system's browser.
                System.Diagnostics.Process.Start("xdg-open", page);
            }
        }
        /// <summary>
        /// Forced token refresh, started by the refresh button; it works only for MFA logins and
        /// ends by showing the token's expiry time and minutes left.
        /// </summary>
        private async void RefreshTokan(bool refresh,ExchangeService temp_exchangeservices, AccessParameters _access_paramiter_temp)
        {
            string TokanStatus = "Please wait ....";
            double k = 0;
            DateTime end = DateTime.Now;
            // With no parameters, or a login type other than "MFA", nothing happens and the label
            // keeps its text.
            if (_access_paramiter_temp != null)
            {
                if (_access_paramiter_temp._login_type == "MFA")
                {
                    // With an existing service, the token is refreshed and the credentials of that
                    // same service object are replaced; otherwise a new service is built further
                    // down.
                    if (_access_paramiter_temp.exservices != null)
                    {
                        try
                        {
                            // Raised before the refresh call and cleared only when it returns
                            // without an exception.
                            ews_refresh = true;
                            if (labelTokan.InvokeRequired)
                                labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Please wait -- refresh access token"; }));
                            else
                            {
                                labelTokan.Text = "Please wait -- refresh access token";
                            }
                            if (_access_paramiter_temp != null)
                            {
                                try
                                {
                                    AuthenticationResult authResult = null;
                                    try
                                    {
                                        // Awaits the refresh and stores the result back on the
                                        // parameters, so later refreshes start from the new token.
                                        authResult = _access_paramiter_temp.authResult = await _access_paramiter_temp.RefreshAccessToken(_access_paramiter_temp.authResult, _access_paramiter);

                                        if (authResult != null)
                                        {
                                            // The ExchangeService keeps its URL and headers; only
                                            // the OAuth token on it changes.
                                            _access_paramiter_temp.exservices.Credentials = new Microsoft.Exchange.WebServices.Data.OAuthCredentials(_access_paramiter_temp.authResult.AccessToken);
                                            temp_exchangeservices = _access_paramiter_temp.exservices;
                                        }
                                        if (labelTokan.InvokeRequired)
                                            labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Refresh tokan Successfully: " + _access_paramiter_temp.authResult.Account.Username; }));
                                        else
                                        {
                                            labelTokan.Text = "Refresh tokan Successfully: " + _access_paramiter_temp.authResult.Account.Username;
                                        }
                                        // Not reached when the refresh throws, so ews_refresh then
                                        // stays true.
                                        ews_refresh = false;
                                    }
                                    catch (MsalException msalex)
                                    {
                                        labelTokan.Text = $"Error acquiring access token: {msalex.Message}";
                                    }

                                }
                                catch (Exception ex)
                                {
                                    labelTokan.Text = ex.Message;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            labelTokan.Text = ex.Message;
                        }
                    }
                    else
                    {
                        // No service yet: gets a token, then builds a new ExchangeService from it.
                        try
                        {
                            if (labelTokan.InvokeRequired)
                                labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Please wait -- refresh access token"; }));
                            else
                            {
                                labelTokan.Text = "Please wait -- refresh access token";
                            }
                            // Makes sure the form's own parameters exist before anything uses
                            // them.
                            if (_access_paramiter == null)
                            {
                                _access_paramiter = new AccessParameters();
                            }

                            try
                            {
                                AuthenticationResult authResult = null;
                                try
                                {
                                    ews_refresh = true;

                                    // A public client application for the stored client and tenant
                                    // IDs, using the "common" authority.
                                    var pca = PublicClientApplicationBuilder
                                   .CreateWithApplicationOptions(new PublicClientApplicationOptions()
                                   {
                                       ClientId = _access_paramiter_temp.ClientId,
                                       TenantId = _access_paramiter_temp.TenantId
                                   })
                                   .WithAuthority(AzureCloudInstance.AzurePublic, "common")
                                   .Build();

                                    string signInType = "common";
                                    _access_paramiter_temp.Tenant_type = signInType;
                                    // A raised _delete_action asks for a new token; otherwise the
                                    // stored result is refreshed; .Result blocks this method until
                                    // either finishes.
                                    if (_access_paramiter_temp._delete_action)
                                    {
                                        authResult = _access_paramiter_temp.authResult = _access_paramiter_temp.GetAccessToken(_access_paramiter_temp).Result;
                                    }
                                    else
                                    {
                                        authResult = _access_paramiter_temp.authResult = _access_paramiter_temp.RefreshAccessToken(_access_paramiter_temp.authResult, _access_paramiter_temp).Result;
                                    }
                                    // Lists cached accounts and blocks until they are returned;
                                    // the list is not used further here.
                                    var accounts = pca.GetAccountsAsync().Result;
                                    ews_refresh = false;
                                }
                                catch (MsalException msalex)
                                {
                                    MessageBox.Show($"Error acquiring access token: {msalex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                try
                                {
                                    // Without a token no service is built, and the caller's
                                    // service stays as it was.
                                    if (authResult != null)
                                    {
                                        _access_paramiter_temp.exservices = new ExchangeService();
                                        // Points the service at the fixed Exchange Online EWS
                                        // endpoint.
                                        _access_paramiter_temp.exservices.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");


                                        _access_paramiter_temp.exservices.Credentials = new
                                            Microsoft.Exchange.WebServices.Data.OAuthCredentials(authResult.AccessToken);
                                        // X-AnchorMailbox names the signed-in account, so requests
                                        // go to that account's mailbox.
                                        _access_paramiter_temp.exservices.HttpHeaders.Add("X-AnchorMailbox", authResult.Account.Username);

                                        Mailbox mBox = new Mailbox(authResult.Account.Username);
                                        try
                                        {
                                            FolderView view = new FolderView(Int32.MaxValue);
                                            // Listing the root folders checks the new token and
                                            // service; a failure shows an error box and leaves the
                                            // timeout at its default.
                                            FindFoldersResults findFolderResults = _access_paramiter_temp.exservices.FindFolders(WellKnownFolderName.MsgFolderRoot, view);

                                            // The timeout is in milliseconds, so 900 * 1000 gives
                                            // 15 minutes per request.
                                            _access_paramiter_temp.exservices.Timeout = 900 * 1000;
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }

                                    }
                                }
                                catch (MsalException msalex)
                                {
                                    MessageBox.Show($"Error acquiring access token: {msalex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            // Updated only when a service now exists.
                            if (_access_paramiter_temp.exservices != null)
                            {
                                temp_exchangeservices = _access_paramiter_temp.exservices;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    // Expiry and minutes left: an expiry of 10:30 with a local time of 10:12 shows
                    // "(Minute :18)"; if reading the expiry throws, the label keeps "Please wait
                    // ....".
                    try
                    {
                        var expire = _access_paramiter_temp.session_expire_time;
                        if (expire != null)
                        {
                            TokanStatus = _access_paramiter_temp.currentmailbox + " Tokan Expire Time : " + expire.LocalDateTime.ToString();
                            // end is the time this method started, so the minutes are counted from
                            // the start of the refresh.
                            k = expire.LocalDateTime.Subtract(end).TotalMinutes;

                            TokanStatus = TokanStatus + " (Minute :" + k.ToString() + ")";

                        }
                    }
                    catch
                    {


                    }
                    // Written through Invoke when needed, because the caller may be on a worker
                    // thread.
                    if (labelTokan.InvokeRequired)
                        labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = TokanStatus; }));
                    else
                    {
                        labelTokan.Text = TokanStatus;
                    }
                }
            }
        }
        /// <summary>
        /// Automatic refresh, called by ReportingMessage after each reported message; with an
        /// existing MFA service it renews the token only when fewer than 10 minutes remain, and
        /// with no service it builds one.
        /// </summary>
        private async void RefreshTokan( ExchangeService temp_exchangeservices, AccessParameters _access_paramiter_temp)
        {
            string TokanStatus = "Please wait ....";
            double k = 0;
            DateTime end = DateTime.Now;

            if (_access_paramiter_temp != null)
            {
                // Logins other than "MFA" are never refreshed here.
                if (_access_paramiter_temp._login_type == "MFA")
                {
                    // With an existing service, the time left is read first and decides whether a
                    // refresh is needed.
                    if (_access_paramiter_temp.exservices != null)
                    {
                        try
                        {
                            // Expiry text and minutes left, as in the forced refresh; if this
                            // throws, k stays 0, which is below 10, so a refresh follows.
                            var expire = _access_paramiter_temp.session_expire_time;
                            if (expire != null)
                            {
                                TokanStatus = _access_paramiter_temp.currentmailbox + " Tokan Expire Time : " + expire.LocalDateTime.ToString();
                                // With 25 minutes left, k is 25 and only the label is updated;
                                // with 7 minutes left, k is 7 and the token is refreshed.
                                k = expire.LocalDateTime.Subtract(end).TotalMinutes;

                                TokanStatus = TokanStatus + " (Minute :" + k.ToString() + ")";

                            }
                        }
                        catch
                        {


                        }
                        try
                        {
                            // The 10-minute margin refreshes the token before it expires during a
                            // long upload.
                            if (k < 10)
                            {
                                ews_refresh = true;
                                if (labelTokan.InvokeRequired)
                                    labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Please wait -- refresh access token"; }));
                                else
                                {
                                    labelTokan.Text = "Please wait -- refresh access token";
                                }
                                if (_access_paramiter_temp != null)
                                {
                                    try
                                    {
                                        AuthenticationResult authResult = null;
                                        try
                                        {
                                            // Awaited, so control goes back to the caller at once;
                                            // ReportingMessage does not wait for the refresh.
                                            authResult = _access_paramiter_temp.authResult = await _access_paramiter_temp.RefreshAccessToken(_access_paramiter_temp.authResult, _access_paramiter_temp);

                                            if (authResult != null)
                                            {
                                                _access_paramiter_temp.exservices.Credentials = new Microsoft.Exchange.WebServices.Data.OAuthCredentials(_access_paramiter_temp.authResult.AccessToken);
                                                temp_exchangeservices = _access_paramiter_temp.exservices;
                                            }
                                            if (labelTokan.InvokeRequired)
                                                labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Refresh tokan Successfully: " + _access_paramiter_temp.authResult.Account.Username; }));
                                            else
                                            {
                                                labelTokan.Text = "Refresh tokan Successfully: " + _access_paramiter_temp.authResult.Account.Username;
                                            }
                                            ews_refresh = false;
                                        }
                                        catch (MsalException msalex)
                                        {
                                            labelTokan.Text = $"Error acquiring access token: {msalex.Message}";
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        labelTokan.Text = ex.Message;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            labelTokan.Text = ex.Message;
                        }
                    }
                    else
                    {
                        // No service yet: a token is fetched and a new ExchangeService is built,
                        // as in the forced refresh, with no check on time left.
                        try
                        {
                            if (labelTokan.InvokeRequired)
                                labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = "Please wait -- refresh access token"; }));
                            else
                            {
                                labelTokan.Text = "Please wait -- refresh access token";
                            }
                            // Only a fallback: the outer check already requires the parameters to
                            // be non-null.
                            if (_access_paramiter_temp == null)
                            {
                                _access_paramiter_temp = new AccessParameters();
                            }

                            try
                            {
                                AuthenticationResult authResult = null;
                                try
                                {
                                    ews_refresh = true;

                                    var pca = PublicClientApplicationBuilder
                                   .CreateWithApplicationOptions(new PublicClientApplicationOptions()
                                   {
                                       ClientId = _access_paramiter_temp.ClientId,
                                       TenantId = _access_paramiter_temp.TenantId
                                   })
                                   .WithAuthority(AzureCloudInstance.AzurePublic, "common")
                                   .Build();

                                    string signInType = "common";
                                    _access_paramiter_temp.Tenant_type = signInType;
                                    // Token acquisition blocks through .Result, so this branch
                                    // holds up its caller until the call completes.
                                    if (_access_paramiter_temp._delete_action)
                                    {
                                        authResult = _access_paramiter_temp.authResult = _access_paramiter.GetAccessToken(_access_paramiter_temp).Result;
                                    }
                                    else
                                    {
                                        authResult = _access_paramiter_temp.authResult = _access_paramiter_temp.RefreshAccessToken(_access_paramiter_temp.authResult, _access_paramiter_temp).Result;
                                    }
                                    var accounts = pca.GetAccountsAsync().Result;
                                    ews_refresh = false;
                                }
                                catch (MsalException msalex)
                                {
                                    MessageBox.Show($"Error acquiring access token: {msalex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                try
                                {
                                    if (authResult != null)
                                    {
                                        // A new service replaces any earlier one on the
                                        // parameters; the caller's service variable is not
                                        // replaced.
                                        _access_paramiter_temp.exservices = new ExchangeService();
                                        _access_paramiter_temp.exservices.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");


                                        _access_paramiter_temp.exservices.Credentials = new
                                            Microsoft.Exchange.WebServices.Data.OAuthCredentials(authResult.AccessToken);
                                        _access_paramiter_temp.exservices.HttpHeaders.Add("X-AnchorMailbox", authResult.Account.Username);

                                        Mailbox mBox = new Mailbox(authResult.Account.Username);
                                        try
                                        {
                                            FolderView view = new FolderView(Int32.MaxValue);
                                            FindFoldersResults findFolderResults = _access_paramiter_temp.exservices.FindFolders(WellKnownFolderName.MsgFolderRoot, view);

                                            _access_paramiter_temp.exservices.Timeout = 900 * 1000;
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }

                                    }
                                }
                                catch (MsalException msalex)
                                {
                                    MessageBox.Show($"Error acquiring access token: {msalex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            if (_access_paramiter_temp.exservices != null)
                            {
                                temp_exchangeservices = _access_paramiter_temp.exservices;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        // The expiry is read only after the new token is in place, so the label
                        // shows the new expiry.
                        try
                        {
                            var expire = _access_paramiter_temp.session_expire_time;
                            if (expire != null)
                            {
                                TokanStatus = _access_paramiter_temp.currentmailbox + " Tokan Expire Time : " + expire.LocalDateTime.ToString();
                                k = expire.LocalDateTime.Subtract(end).TotalMinutes;

                                TokanStatus = TokanStatus + " (Minute :" + k.ToString() + ")";

                            }
                        }
                        catch
                        {


                        }
                    }
                    // The label always ends with the expiry status, or "Please wait ...." if it
                    // could not be read.
                    if (labelTokan.InvokeRequired)
                        labelTokan.Invoke(new MethodInvoker(() => { labelTokan.Text = TokanStatus; }));
                    else
                    {
                        labelTokan.Text = TokanStatus;
                    }
                }
            }
        }
        /// <summary>
        /// Runs after each uploaded message: it gives the token refresh a chance, then shows
        /// message in the status bar and moves the progress bar to index.
        /// </summary>
        private void ReportingMessage(string message,int index)
        {
            try
            {
                // With no service there is nothing to refresh, so only the status is updated.
                if (exservices != null)
                {
                    // Not awaited; when called from LoadData's Invoke it runs on the UI thread,
                    // and its awaits resume there.
                    RefreshTokan(exservices, _access_paramiter);
                }
                // Calls from a worker thread are moved to the UI thread; Invoke waits until the
                // update is done.
                if (toolStripStatusL1.InvokeRequired)
                    toolStripStatusL1.Invoke(new MethodInvoker(() => {
                        if (message != null)
                        {
                            toolStripStatusL1.Text = message;
                            toolStripStatusL1.Refresh();
                        }
                        // The bar moves only for a positive index below Maximum: with Maximum 6,
                        // index 5 is shown and index 6 is ignored.
                        if (index > 0 && progressBar1.Maximum > index)
                        {
                            progressBar1.Value = index;
                        }
                    }));
                else
                {
                    if (message != null)
                    {
                        toolStripStatusL1.Text = message;
                        toolStripStatusL1.Refresh();
                    }
                    if (index > 0 && progressBar1.Maximum > index)
                    {
                        progressBar1.Value = index;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Manual token refresh from the note panel; it runs only when both the access parameters
        /// and the service exist.
        /// </summary>
        private void button16_Click(object sender, EventArgs e)
        {
            // Without access parameters the click does nothing and the label keeps its text.
            if (_access_paramiter != null)
            {
                if (exservices != null)
                {
                    RefreshTokan(true, exservices, _access_paramiter);
                }
            }
        }

      
    }
}
