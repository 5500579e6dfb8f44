using System.IO;
using System.Linq;
using Xunit;

namespace ElroVel.Tests
{
    /// <summary>
    /// The rules that the uploads rest on: which files of a folder go up, the demo limit, who may
    /// map, and the clean-up of folder trees.
    /// </summary>
    public class RulesTests
    {
        readonly Sources sources = new Sources();

        /// <summary>
        /// A folder holds a.eml, Letter.EML and a subfolder with one message; another holds 31.
        /// </summary>
        string Folders(string name)
        {
            sources.Message(name + "/Inbox", "a.eml", "lower");
            sources.Message(name + "/Inbox", "Letter.EML", "upper");
            sources.Message(name + "/Inbox/Old", "b.eml", "older");
            for (int i = 0; i < 31; i++)
            {
                sources.Message(name + "/Big", "m" + i + ".eml", "big " + i);
            }
            return sources.Folder(name);
        }

        [Fact]
        public void Office365FolderUploadsItsOwnMessagesOfAnyCaseUpToTheDemoLimit()
        {
            using (Window window = new Window("office365", "--url", sources.Store, "--user", "admin@contoso.test", "--password", "pw", Folders("box")))
            {
                window.ImportNow();
            }
            string mailbox = Path.Combine(new System.Uri(sources.Store).LocalPath, "admin@contoso.test", "box");
            Assert.Equal(2, Directory.GetFiles(Path.Combine(mailbox, "Inbox"), "*.eml").Length);
            Assert.Single(Directory.GetFiles(Path.Combine(mailbox, "Inbox", "Old"), "*.eml"));
            Assert.Equal(30, Directory.GetFiles(Path.Combine(mailbox, "Big"), "*.eml").Length);
        }

        [Fact]
        public void GmailFolderUploadsItsOwnMessagesOfAnyCaseUpToTheDemoLimit()
        {
            string box = Imap.Unique("box");
            using (Window window = new Window(Imap.Args(Folders(box))))
            {
                window.ImportNow();
            }
            Assert.Equal(new[] { "lower", "upper" }, Imap.Subjects(box + "/Inbox"));
            Assert.Equal(new[] { "older" }, Imap.Subjects(box + "/Inbox/Old"));
            Assert.Equal(30, Imap.Subjects(box + "/Big").Length);
        }

        [Fact]
        public void UserTypeUserOpensNoMappingDialog()
        {
            using (Window window = new Window("office365", "--url", sources.Store, "--user", "admin@contoso.test", "--password", "pw",
                "--mailboxes", "boss@contoso.test", sources.Folder("archive")))
            {
                window.Do(() => ((MigrateToOffice365)window.Form).usertype = "User");
                window.Click("button1");
                Assert.Null(window.On(() => window.Get<EWS_Mapping>("szFrmMapping")));
            }
        }

        [Fact]
        public void EraseDirectoryRemovesATreeAndReportsAMissingOne()
        {
            string office = Folders("office"), gmail = Folders("gmail");
            Assert.True(MigrateToOffice365.EraseDirectory(office, true));
            Assert.True(MigrateToGmail.EraseDirectory(gmail, true));
            Assert.False(Directory.Exists(office) || Directory.Exists(gmail));
            Assert.False(MigrateToOffice365.EraseDirectory(office, true));
            Assert.False(MigrateToGmail.EraseDirectory(gmail, true));
        }
    }
}
