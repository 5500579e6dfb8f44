namespace ElroVel
{
    /// <summary>
    /// One row of the upload log: a folder and how many of its messages were saved.
    /// </summary>
    public class savingLogProgress
    {
        public string mailbox_name { get; set; }
        public string folder_path { get; set; }
        public int loaded_message_count { get; set; }
        public int saved_message_count { get; set; }
    }
}
