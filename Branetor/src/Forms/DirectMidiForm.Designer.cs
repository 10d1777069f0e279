namespace Branetor.Forms
{
    partial class DirectMidiForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnLoadDLS = new System.Windows.Forms.Button();
            this.lblInstruments = new System.Windows.Forms.Label();
            this.lstInstruments = new System.Windows.Forms.ListBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.lblDevices = new System.Windows.Forms.Label();
            this.cmbDevices = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnLoadDLS
            // 
            this.btnLoadDLS.Location = new System.Drawing.Point(89, 230);
            this.btnLoadDLS.Name = "btnLoadDLS";
            this.btnLoadDLS.Size = new System.Drawing.Size(78, 23);
            this.btnLoadDLS.TabIndex = 4;
            this.btnLoadDLS.Text = "Load DLS";
            this.btnLoadDLS.UseVisualStyleBackColor = true;
            this.btnLoadDLS.Click += new System.EventHandler(this.btnLoadDLS_Click);
            // 
            // lblInstruments
            // 
            this.lblInstruments.AutoSize = true;
            this.lblInstruments.Location = new System.Drawing.Point(3, 41);
            this.lblInstruments.Name = "lblInstruments";
            this.lblInstruments.Size = new System.Drawing.Size(64, 13);
            this.lblInstruments.TabIndex = 22;
            this.lblInstruments.Text = "Instruments:";
            // 
            // lstInstruments
            // 
            this.lstInstruments.FormattingEnabled = true;
            this.lstInstruments.Location = new System.Drawing.Point(3, 56);
            this.lstInstruments.Name = "lstInstruments";
            this.lstInstruments.Size = new System.Drawing.Size(164, 173);
            this.lstInstruments.TabIndex = 20;
            this.lstInstruments.SelectedIndexChanged += new System.EventHandler(this.lstInstruments_SelectedIndexChanged);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(3, 230);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(78, 23);
            this.btnDefault.TabIndex = 24;
            this.btnDefault.Text = "Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // lblDevices
            // 
            this.lblDevices.AutoSize = true;
            this.lblDevices.Location = new System.Drawing.Point(3, 0);
            this.lblDevices.Name = "lblDevices";
            this.lblDevices.Size = new System.Drawing.Size(49, 13);
            this.lblDevices.TabIndex = 25;
            this.lblDevices.Text = "Devices:";
            // 
            // cmbDevices
            // 
            this.cmbDevices.FormattingEnabled = true;
            this.cmbDevices.Location = new System.Drawing.Point(3, 17);
            this.cmbDevices.Name = "cmbDevices";
            this.cmbDevices.Size = new System.Drawing.Size(164, 21);
            this.cmbDevices.TabIndex = 26;
            this.cmbDevices.SelectedIndexChanged += new System.EventHandler(this.cmbDevices_SelectedIndexChanged);
            // 
            // DirectMidiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbDevices);
            this.Controls.Add(this.lblDevices);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.lblInstruments);
            this.Controls.Add(this.lstInstruments);
            this.Controls.Add(this.btnLoadDLS);
            this.Name = "DirectMidiForm";
            this.Size = new System.Drawing.Size(170, 256);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnLoadDLS;
        private System.Windows.Forms.Label lblInstruments;
        private System.Windows.Forms.ListBox lstInstruments;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Label lblDevices;
        private System.Windows.Forms.ComboBox cmbDevices;
    }
}
