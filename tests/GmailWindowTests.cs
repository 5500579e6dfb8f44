using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ElroVel.Tests
{
    public class GmailWindowTests
    {
        readonly Sources sources = new Sources();

        [Fact]
        public void OpensWithItsTitleAndMapsEachSource()
        {
            using (Window window = new Window(Imap.Args(sources.Folder("Clerk"), sources.Folder("archive"))))
            {
                Assert.Equal("Migrate To Gmail", window.On(() => window.Form.Text));
                Assert.Equal(new[] { "clerk@gmail.test", Imap.User }, window.Rows("objectListView1").Select(r => r[1]));
            }
        }

        [Fact]
        public void ImportNowRecreatesTheCheckedFoldersOnTheServer()
        {
            string alice = Imap.Unique("alice");
            sources.Message(alice + "/Inbox", "a.eml", "first");
            sources.Message(alice + "/Inbox", "c.eml", "second");
            System.IO.File.WriteAllText(System.IO.Path.Combine(sources.Root, alice, "Inbox", "broken.eml"), "not a message\n");
            sources.Message(alice + "/Inbox/Old", "d.eml", "older");
            sources.Message(alice + "/Skipped", "e.eml", "not chosen");
            using (Window window = new Window(Imap.Args(sources.Folder(alice))))
            {
                window.Do(() => window.Get<List<sourceFileList>>("sourceFileListData")[0].FolderList
                    .Single(f => f.DirectoryPath.EndsWith("Skipped")).TreeNode.Checked = false);
                window.ImportNow();
                Assert.Equal("Completed", window.Rows("objectListView1")[0][2]);
                Assert.Contains(new[] { "\\Inbox", "3", "2" }, window.Rows("fastObjectListView1"));
            }
            Assert.Equal(new[] { "first", "second" }, Imap.Subjects(alice + "/Inbox"));
            Assert.Equal(new[] { "older" }, Imap.Subjects(alice + "/Inbox/Old"));
            Assert.Null(Imap.Subjects(alice + "/Skipped"));
        }

        [Fact]
        public void AMessageThatTheServerFailsToAppendIsNotCounted()
        {
            string alice = Imap.Unique("alice");
            for (int i = 0; i < 3; i++)
            {
                sources.Message(alice + "/Inbox", "m" + i + ".eml", "m" + i);
            }
            using (Window window = new Window(Imap.Args(sources.Folder(alice))))
            {
                window.OnceTheFirstMessageIsSaved(() => Imap.Delete(alice + "/Inbox"));
                window.ImportNow();
                Assert.Contains(new[] { "\\Inbox", "3", "1" }, window.Rows("fastObjectListView1"));
            }
        }

        [Fact]
        public void CancelStopsAtTheNextMessageAndEveryRowEndsCancel()
        {
            string first = Imap.Unique("first"), second = Imap.Unique("second");
            for (int i = 0; i < 3; i++)
            {
                sources.Message(first + "/Inbox", "m" + i + ".eml", "first " + i);
            }
            sources.Message(second + "/Inbox", "m.eml", "second");
            using (Window window = new Window(Imap.Args(sources.Folder(first), sources.Folder(second))))
            {
                window.CancelOnceTheFirstMessageIsSaved();
                window.ImportNow();
                Assert.All(window.Rows("objectListView1"), r => Assert.Equal("Cancel", r[2]));
                window.Click("buttonCancel");
                Window.WaitFor(() => window.Form.IsDisposed);
            }
            Assert.Single(Imap.Subjects(first + "/Inbox"));
            Assert.Null(Imap.Subjects(second));
        }
    }
}
