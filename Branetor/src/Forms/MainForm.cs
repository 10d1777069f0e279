using System.Drawing;
using System.Windows.Forms;

namespace Branetor.Forms
{
    /// <summary>
    /// The main window: the port redirection form on the left and the message log on the right.
    /// </summary>
    public class MainForm : Form
    {
        private RedirectForm redirectForm;
        private ListBox lstLog;

        public MainForm()
        {
            InitializeComponent();

            redirectForm = new RedirectForm() { TopLevel = false, Location = Point.Empty };
            redirectForm.ReportMessage += delegate(object sender, Branetor.Common.EventArgs<string> e)
            {
                lstLog.Items.Add(e.Result);
                lstLog.TopIndex = lstLog.Items.Count - 1;
            };
            // The redirection form grows with its port panels, and the window follows it.
            redirectForm.SizeChanged += delegate { FitRedirectForm(); };
            Controls.Add(redirectForm);
            redirectForm.Show();
            FitRedirectForm();
        }

        public RedirectForm RedirectForm
        {
            get { return redirectForm; }
        }

        public ListBox.ObjectCollection LogLines
        {
            get { return lstLog.Items; }
        }

        private void FitRedirectForm()
        {
            // The log is anchored to the right edge: resizing the window widens it, so keep its width.
            int logWidth = lstLog.Width;
            ClientSize = new Size(redirectForm.Width + 6 + logWidth + 6, redirectForm.Height);
            lstLog.Bounds = new Rectangle(redirectForm.Width + 6, 6, logWidth, redirectForm.Height - 12);
        }

        private void InitializeComponent()
        {
            this.lstLog = new ListBox();
            this.SuspendLayout();
            // 
            // lstLog
            // 
            this.lstLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstLog.Font = new Font(FontFamily.GenericMonospace, 8.25F);
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.IntegralHeight = false;
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new Size(420, 160);
            this.lstLog.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lstLog);
            this.Name = "MainForm";
            this.Text = "Branetor";
            this.ResumeLayout(false);
        }
    }
}
