namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    partial class FaxPhoneFilterControl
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
            this.edtPhoneMustContain = new System.Windows.Forms.TextBox();
            this.lblPhoneMust = new System.Windows.Forms.Label();
            this.lblFaxMust = new System.Windows.Forms.Label();
            this.edtFaxMustContain = new System.Windows.Forms.TextBox();
            this.chbPhoneMustDigits = new System.Windows.Forms.CheckBox();
            this.chbFaxMustDigits = new System.Windows.Forms.CheckBox();
            this.numPhoneDigits = new System.Windows.Forms.NumericUpDown();
            this.numFaxDigits = new System.Windows.Forms.NumericUpDown();
            this.chbRemoveDuplicates = new System.Windows.Forms.CheckBox();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPhoneDigits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFaxDigits)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.chbRemoveDuplicates);
            this.pnlMain.Controls.Add(this.numFaxDigits);
            this.pnlMain.Controls.Add(this.numPhoneDigits);
            this.pnlMain.Controls.Add(this.chbFaxMustDigits);
            this.pnlMain.Controls.Add(this.chbPhoneMustDigits);
            this.pnlMain.Controls.Add(this.lblFaxMust);
            this.pnlMain.Controls.Add(this.edtFaxMustContain);
            this.pnlMain.Controls.Add(this.lblPhoneMust);
            this.pnlMain.Controls.Add(this.edtPhoneMustContain);
            this.pnlMain.Location = new System.Drawing.Point(3, 4);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(4);
            this.pnlMain.Size = new System.Drawing.Size(316, 259);
            this.pnlMain.TabIndex = 0;
            // 
            // edtPhoneMustContain
            // 
            this.edtPhoneMustContain.Location = new System.Drawing.Point(6, 45);
            this.edtPhoneMustContain.Multiline = true;
            this.edtPhoneMustContain.Name = "edtPhoneMustContain";
            this.edtPhoneMustContain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtPhoneMustContain.Size = new System.Drawing.Size(292, 61);
            this.edtPhoneMustContain.TabIndex = 1;
            // 
            // lblPhoneMust
            // 
            this.lblPhoneMust.AutoSize = true;
            this.lblPhoneMust.Location = new System.Drawing.Point(3, 29);
            this.lblPhoneMust.Name = "lblPhoneMust";
            this.lblPhoneMust.Size = new System.Drawing.Size(185, 13);
            this.lblPhoneMust.TabIndex = 0;
            this.lblPhoneMust.Text = "Phone (prefix or number) must contain";
            // 
            // lblFaxMust
            // 
            this.lblFaxMust.AutoSize = true;
            this.lblFaxMust.Location = new System.Drawing.Point(3, 148);
            this.lblFaxMust.Name = "lblFaxMust";
            this.lblFaxMust.Size = new System.Drawing.Size(171, 13);
            this.lblFaxMust.TabIndex = 4;
            this.lblFaxMust.Text = "Fax (prefix or number) must contain";
            // 
            // edtFaxMustContain
            // 
            this.edtFaxMustContain.Location = new System.Drawing.Point(6, 164);
            this.edtFaxMustContain.Multiline = true;
            this.edtFaxMustContain.Name = "edtFaxMustContain";
            this.edtFaxMustContain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtFaxMustContain.Size = new System.Drawing.Size(292, 61);
            this.edtFaxMustContain.TabIndex = 5;
            // 
            // chbPhoneMustDigits
            // 
            this.chbPhoneMustDigits.AutoSize = true;
            this.chbPhoneMustDigits.Location = new System.Drawing.Point(6, 112);
            this.chbPhoneMustDigits.Name = "chbPhoneMustDigits";
            this.chbPhoneMustDigits.Size = new System.Drawing.Size(242, 17);
            this.chbPhoneMustDigits.TabIndex = 2;
            this.chbPhoneMustDigits.Text = "Phone must include maximum number of digits";
            this.chbPhoneMustDigits.UseVisualStyleBackColor = true;
            // 
            // chbFaxMustDigits
            // 
            this.chbFaxMustDigits.AutoSize = true;
            this.chbFaxMustDigits.Location = new System.Drawing.Point(6, 231);
            this.chbFaxMustDigits.Name = "chbFaxMustDigits";
            this.chbFaxMustDigits.Size = new System.Drawing.Size(228, 17);
            this.chbFaxMustDigits.TabIndex = 6;
            this.chbFaxMustDigits.Text = "Fax must include maximum number of digits";
            this.chbFaxMustDigits.UseVisualStyleBackColor = true;
            // 
            // numPhoneDigits
            // 
            this.numPhoneDigits.Location = new System.Drawing.Point(254, 110);
            this.numPhoneDigits.Margin = new System.Windows.Forms.Padding(2);
            this.numPhoneDigits.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numPhoneDigits.Name = "numPhoneDigits";
            this.numPhoneDigits.Size = new System.Drawing.Size(44, 20);
            this.numPhoneDigits.TabIndex = 3;
            // 
            // numFaxDigits
            // 
            this.numFaxDigits.Location = new System.Drawing.Point(254, 229);
            this.numFaxDigits.Margin = new System.Windows.Forms.Padding(2);
            this.numFaxDigits.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numFaxDigits.Name = "numFaxDigits";
            this.numFaxDigits.Size = new System.Drawing.Size(44, 20);
            this.numFaxDigits.TabIndex = 7;
            // 
            // chbRemoveDuplicates
            // 
            this.chbRemoveDuplicates.AutoSize = true;
            this.chbRemoveDuplicates.BackColor = System.Drawing.Color.Transparent;
            this.chbRemoveDuplicates.Location = new System.Drawing.Point(6, 3);
            this.chbRemoveDuplicates.Name = "chbRemoveDuplicates";
            this.chbRemoveDuplicates.Size = new System.Drawing.Size(117, 17);
            this.chbRemoveDuplicates.TabIndex = 8;
            this.chbRemoveDuplicates.Text = "Remove duplicates";
            this.chbRemoveDuplicates.UseVisualStyleBackColor = false;
            // 
            // FaxPhoneFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FaxPhoneFilterControl";
            this.Size = new System.Drawing.Size(322, 302);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPhoneDigits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFaxDigits)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox edtPhoneMustContain;
        private System.Windows.Forms.Label lblPhoneMust;
        private System.Windows.Forms.Label lblFaxMust;
        private System.Windows.Forms.TextBox edtFaxMustContain;
        private System.Windows.Forms.CheckBox chbPhoneMustDigits;
        private System.Windows.Forms.CheckBox chbFaxMustDigits;
        private System.Windows.Forms.NumericUpDown numFaxDigits;
        private System.Windows.Forms.NumericUpDown numPhoneDigits;
        private System.Windows.Forms.CheckBox chbRemoveDuplicates;
    }
}
