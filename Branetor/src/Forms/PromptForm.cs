/*
 * A fixed dialog that asks for a profile name. OK, or Enter through AcceptButton, trims the text;
 * if anything is left, it raises Response with the name and then closes. Cancel, or Escape, closes
 * without raising it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Branetor.Common;

namespace Branetor.Forms
{
    /// <summary>
    /// Asks for a profile name. OK raises Response with the name and closes; an empty name is not
    /// accepted.
    /// </summary>
    public class PromptForm : Form
    {
        private Label lblName;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public PromptForm()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs<string>> Response;

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // Input of only spaces trims to an empty string, so OK then keeps the dialog open and
            // raises nothing.
            if (name.Length > 0)
            {
                if (Response != null)
                {
                    Response(this, new EventArgs<string>(name));
                }
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Profile name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(90, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(180, 20);
            this.txtName.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(114, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(195, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // PromptForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(282, 79);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New profile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
