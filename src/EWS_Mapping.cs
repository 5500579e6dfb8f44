/*
 * A dialog that maps one source to one mailbox. On load it shows CurrentPSTFile, fills the list
 * from MailBoxList and preselects OutlookMappingText, so MailBoxList must be set before the form
 * loads. A double-click in the list runs the same handler as OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;

namespace ElroVel
{
    /// <summary>
    /// The dialog that maps one source to a mailbox. OK reports the choice through
    /// OutlookMappingText and changeAction; Cancel closes with no change.
    /// </summary>
    public partial class EWS_Mapping : Form
    {
        public string CurrentPSTFile { get; set; }
        public string OutlookMappingText { get; set; }
        public List<string> MailBoxList { get; set; }
        public ExchangeService exservices { get; set; }
        public bool changeAction { get; set; }

        public EWS_Mapping()
        {
            InitializeComponent();
        }

        private void EWS_Mapping_Load(object sender, EventArgs e)
        {
            labelSource.Text = CurrentPSTFile;
            listBoxMailbox.Items.AddRange(MailBoxList.ToArray());
            // If OutlookMappingText is null or not in the list, nothing is selected.
            listBoxMailbox.SelectedItem = OutlookMappingText;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With no selection, OK closes like Cancel and leaves changeAction unset.
            if (listBoxMailbox.SelectedItem != null)
            {
                OutlookMappingText = listBoxMailbox.SelectedItem.ToString();
                changeAction = true;
            }
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
