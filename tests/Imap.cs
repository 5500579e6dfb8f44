using System;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace ElroVel.Tests
{
    /// <summary>
    /// The IMAP server stand-in that the README's test command starts, and what its mailbox holds.
    /// </summary>
    static class Imap
    {
        public const string Port = "10143", User = "me@gmail.test", Password = "secret";

        public static string[] Args(params string[] sources)
        {
            return new[] { "gmail", "--host", "127.0.0.1", "--port", Port, "--user", User, "--password", Password, "--mailboxes", "clerk@gmail.test" }
                .Concat(sources).ToArray();
        }

        /// <summary>
        /// The subjects in a folder, or null where the folder does not exist.
        /// </summary>
        public static string[] Subjects(string folder)
        {
            using (ImapClient client = Connect())
            {
                IMailFolder found;
                try
                {
                    found = client.GetFolder(folder);
                }
                catch (FolderNotFoundException)
                {
                    return null;
                }
                found.Open(FolderAccess.ReadOnly);
                return found.Fetch(0, -1, MessageSummaryItems.Envelope).Select(m => m.Envelope.Subject).OrderBy(s => s).ToArray();
            }
        }

        /// <summary>
        /// Deletes a folder as another client of the same account would.
        /// </summary>
        public static void Delete(string folder)
        {
            using (ImapClient client = Connect())
            {
                client.GetFolder(folder).Delete();
            }
        }

        static ImapClient Connect()
        {
            ImapClient client = new ImapClient();
            client.Connect("127.0.0.1", int.Parse(Port), SecureSocketOptions.None);
            client.Authenticate(User, Password);
            return client;
        }

        public static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
