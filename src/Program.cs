/*
 * Builds the one migration window from the command line and runs it. Every argument after the
 * first is either an option, which takes the next argument as its value except the bare --mfa, or
 * a source folder. Each source folder is scanned into a row and a branch of one shared TreeView,
 * with every node checked. The first argument picks the target: gmail builds an IMAP client from
 * --host, --port, --user and --password, and anything else sets up an EWS service with basic
 * credentials or a device-code MFA token. Both windows get the same mailbox list, temp folder,
 * tree and source rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using Microsoft.Exchange.WebServices.Data;
using StandIns;

namespace ElroVel
{
    /// <summary>
    /// The start: one window from the command line.
    ///   office365 --url URL --user ADDRESS --password PW [--mailboxes A,B] SOURCE...
    ///   office365 --url URL --mfa --client-id ID --tenant-id ID [--sign-in local --user ADDRESS] SOURCE...
    ///   gmail --host HOST --port PORT --user ADDRESS --password PW SOURCE...
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment, which this attribute
        /// gives Main.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateWindow(args));
        }

        public static Form CreateWindow(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            List<string> sources = new List<string>();
            // Starts at 1 because args[0] names the target. A repeated option keeps its last
            // value, and any argument not starting with -- is a source folder, wherever it stands.
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--mfa")
                {
                    options[args[i]] = "";
                }
                else if (args[i].StartsWith("--"))
                {
                    // ++i takes the next argument as the value even if it starts with --, so
                    // "--user --mfa" sets user to "--mfa". An option given as the last argument
                    // reads past the end and throws IndexOutOfRangeException.
                    options[args[i]] = args[++i];
                }
                else
                {
                    sources.Add(args[i]);
                }
            }
            // A missing --user or --password leaves null, which then goes as is into the mailbox
            // list and the credentials.
            options.TryGetValue("--user", out string user);
            options.TryGetValue("--password", out string password);
            TreeView treeView = new TreeView();
            // Every source adds its root node to this one tree, in command-line order.
            List<sourceFileList> sourceFileListData = sources.Select(s => CreateSource(s, treeView)).ToList();
            string tempPath = Path.Combine(Path.GetTempPath(), "ElroVel");
            Directory.CreateDirectory(tempPath);
            // The user's own address always comes first; the MFA path replaces this entry with the
            // account that signed in.
            List<string> mailboxes = new List<string> { user };
            if (options.TryGetValue("--mailboxes", out string others))
            {
                // Example: user a@x and --mailboxes b@x,a@x give [a@x, b@x]. Only the user's own
                // address is dropped, so a repeated other address or an empty piece from a
                // trailing comma stays.
                mailboxes.AddRange(others.Split(',').Where(m => m != user));
            }

            // Only the exact word gmail chooses IMAP; any other first argument takes the Office
            // 365 path.
            if (args[0] == "gmail")
            {
                return new MigrateToGmail
                {
                    main_title = "Migrate To Gmail",
                    imapclientservices = new ImapClient(options["--host"], int.Parse(options["--port"]), user, password),
                    SoftwareAs = "Demo",
                    pd = new Product(),
                    defaultusername = user,
                    MailBoxList = mailboxes,
                    tempPath = WindowsPath(tempPath),
                    treeView = treeView,
                    sourceFileListData = sourceFileListData
                };
            }

            // A missing --url throws KeyNotFoundException here, before any sign-in.
            ExchangeService service = new ExchangeService { Url = new Uri(options["--url"]) };
            AccessParameters access = null;
            if (options.ContainsKey("--mfa"))
            {
                access = new AccessParameters { _login_type = "MFA", ClientId = options["--client-id"], TenantId = options["--tenant-id"], exservices = service };
                if (options.TryGetValue("--sign-in", out string signIn) && signIn == "local")
                {
                    access.HttpClientFactory = new SignInService(user);
                }
                // Blocks until the device-code sign-in finishes. GetAccessToken prints the code's
                // message on the console and records the expiry and the account name on access.
                access.authResult = access.GetAccessToken(access).Result;
                // The account that actually signed in wins over --user. It becomes the default
                // user, the first mailbox and the anchor header below.
                mailboxes[0] = user = access.currentmailbox;
                service.Credentials = new OAuthCredentials(access.authResult.AccessToken);
                // X-AnchorMailbox tells EWS which mailbox the OAuth request is routed to.
                service.HttpHeaders.Add("X-AnchorMailbox", user);
            }
            else
            {
                service.Credentials = new WebCredentials(user, password);
            }
            return new MigrateToOffice365
            {
                _access_paramiter = access,
                exservices = service,
                SoftwareAs = "Demo",
                pd = new Product(),
                defaultusername = user,
                MailBoxList = mailboxes,
                tempPath = WindowsPath(tempPath),
                treeView = treeView,
                sourceFileListData = sourceFileListData
            };
        }

        /// <summary>
        /// One source folder: a row, and a checked tree node for it and for each folder in it.
        /// </summary>
        static sourceFileList CreateSource(string folder, TreeView treeView)
        {
            // Trimming the trailing separator makes GetFileName return the folder's own name:
            // "/data/mail/" becomes "/data/mail", so FileName is "mail". Without the trim,
            // FileName would be empty.
            string path = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            sourceFileList source = new sourceFileList { FilePath = WindowsPath(path), FileName = Path.GetFileName(path), FolderList = new List<clsFolderList>() };
            // The root node shows the full path; nested nodes show only their folder name.
            AddFolder(source, path, treeView.Nodes, WindowsPath(path));
            return source;
        }

        static void AddFolder(sourceFileList source, string directory, TreeNodeCollection nodes, string name)
        {
            // Every node starts checked, so every folder is selected until the user unchecks it.
            TreeNode node = nodes.Add(name);
            node.Checked = true;
            source.FolderList.Add(new clsFolderList { DirectoryPath = WindowsPath(directory), TreeNode = node });
            // Depth-first with sorted children, so FolderList has each folder before its
            // subfolders: mail, mail/a, mail/a/x, mail/b. A directory that cannot be listed throws
            // here and stops the window from being built.
            foreach (string child in Directory.GetDirectories(directory).OrderBy(d => d))
            {
                AddFolder(source, child, node.Nodes, Path.GetFileName(child));
            }
        }

        /// <summary>
        /// The windows take paths in Windows form; the program runs with MONO_IOMAP=all.
        /// </summary>
        static string WindowsPath(string path)
        {
            // Only turns / into \ and adds no drive letter, so "/tmp/ElroVel" becomes
            // "\tmp\ElroVel".
            return path.Replace('/', '\\');
        }
    }
}
