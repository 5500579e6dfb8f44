using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElroVel.Tests
{
    /// <summary>
    /// Runs a window of the program, made by the start, on its own UI thread, and drives it as a
    /// user would: clicks, reads of what it shows, waits for what it does.
    /// </summary>
    sealed class Window : IDisposable
    {
        public readonly Form Form;

        public Window(params string[] args)
        {
            Form form = null;
            Exception failure = null;
            ManualResetEventSlim shown = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    form = Program.CreateWindow(args);
                    form.Shown += (sender, e) => shown.Set();
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.Wait(TimeSpan.FromSeconds(60)), "the window did not open");
            Assert.Null(failure);
            Form = form;
        }

        public T Get<T>(string name)
        {
            FieldInfo field = Form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)(field != null ? field.GetValue(Form) : Form.GetType().GetProperty(name).GetValue(Form));
        }

        public T On<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        public void Click(string button)
        {
            Form.BeginInvoke((Action)(() => Get<Button>(button).PerformClick()));
        }

        public string Text(string control)
        {
            return On(() => Get<Control>(control).Text);
        }

        /// <summary>
        /// The cells of the rows of a list, as the list shows them.
        /// </summary>
        public string[][] Rows(string list)
        {
            return On(() =>
            {
                ListView view = Get<ListView>(list);
                return Enumerable.Range(0, view.Items.Count)
                    .Select(i => view.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
            });
        }

        /// <summary>
        /// Clicks Import Now and waits for the run to end, closing each message box that it shows.
        /// Returns how many it closed.
        /// </summary>
        public int ImportNow()
        {
            int boxes = 0;
            Click("buttonMigration");
            WaitFor(() =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    box.Invoke((Action)box.Close);
                    boxes++;
                }
                return Text("buttonMigration") != "Import Now" && Text("buttonCancel") == "Exit";
            });
            return boxes;
        }

        /// <summary>
        /// Runs an action on the UI thread as soon as the status line reports the first saved
        /// message.
        /// </summary>
        public void OnceTheFirstMessageIsSaved(Action action)
        {
            Do(() => Get<Label>("toolStripStatusL1").TextChanged += (sender, e) =>
            {
                if (Text("toolStripStatusL1").StartsWith("Saving Message 1/"))
                {
                    action();
                }
            });
        }

        public void CancelOnceTheFirstMessageIsSaved()
        {
            OnceTheFirstMessageIsSaved(() => Get<Button>("buttonCancel").PerformClick());
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition(), "timed out");
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                Form.Invoke((Action)Form.Close);
            }
        }
    }

    /// <summary>
    /// Source folders of messages, made for one test.
    /// </summary>
    sealed class Sources
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "elrovel-tests", Guid.NewGuid().ToString("N"));

        public string Message(string folder, string file, string subject, string date = "Tue, 01 Jan 2019 10:00:00 +0000")
        {
            string path = Path.Combine(Root, folder, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "From: a@example.test\r\nTo: b@example.test\r\nSubject: " + subject + "\r\nDate: " + date + "\r\n\r\nBody of " + subject + "\r\n");
            return path;
        }

        public string Folder(string folder)
        {
            return Directory.CreateDirectory(Path.Combine(Root, folder)).FullName;
        }

        public string Store
        {
            get { return new Uri(Folder("store")).AbsoluteUri; }
        }
    }
}
