// Stand-in for Aspose.Email (a paid library, not served here). Only the members that the program
// calls are here, doing the real work through MimeKit (parsing and writing messages) and MailKit
// (the IMAP client).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email
{
    public class EmlLoadOptions
    {
        /// <summary>
        /// The encoding of text that declares no charset.
        /// </summary>
        public Encoding PrefferedTextEncoding { get; set; }
    }

    public class SaveOptions
    {
        public static SaveOptions DefaultEml { get; } = new SaveOptions();
    }

    public class MailMessage
    {
        internal MailMessage(MimeMessage message)
        {
            Message = message;
        }

        internal MimeMessage Message { get; }

        /// <summary>
        /// Loads an .eml file, or an .emlx file (Apple Mail: a first line with the message's length
        /// in bytes, then the message, then a property list).
        /// </summary>
        public static MailMessage Load(string path, EmlLoadOptions options)
        {
            ParserOptions parserOptions = ParserOptions.Default.Clone();
            parserOptions.CharsetEncoding = options?.PrefferedTextEncoding ?? parserOptions.CharsetEncoding;
            using (Stream file = File.OpenRead(path))
            {
                Stream content = file;
                if (path.EndsWith(".emlx", StringComparison.OrdinalIgnoreCase))
                {
                    StringBuilder line = new StringBuilder();
                    for (int b = file.ReadByte(); b != '\n'; b = file.ReadByte())
                    {
                        if (b < 0)
                        {
                            throw new FormatException("The .emlx file has no message length line.");
                        }
                        line.Append((char)b);
                    }
                    byte[] message = new byte[int.Parse(line.ToString().Trim())];
                    int read = 0;
                    for (int n; read < message.Length && (n = file.Read(message, read, message.Length - read)) > 0; read += n)
                    {
                    }
                    content = new MemoryStream(message, 0, read);
                }
                return new MailMessage(MimeMessage.Load(parserOptions, content));
            }
        }
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        MimeMessage message;

        public static MapiMessage FromMailMessage(MailMessage mailMessage)
        {
            return new MapiMessage { message = mailMessage.Message };
        }

        public string Subject
        {
            get { return message.Subject; }
        }

        /// <summary>
        /// The message's date, in UTC.
        /// </summary>
        public DateTime DeliveryTime
        {
            get { return message.Date.UtcDateTime; }
        }

        /// <summary>
        /// Writes MIME text with CRLF line ends whatever options holds. Aspose picks the output
        /// format from the SaveOptions it is given, but only DefaultEml exists here.
        /// </summary>
        public void Save(string path, SaveOptions options)
        {
            FormatOptions format = FormatOptions.Default.Clone();
            format.NewLineFormat = NewLineFormat.Dos;
            message.WriteTo(format, path);
        }

        /// <summary>
        /// The item that the message holds: a mail message is its own item.
        /// </summary>
        public object ToMapiMessageItem()
        {
            // Always returns the message itself, whatever its class. Aspose turns a contact,
            // appointment, task or note message into the matching MapiContact, MapiCalendar,
            // MapiTask or MapiNote.
            return this;
        }
    }

    public class MapiAttachment
    {
        public string FileName { get; set; }
        public byte[] BinaryData { get; set; }
    }

    public class MapiContact
    {
        public ContactNameInfo NameInfo { get; set; } = new ContactNameInfo();
        public ContactProfessionalInfo ProfessionalInfo { get; set; } = new ContactProfessionalInfo();
        public ContactPersonalInfo PersonalInfo { get; set; } = new ContactPersonalInfo();
        public ContactPhysicalAddresses PhysicalAddresses { get; set; } = new ContactPhysicalAddresses();
        public ContactElectronicAddresses ElectronicAddresses { get; set; } = new ContactElectronicAddresses();
        public ContactTelephones Telephones { get; set; } = new ContactTelephones();
        public string Body { get; set; }
    }

    public class ContactNameInfo
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Initials { get; set; }
        public string Nickname { get; set; }
    }

    public class ContactProfessionalInfo
    {
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string ManagerName { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string Title { get; set; }
        public string Assistant { get; set; }
    }

    public class ContactPersonalInfo
    {
        public string PersonalHomePage { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
    }

    public class ContactPhysicalAddresses
    {
        public ContactPhysicalAddress HomeAddress { get; set; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress WorkAddress { get; set; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress OtherAddress { get; set; } = new ContactPhysicalAddress();
    }

    public class ContactPhysicalAddress
    {
        public string Address { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string PostOfficeBox { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
    }

    public class ContactElectronicAddresses
    {
        public ContactEmailAddress Email1 { get; set; } = new ContactEmailAddress();
        public ContactEmailAddress Email2 { get; set; } = new ContactEmailAddress();
        public ContactEmailAddress Email3 { get; set; } = new ContactEmailAddress();
        public ContactFax HomeFax { get; set; } = new ContactFax();
        public ContactFax BusinessFax { get; set; } = new ContactFax();
    }

    public class ContactEmailAddress
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
    }

    public class ContactFax
    {
        public string FaxNumber { get; set; }
    }

    public class ContactTelephones
    {
        public string AssistantTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
    }

    public class MapiCalendar
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();
    }

    public class MapiTask
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();
    }

    public class MapiNote
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// Has no members here; Aspose's PersonalStorage opens and reads .pst files.
    /// </summary>
    public class PersonalStorage
    {
    }

    public class FolderInfo
    {
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeFolderInfo
    {
    }
}

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
        internal ImapFolderInfo(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The folder's full name on the server.
        /// </summary>
        public string Name { get; }
    }

    public class ImapFolderInfoCollection : List<ImapFolderInfo>
    {
    }

    public class ImapClient
    {
        readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();

        public ImapClient(string host, int port, string username, string password)
        {
            client.Connect(host, port, SecureSocketOptions.Auto);
            client.Authenticate(username, password);
        }

        public ImapFolderInfo CurrentFolder { get; private set; }

        /// <summary>
        /// The server's one-character separator between folder levels.
        /// </summary>
        public string Delimiter
        {
            get { return client.PersonalNamespaces[0].DirectorySeparator.ToString(); }
        }

        public bool ExistFolder(string folderName)
        {
            try
            {
                client.GetFolder(folderName);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a folder by its full name; its parent must exist.
        /// </summary>
        public void CreateFolder(string folderName)
        {
            int cut = folderName.LastIndexOf(Delimiter, StringComparison.Ordinal);
            IMailFolder parent = cut < 0 ? client.GetFolder(client.PersonalNamespaces[0]) : client.GetFolder(folderName.Substring(0, cut));
            parent.Create(folderName.Substring(cut + 1), true);
        }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            return new ImapFolderInfo(client.GetFolder(folderName).FullName);
        }

        public void SelectFolder(string folderName)
        {
            IMailFolder folder = client.GetFolder(folderName);
            folder.Open(FolderAccess.ReadWrite);
            CurrentFolder = new ImapFolderInfo(folder.FullName);
        }

        public void SubscribeFolder(string folderName)
        {
            client.GetFolder(folderName).Subscribe();
        }

        public void AppendMessage(string folderName, string emlFilePath)
        {
            client.GetFolder(folderName).Append(MimeMessage.Load(emlFilePath));
        }
    }
}
