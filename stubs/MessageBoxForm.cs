// Stand-in for the maker's UserMessageBox library: the Yes/No dialog behind the main window's
// showMessage. btnYes is true when Yes closed it.
using System;
using System.Windows.Forms;

namespace UserMessageBox
{
    public class MessageBoxForm : Form
    {
        private readonly Label message = new Label();
        private readonly Button yes = new Button();
        private readonly Button no = new Button();

        public bool btnYes;

        public MessageBoxForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 130);
            message.SetBounds(12, 12, 336, 60);
            yes.SetBounds(180, 90, 80, 28);
            no.SetBounds(268, 90, 80, 28);
            yes.DialogResult = DialogResult.Yes;
            no.DialogResult = DialogResult.No;
            AcceptButton = yes;
            CancelButton = no;
            Controls.AddRange(new Control[] { message, yes, no });
            Changelanguage("eng");
        }

        public string TextToShow
        {
            get { return message.Text; }
            set { message.Text = value; }
        }

        /// <summary>"eng" for English; anything else, such as "Chinese", for Chinese.</summary>
        public void Changelanguage(string language)
        {
            bool english = language == "eng";
            Text = english ? "Confirm" : "确认";
            yes.Text = english ? "Yes" : "是";
            no.Text = english ? "No" : "否";
        }

        protected override void OnClosed(EventArgs e)
        {
            btnYes = DialogResult == DialogResult.Yes;
            base.OnClosed(e);
        }
    }
}
