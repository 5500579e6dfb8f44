// Stand-in for the EWS Managed API and the Exchange server behind it (neither can be had here).
// Only the members that the program calls are here. The mailbox store is a folder on this machine
// named by the service's Url (file:///...): one folder a mailbox, named by its address, holding
// Inbox, Contacts, Calendar and Tasks from first use. A folder keeps its FolderClass beside it in
// "<folder>.folderclass". An item is saved into its folder as "<id>.properties", the properties
// that were set on it; a message with MIME content also as "<id>.eml".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName { MsgFolderRoot, Inbox, Contacts, Calendar, Tasks }

    public enum MapiPropertyType { Integer, SystemTime }

    public enum BodyType { HTML, Text }

    public enum FileAsMapping { None, SurnameCommaGivenName }

    public enum PhysicalAddressKey { Business, Home, Other }

    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }

    public enum PhoneNumberKey
    {
        AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, CompanyMainPhone, HomeFax,
        HomePhone, HomePhone2, Isdn, MobilePhone, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone
    }

    public abstract class ExchangeCredentials
    {
    }

    public class WebCredentials : ExchangeCredentials
    {
        /// <summary>
        /// The password is dropped here, while EWS keeps it and sends it with each request. Only
        /// the user name is used, to pick the mailbox folder.
        /// </summary>
        public WebCredentials(string username, string password)
        {
            Username = username;
        }

        internal string Username { get; }
    }

    public class OAuthCredentials : ExchangeCredentials
    {
        /// <summary>
        /// The token is ignored here; EWS sends it as a bearer token with each request.
        /// </summary>
        public OAuthCredentials(string token)
        {
        }
    }

    public class Mailbox
    {
        /// <summary>
        /// The address is ignored here.
        /// </summary>
        public Mailbox(string address)
        {
        }
    }

    public class ExchangeService
    {
        static readonly Dictionary<WellKnownFolderName, string> WellKnownFolderClasses = new Dictionary<WellKnownFolderName, string>
        {
            { WellKnownFolderName.Inbox, "IPF.Note" },
            { WellKnownFolderName.Contacts, "IPF.Contact" },
            { WellKnownFolderName.Calendar, "IPF.Appointment" },
            { WellKnownFolderName.Tasks, "IPF.Task" },
        };

        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public Dictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();
        public int Timeout { get; set; } = 100000;

        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, FolderView view)
        {
            return FindFolders(new FolderId(parentFolderName), view);
        }

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            FindFoldersResults results = new FindFoldersResults();
            // Returns at most PageSize subfolders in name order, with no offset, deep traversal or
            // MoreAvailable. EWS pages through the results from the view's offset.
            results.AddRange(Directory.GetDirectories(DirectoryOf(parentFolderId)).OrderBy(d => d)
                .Take(view.PageSize).Select(d => Folder.Load(this, d)));
            return results;
        }

        /// <summary>
        /// The folder on this machine that a folder id names. A mailbox is the one that the id
        /// names, else the signed-in one: the X-AnchorMailbox header, else the WebCredentials user.
        /// </summary>
        internal string DirectoryOf(FolderId id)
        {
            if (id.Directory != null)
            {
                return id.Directory;
            }
            if (Url == null || !Url.IsFile)
            {
                throw new InvalidOperationException("The request failed. Cannot reach the server at " + Url + ".");
            }
            string mailbox = id.Mailbox;
            if (string.IsNullOrEmpty(mailbox) && !HttpHeaders.TryGetValue("X-AnchorMailbox", out mailbox))
            {
                mailbox = (Credentials as WebCredentials)?.Username;
            }
            if (string.IsNullOrEmpty(mailbox))
            {
                throw new InvalidOperationException("No mailbox is signed in.");
            }
            string root = Path.Combine(Url.LocalPath, mailbox);
            foreach (KeyValuePair<WellKnownFolderName, string> folder in WellKnownFolderClasses)
            {
                if (!Directory.Exists(Path.Combine(root, folder.Key.ToString())))
                {
                    Folder.CreateDirectory(Path.Combine(root, folder.Key.ToString()), folder.Value);
                }
            }
            return id.FolderName == WellKnownFolderName.MsgFolderRoot ? root : Path.Combine(root, id.FolderName.ToString());
        }
    }

    public class FolderId
    {
        public FolderId(WellKnownFolderName folderName, string mailbox = null)
        {
            FolderName = folderName;
            Mailbox = mailbox;
        }

        internal FolderId(string directory)
        {
            Directory = directory;
        }

        internal WellKnownFolderName FolderName { get; }
        internal string Mailbox { get; }
        internal string Directory { get; }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; }
    }

    public class FindFoldersResults : List<Folder>
    {
    }

    public class Folder
    {
        readonly ExchangeService service;

        public Folder(ExchangeService service)
        {
            this.service = service;
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return Bind(service, new FolderId(name));
        }

        public static Folder Bind(ExchangeService service, FolderId id)
        {
            return Load(service, service.DirectoryOf(id));
        }

        public void Save(FolderId parentFolderId)
        {
            // An existing folder of the same name is reused here and its class file overwritten.
            // EWS refuses a duplicate folder name with an error.
            string directory = Path.Combine(service.DirectoryOf(parentFolderId), DisplayName);
            CreateDirectory(directory, FolderClass);
            Id = new FolderId(directory);
        }

        internal static Folder Load(ExchangeService service, string directory)
        {
            if (!Directory.Exists(directory))
            {
                // EWS reports a missing folder with ServiceResponseException; this throws
                // InvalidOperationException instead.
                throw new InvalidOperationException("The specified folder could not be found in the store.");
            }
            string classFile = directory + ".folderclass";
            return new Folder(service)
            {
                Id = new FolderId(directory),
                DisplayName = Path.GetFileName(directory),
                FolderClass = File.Exists(classFile) ? File.ReadAllText(classFile) : null
            };
        }

        internal static void CreateDirectory(string directory, string folderClass)
        {
            Directory.CreateDirectory(directory);
            File.WriteAllText(directory + ".folderclass", folderClass ?? "");
        }
    }

    public class ExtendedPropertyDefinition
    {
        readonly int tag;
        readonly MapiPropertyType type;

        public ExtendedPropertyDefinition(int tag, MapiPropertyType type)
        {
            this.tag = tag;
            this.type = type;
        }

        public override string ToString()
        {
            return "0x" + tag.ToString("X4") + " " + type;
        }
    }

    public class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; }
        public string Text { get; }

        public static implicit operator MessageBody(string text)
        {
            return new MessageBody(BodyType.HTML, text);
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class MimeContent
    {
        public MimeContent(string characterSet, byte[] content)
        {
            CharacterSet = characterSet;
            Content = content;
        }

        public string CharacterSet { get; }
        public byte[] Content { get; }
    }

    public class AttachmentCollection : Dictionary<string, byte[]>
    {
        public void AddFileAttachment(string name, byte[] content)
        {
            // Here a second attachment with the same name replaces the first, because the
            // collection is keyed by name. EWS keeps both as separate attachments.
            this[name] = content;
        }
    }

    public abstract class Item
    {
        readonly ExchangeService service;

        protected Item(ExchangeService service)
        {
            this.service = service;
        }

        public string ItemClass { get; set; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public Dictionary<ExtendedPropertyDefinition, object> ExtendedProperties { get; } = new Dictionary<ExtendedPropertyDefinition, object>();

        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            ExtendedProperties[extendedPropertyDefinition] = value;
        }

        public void Save(FolderId parentFolderId)
        {
            // Each save writes new files under a fresh id, and the item gets no Id. EWS gives a
            // saved item its Id.
            string file = Path.Combine(service.DirectoryOf(parentFolderId), Guid.NewGuid().ToString("N"));
            MimeContent mimeContent = (this as EmailMessage)?.MimeContent;
            if (mimeContent != null)
            {
                File.WriteAllBytes(file + ".eml", mimeContent.Content);
            }
            File.WriteAllLines(file + ".properties", Describe());
        }

        IEnumerable<string> Describe()
        {
            yield return "Type: " + GetType().Name;
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                object value = property.GetValue(this);
                if (value is IDictionary entries)
                {
                    foreach (DictionaryEntry entry in entries)
                    {
                        yield return property.Name + "[" + entry.Key + "]: " + Format(entry.Value);
                    }
                }
                else if (value != null && !(value is MimeContent))
                {
                    yield return property.Name + ": " + Format(value);
                }
            }
        }

        static string Format(object value)
        {
            if (value is DateTime time)
            {
                return time.ToString("o");
            }
            if (value is byte[] bytes)
            {
                return Convert.ToBase64String(bytes);
            }
            return Convert.ToString(value);
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service)
        {
        }

        public MimeContent MimeContent { get; set; }
    }

    public class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryOrRegion { get; set; }

        public override string ToString()
        {
            return string.Join(", ", new[] { Street, City, State, PostalCode, CountryOrRegion }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }

    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }

        public override string ToString()
        {
            return Name + " <" + Address + ">";
        }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service)
        {
        }

        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Initials { get; set; }
        public string NickName { get; set; }
        public FileAsMapping FileAsMapping { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string Manager { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string JobTitle { get; set; }
        public string AssistantName { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
        public Dictionary<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get; } = new Dictionary<PhysicalAddressKey, PhysicalAddressEntry>();
        public Dictionary<EmailAddressKey, EmailAddress> EmailAddresses { get; } = new Dictionary<EmailAddressKey, EmailAddress>();
        public Dictionary<PhoneNumberKey, string> PhoneNumbers { get; } = new Dictionary<PhoneNumberKey, string>();
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service)
        {
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service)
        {
        }

        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
    }
}
