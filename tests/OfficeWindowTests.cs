using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MimeKit;
using Xunit;

namespace ElroVel.Tests
{
    public class OfficeWindowTests
    {
        readonly Sources sources = new Sources();

        Window Open(params string[] folders)
        {
            return new Window(new[] { "office365", "--url", sources.Store, "--user", "admin@contoso.test", "--password", "pw",
                "--mailboxes", "clerk@contoso.test,boss@contoso.test" }.Concat(folders.Select(sources.Folder)).ToArray());
        }

        string Mailbox(string address, string folder = "")
        {
            return Path.Combine(new Uri(sources.Store).LocalPath, address, folder);
        }

        static string[] Messages(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.eml") : new string[0];
        }

        [Fact]
        public void OpensAndMapsEachSourceToItsMailboxOrTheDefaultUser()
        {
            using (Window window = Open("Clerk", "archive"))
            {
                Assert.Equal(new[] { "clerk@contoso.test", "admin@contoso.test" }, window.Rows("objectListView1").Select(r => r[1]));
                Assert.All(window.Rows("objectListView1"), r => Assert.Equal("Pending", r[2]));
            }
        }

        [Fact]
        public void TheMailboxChosenInTheMappingDialogReceivesTheUpload()
        {
            sources.Message("archive\\Inbox".Replace('\\', Path.DirectorySeparatorChar), "a.eml", "mapped");
            using (Window window = Open("archive"))
            {
                window.Do(() => window.Get<ListView>("objectListView1").Items[0].Selected = true);
                window.Click("button1");
                EWS_Mapping dialog = null;
                Func<ListBox> mailboxes = () => (ListBox)dialog.Controls["listBoxMailbox"];
                Window.WaitFor(() => (dialog = window.Get<EWS_Mapping>("szFrmMapping"))?.IsHandleCreated == true
                    && dialog.Invoke((Func<object>)(() => mailboxes().SelectedItem)) != null);
                dialog.Invoke((Action)(() =>
                {
                    Assert.Equal("admin@contoso.test", mailboxes().SelectedItem);
                    mailboxes().SelectedItem = "boss@contoso.test";
                    ((Button)dialog.Controls["buttonOK"]).PerformClick();
                }));
                Window.WaitFor(() => window.Rows("objectListView1")[0][1] == "boss@contoso.test");
                window.ImportNow();
            }
            Assert.Single(Messages(Mailbox("boss@contoso.test", "archive/Inbox")));
            Assert.False(Directory.Exists(Mailbox("admin@contoso.test", "archive")));
        }

        [Fact]
        public void ImportNowUploadsEachCheckedFolderUnderTheSourceName()
        {
            string inbox = sources.Message("user1/Inbox", "a.eml", "first", "Wed, 02 Jan 2019 08:30:00 +0000");
            sources.Message("user1/Inbox/Old", "b.eml", "older");
            sources.Message("user1/Calendar", "c.eml", "meeting");
            sources.Message("user1/Skipped", "d.eml", "not chosen");
            sources.Message("user1/Taskforce", "e.eml", "plan");
            using (Window window = Open("user1"))
            {
                window.Do(() => window.Get<List<sourceFileList>>("sourceFileListData")[0].FolderList
                    .Single(f => f.DirectoryPath.EndsWith("Skipped")).TreeNode.Checked = false);
                window.ImportNow();
                Assert.Equal("Completed", window.Rows("objectListView1")[0][2]);
                Assert.Contains(new[] { "\\Inbox", "1", "1" }, window.Rows("fastObjectListView1"));
            }
            string uploaded = Messages(Mailbox("admin@contoso.test", "user1/Inbox")).Single();
            Assert.Equal(File.ReadAllText(inbox), File.ReadAllText(uploaded));
            Assert.Contains("ExtendedProperties[0x0E06 SystemTime]: 2019-01-02T08:30:00.0000000Z", File.ReadAllLines(Path.ChangeExtension(uploaded, ".properties")));
            Assert.Single(Messages(Mailbox("admin@contoso.test", "user1/Inbox/Old")));
            Assert.Single(Messages(Mailbox("admin@contoso.test", "Calendar")));
            Assert.False(Directory.Exists(Mailbox("admin@contoso.test", "user1/Skipped")));
            Assert.Single(Messages(Mailbox("admin@contoso.test", "user1/Taskforce")));
            Assert.Empty(Messages(Mailbox("admin@contoso.test", "Tasks")));
        }

        [Fact]
        public void AMessageThatTheServerFailsToSaveIsReportedAndNotCounted()
        {
            for (int i = 0; i < 3; i++)
            {
                sources.Message("user1/Inbox", "m" + i + ".eml", "m" + i);
            }
            using (Window window = Open("user1"))
            {
                window.OnceTheFirstMessageIsSaved(() => Directory.Delete(Mailbox("admin@contoso.test", "user1/Inbox"), true));
                Assert.Equal(2, window.ImportNow());
                Assert.Contains(new[] { "\\Inbox", "3", "1" }, window.Rows("fastObjectListView1"));
            }
        }

        [Fact]
        public void CancelStopsAtTheNextMessageAndEveryRowEndsCancel()
        {
            for (int i = 0; i < 3; i++)
            {
                sources.Message("first/Inbox", "m" + i + ".eml", "first " + i);
            }
            sources.Message("second/Inbox", "m.eml", "second");
            using (Window window = Open("first", "second"))
            {
                window.CancelOnceTheFirstMessageIsSaved();
                window.ImportNow();
                Assert.All(window.Rows("objectListView1"), r => Assert.Equal("Cancel", r[2]));
                window.Click("buttonCancel");
                Window.WaitFor(() => window.Form.IsDisposed);
            }
            Assert.Single(Messages(Mailbox("admin@contoso.test", "first/Inbox")));
            Assert.False(Directory.Exists(Mailbox("admin@contoso.test", "second")));
        }

        [Fact]
        public void ThrottlingPageGoesToTheSystemBrowser()
        {
            string opened = Path.Combine(sources.Folder("browser"), "opened");
            string browser = Path.Combine(sources.Root, "browser", "browser.sh");
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);
            using (Window window = Open())
            {
                window.Click("button15");
                Window.WaitFor(() => File.Exists(opened));
            }
            Assert.Contains("disable-ews-throttling-in-exchange-online", File.ReadAllText(opened));
        }
    }
}
