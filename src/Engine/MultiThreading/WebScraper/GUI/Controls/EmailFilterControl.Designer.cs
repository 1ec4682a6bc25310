namespace Engine.MultiThreading.WebScraper.GUI.Controls
{

    partial class EmailFilterControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailFilterControl));
            this.chbNoDuplicateDomains = new System.Windows.Forms.CheckBox();
            this.chbExceptMailServices = new System.Windows.Forms.CheckBox();
            this.edtExceptMailServices = new System.Windows.Forms.TextBox();
            this.edtPreferences = new System.Windows.Forms.TextBox();
            this.chbPreferences = new System.Windows.Forms.CheckBox();
            this.chbNoDuplicateUrlDomains = new System.Windows.Forms.CheckBox();
            this.chbEachEmailMustMatchUrlDomain = new System.Windows.Forms.CheckBox();
            this.edtRemoveAddressInTheseDomains = new System.Windows.Forms.TextBox();
            this.chbRemoveAddressInTheseDomains = new System.Windows.Forms.CheckBox();
            this.edtRemoveAddressIfItContainsWords = new System.Windows.Forms.TextBox();
            this.chbRemoveAddressIfItContainsWords = new System.Windows.Forms.CheckBox();
            this.edtIncludeAddressIfItContainsWords = new System.Windows.Forms.TextBox();
            this.chbIncludeAddressIfItContainsWords = new System.Windows.Forms.CheckBox();
            this.edtIncludeAddressIfPageTitleContainsWords = new System.Windows.Forms.TextBox();
            this.chbIncludeAddressIfPageTitleContainsWords = new System.Windows.Forms.CheckBox();
            this.btnSpam = new AdvancedButton();
            this.chbCollectDomainsWoEmails = new System.Windows.Forms.CheckBox();
            this.chbRemoveDuplicates = new System.Windows.Forms.CheckBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.chbRemoveDuplicates);
            this.pnlMain.Controls.Add(this.chbCollectDomainsWoEmails);
            this.pnlMain.Controls.Add(this.btnSpam);
            this.pnlMain.Controls.Add(this.edtIncludeAddressIfPageTitleContainsWords);
            this.pnlMain.Controls.Add(this.chbIncludeAddressIfPageTitleContainsWords);
            this.pnlMain.Controls.Add(this.edtIncludeAddressIfItContainsWords);
            this.pnlMain.Controls.Add(this.chbIncludeAddressIfItContainsWords);
            this.pnlMain.Controls.Add(this.edtRemoveAddressIfItContainsWords);
            this.pnlMain.Controls.Add(this.chbRemoveAddressIfItContainsWords);
            this.pnlMain.Controls.Add(this.edtRemoveAddressInTheseDomains);
            this.pnlMain.Controls.Add(this.chbRemoveAddressInTheseDomains);
            this.pnlMain.Controls.Add(this.chbEachEmailMustMatchUrlDomain);
            this.pnlMain.Controls.Add(this.chbNoDuplicateUrlDomains);
            this.pnlMain.Controls.Add(this.edtPreferences);
            this.pnlMain.Controls.Add(this.chbPreferences);
            this.pnlMain.Controls.Add(this.edtExceptMailServices);
            this.pnlMain.Controls.Add(this.chbExceptMailServices);
            this.pnlMain.Controls.Add(this.chbNoDuplicateDomains);
            this.pnlMain.Location = new System.Drawing.Point(3, 4);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(4);
            this.pnlMain.Size = new System.Drawing.Size(560, 402);
            this.pnlMain.TabIndex = 0;
            // 
            // chbNoDuplicateDomains
            // 
            this.chbNoDuplicateDomains.AutoSize = true;
            this.chbNoDuplicateDomains.BackColor = System.Drawing.Color.Transparent;
            this.chbNoDuplicateDomains.Location = new System.Drawing.Point(3, 8);
            this.chbNoDuplicateDomains.Name = "chbNoDuplicateDomains";
            this.chbNoDuplicateDomains.Size = new System.Drawing.Size(128, 17);
            this.chbNoDuplicateDomains.TabIndex = 0;
            this.chbNoDuplicateDomains.Text = "No duplicate domains";
            this.chbNoDuplicateDomains.UseVisualStyleBackColor = false;
            this.chbNoDuplicateDomains.CheckedChanged += new System.EventHandler(this.chbNoDuplicateDomains_CheckedChanged);
            // 
            // chbExceptMailServices
            // 
            this.chbExceptMailServices.AutoSize = true;
            this.chbExceptMailServices.BackColor = System.Drawing.Color.Transparent;
            this.chbExceptMailServices.Enabled = false;
            this.chbExceptMailServices.Location = new System.Drawing.Point(23, 26);
            this.chbExceptMailServices.Name = "chbExceptMailServices";
            this.chbExceptMailServices.Size = new System.Drawing.Size(122, 17);
            this.chbExceptMailServices.TabIndex = 1;
            this.chbExceptMailServices.Text = "Except mail services";
            this.chbExceptMailServices.UseVisualStyleBackColor = false;
            this.chbExceptMailServices.CheckedChanged += new System.EventHandler(this.chbExceptMailServices_CheckedChanged);
            // 
            // edtExceptMailServices
            // 
            this.edtExceptMailServices.Location = new System.Drawing.Point(23, 49);
            this.edtExceptMailServices.Multiline = true;
            this.edtExceptMailServices.Name = "edtExceptMailServices";
            this.edtExceptMailServices.ReadOnly = true;
            this.edtExceptMailServices.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtExceptMailServices.Size = new System.Drawing.Size(236, 48);
            this.edtExceptMailServices.TabIndex = 2;
            // 
            // edtPreferences
            // 
            this.edtPreferences.Location = new System.Drawing.Point(23, 130);
            this.edtPreferences.Multiline = true;
            this.edtPreferences.Name = "edtPreferences";
            this.edtPreferences.ReadOnly = true;
            this.edtPreferences.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtPreferences.Size = new System.Drawing.Size(236, 61);
            this.edtPreferences.TabIndex = 4;
            // 
            // chbPreferences
            // 
            this.chbPreferences.AutoSize = true;
            this.chbPreferences.BackColor = System.Drawing.Color.Transparent;
            this.chbPreferences.Enabled = false;
            this.chbPreferences.Location = new System.Drawing.Point(23, 105);
            this.chbPreferences.Name = "chbPreferences";
            this.chbPreferences.Size = new System.Drawing.Size(165, 17);
            this.chbPreferences.TabIndex = 3;
            this.chbPreferences.Text = "Preference (keep if duplicate)";
            this.chbPreferences.UseVisualStyleBackColor = false;
            this.chbPreferences.CheckedChanged += new System.EventHandler(this.chbPreference_CheckedChanged);
            // 
            // chbNoDuplicateUrlDomains
            // 
            this.chbNoDuplicateUrlDomains.AutoSize = true;
            this.chbNoDuplicateUrlDomains.BackColor = System.Drawing.Color.Transparent;
            this.chbNoDuplicateUrlDomains.Location = new System.Drawing.Point(4, 230);
            this.chbNoDuplicateUrlDomains.Name = "chbNoDuplicateUrlDomains";
            this.chbNoDuplicateUrlDomains.Size = new System.Drawing.Size(153, 17);
            this.chbNoDuplicateUrlDomains.TabIndex = 6;
            this.chbNoDuplicateUrlDomains.Text = "No duplicate URL domains";
            this.chbNoDuplicateUrlDomains.UseVisualStyleBackColor = false;
            // 
            // chbEachEmailMustMatchUrlDomain
            // 
            this.chbEachEmailMustMatchUrlDomain.AutoSize = true;
            this.chbEachEmailMustMatchUrlDomain.BackColor = System.Drawing.Color.Transparent;
            this.chbEachEmailMustMatchUrlDomain.Location = new System.Drawing.Point(4, 250);
            this.chbEachEmailMustMatchUrlDomain.Name = "chbEachEmailMustMatchUrlDomain";
            this.chbEachEmailMustMatchUrlDomain.Size = new System.Drawing.Size(197, 17);
            this.chbEachEmailMustMatchUrlDomain.TabIndex = 7;
            this.chbEachEmailMustMatchUrlDomain.Text = "Each email must match URL domain";
            this.chbEachEmailMustMatchUrlDomain.UseVisualStyleBackColor = false;
            // 
            // edtRemoveAddressInTheseDomains
            // 
            this.edtRemoveAddressInTheseDomains.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.edtRemoveAddressInTheseDomains.Location = new System.Drawing.Point(4, 293);
            this.edtRemoveAddressInTheseDomains.Multiline = true;
            this.edtRemoveAddressInTheseDomains.Name = "edtRemoveAddressInTheseDomains";
            this.edtRemoveAddressInTheseDomains.ReadOnly = true;
            this.edtRemoveAddressInTheseDomains.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtRemoveAddressInTheseDomains.Size = new System.Drawing.Size(255, 103);
            this.edtRemoveAddressInTheseDomains.TabIndex = 9;
            // 
            // chbRemoveAddressInTheseDomains
            // 
            this.chbRemoveAddressInTheseDomains.AutoSize = true;
            this.chbRemoveAddressInTheseDomains.BackColor = System.Drawing.Color.Transparent;
            this.chbRemoveAddressInTheseDomains.Location = new System.Drawing.Point(4, 270);
            this.chbRemoveAddressInTheseDomains.Name = "chbRemoveAddressInTheseDomains";
            this.chbRemoveAddressInTheseDomains.Size = new System.Drawing.Size(188, 17);
            this.chbRemoveAddressInTheseDomains.TabIndex = 8;
            this.chbRemoveAddressInTheseDomains.Text = "Remove address in these domains";
            this.chbRemoveAddressInTheseDomains.UseVisualStyleBackColor = false;
            this.chbRemoveAddressInTheseDomains.CheckedChanged += new System.EventHandler(this.chbRemoveAddressInTheseDomains_CheckedChanged);
            // 
            // edtRemoveAddressIfItContainsWords
            // 
            this.edtRemoveAddressIfItContainsWords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtRemoveAddressIfItContainsWords.Location = new System.Drawing.Point(305, 49);
            this.edtRemoveAddressIfItContainsWords.Multiline = true;
            this.edtRemoveAddressIfItContainsWords.Name = "edtRemoveAddressIfItContainsWords";
            this.edtRemoveAddressIfItContainsWords.ReadOnly = true;
            this.edtRemoveAddressIfItContainsWords.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtRemoveAddressIfItContainsWords.Size = new System.Drawing.Size(249, 73);
            this.edtRemoveAddressIfItContainsWords.TabIndex = 12;
            this.edtRemoveAddressIfItContainsWords.Leave += new System.EventHandler(this.edtRemoveAddressIfItContainsWords_Leave);
            // 
            // chbRemoveAddressIfItContainsWords
            // 
            this.chbRemoveAddressIfItContainsWords.AutoSize = true;
            this.chbRemoveAddressIfItContainsWords.BackColor = System.Drawing.Color.Transparent;
            this.chbRemoveAddressIfItContainsWords.Location = new System.Drawing.Point(305, 26);
            this.chbRemoveAddressIfItContainsWords.Name = "chbRemoveAddressIfItContainsWords";
            this.chbRemoveAddressIfItContainsWords.Size = new System.Drawing.Size(196, 17);
            this.chbRemoveAddressIfItContainsWords.TabIndex = 11;
            this.chbRemoveAddressIfItContainsWords.Text = "Remove address if it contains words";
            this.chbRemoveAddressIfItContainsWords.UseVisualStyleBackColor = false;
            this.chbRemoveAddressIfItContainsWords.CheckedChanged += new System.EventHandler(this.chbRemoveAddressIfItContainsWords_CheckedChanged);
            // 
            // edtIncludeAddressIfItContainsWords
            // 
            this.edtIncludeAddressIfItContainsWords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtIncludeAddressIfItContainsWords.Location = new System.Drawing.Point(305, 187);
            this.edtIncludeAddressIfItContainsWords.Multiline = true;
            this.edtIncludeAddressIfItContainsWords.Name = "edtIncludeAddressIfItContainsWords";
            this.edtIncludeAddressIfItContainsWords.ReadOnly = true;
            this.edtIncludeAddressIfItContainsWords.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtIncludeAddressIfItContainsWords.Size = new System.Drawing.Size(249, 73);
            this.edtIncludeAddressIfItContainsWords.TabIndex = 15;
            // 
            // chbIncludeAddressIfItContainsWords
            // 
            this.chbIncludeAddressIfItContainsWords.AutoSize = true;
            this.chbIncludeAddressIfItContainsWords.BackColor = System.Drawing.Color.Transparent;
            this.chbIncludeAddressIfItContainsWords.Location = new System.Drawing.Point(305, 164);
            this.chbIncludeAddressIfItContainsWords.Name = "chbIncludeAddressIfItContainsWords";
            this.chbIncludeAddressIfItContainsWords.Size = new System.Drawing.Size(213, 17);
            this.chbIncludeAddressIfItContainsWords.TabIndex = 14;
            this.chbIncludeAddressIfItContainsWords.Text = "Include address only if it contains words";
            this.chbIncludeAddressIfItContainsWords.UseVisualStyleBackColor = false;
            this.chbIncludeAddressIfItContainsWords.CheckedChanged += new System.EventHandler(this.chbIncludeAddressIfItContainsWords_CheckedChanged);
            // 
            // edtIncludeAddressIfPageTitleContainsWords
            // 
            this.edtIncludeAddressIfPageTitleContainsWords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtIncludeAddressIfPageTitleContainsWords.Location = new System.Drawing.Point(305, 293);
            this.edtIncludeAddressIfPageTitleContainsWords.Multiline = true;
            this.edtIncludeAddressIfPageTitleContainsWords.Name = "edtIncludeAddressIfPageTitleContainsWords";
            this.edtIncludeAddressIfPageTitleContainsWords.ReadOnly = true;
            this.edtIncludeAddressIfPageTitleContainsWords.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtIncludeAddressIfPageTitleContainsWords.Size = new System.Drawing.Size(249, 103);
            this.edtIncludeAddressIfPageTitleContainsWords.TabIndex = 17;
            // 
            // chbIncludeAddressIfPageTitleContainsWords
            // 
            this.chbIncludeAddressIfPageTitleContainsWords.AutoSize = true;
            this.chbIncludeAddressIfPageTitleContainsWords.BackColor = System.Drawing.Color.Transparent;
            this.chbIncludeAddressIfPageTitleContainsWords.Location = new System.Drawing.Point(305, 270);
            this.chbIncludeAddressIfPageTitleContainsWords.Name = "chbIncludeAddressIfPageTitleContainsWords";
            this.chbIncludeAddressIfPageTitleContainsWords.Size = new System.Drawing.Size(251, 17);
            this.chbIncludeAddressIfPageTitleContainsWords.TabIndex = 16;
            this.chbIncludeAddressIfPageTitleContainsWords.Text = "Include address only if page title contains words";
            this.chbIncludeAddressIfPageTitleContainsWords.UseVisualStyleBackColor = false;
            this.chbIncludeAddressIfPageTitleContainsWords.CheckedChanged += new System.EventHandler(this.chbIncludeAddressIfPageTitleContainsWords_CheckedChanged);
            // 
            // btnSpam
            // 
            this.btnSpam.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSpam.BackgroundImage")));
            this.btnSpam.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSpam.Enabled = false;
            this.btnSpam.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnSpam.FlatAppearance.BorderSize = 0;
            this.btnSpam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSpam.ForeColor = System.Drawing.Color.Black;
            this.btnSpam.Location = new System.Drawing.Point(305, 128);
            this.btnSpam.Name = "btnSpam";
            this.btnSpam.Size = new System.Drawing.Size(75, 23);
            this.btnSpam.TabIndex = 13;
            this.btnSpam.Text = "Spam";
            this.btnSpam.UseVisualStyleBackColor = true;
            this.btnSpam.Click += new System.EventHandler(this.btnSpam_Click);
            // 
            // chbCollectDomainsWoEmails
            // 
            this.chbCollectDomainsWoEmails.AutoSize = true;
            this.chbCollectDomainsWoEmails.Location = new System.Drawing.Point(305, 8);
            this.chbCollectDomainsWoEmails.Name = "chbCollectDomainsWoEmails";
            this.chbCollectDomainsWoEmails.Size = new System.Drawing.Size(157, 17);
            this.chbCollectDomainsWoEmails.TabIndex = 10;
            this.chbCollectDomainsWoEmails.Text = "Collect domains w/o e-mails";
            this.chbCollectDomainsWoEmails.UseVisualStyleBackColor = true;
            // 
            // chbRemoveDuplicates
            // 
            this.chbRemoveDuplicates.AutoSize = true;
            this.chbRemoveDuplicates.BackColor = System.Drawing.Color.Transparent;
            this.chbRemoveDuplicates.Location = new System.Drawing.Point(4, 209);
            this.chbRemoveDuplicates.Name = "chbRemoveDuplicates";
            this.chbRemoveDuplicates.Size = new System.Drawing.Size(117, 17);
            this.chbRemoveDuplicates.TabIndex = 5;
            this.chbRemoveDuplicates.Text = "Remove duplicates";
            this.chbRemoveDuplicates.UseVisualStyleBackColor = false;
            // 
            // EmailFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "EmailFilterControl";
            this.Size = new System.Drawing.Size(566, 445);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox chbNoDuplicateDomains;
        private System.Windows.Forms.CheckBox chbExceptMailServices;
        private System.Windows.Forms.TextBox edtPreferences;
        private System.Windows.Forms.CheckBox chbPreferences;
        private System.Windows.Forms.TextBox edtExceptMailServices;
        private System.Windows.Forms.CheckBox chbNoDuplicateUrlDomains;
        private System.Windows.Forms.CheckBox chbEachEmailMustMatchUrlDomain;
        private System.Windows.Forms.TextBox edtRemoveAddressInTheseDomains;
        private System.Windows.Forms.CheckBox chbRemoveAddressInTheseDomains;
        private System.Windows.Forms.TextBox edtRemoveAddressIfItContainsWords;
        private System.Windows.Forms.CheckBox chbRemoveAddressIfItContainsWords;
        private System.Windows.Forms.TextBox edtIncludeAddressIfItContainsWords;
        private System.Windows.Forms.CheckBox chbIncludeAddressIfItContainsWords;
        private System.Windows.Forms.TextBox edtIncludeAddressIfPageTitleContainsWords;
        private System.Windows.Forms.CheckBox chbIncludeAddressIfPageTitleContainsWords;
        private AdvancedButton btnSpam;
        private System.Windows.Forms.CheckBox chbCollectDomainsWoEmails;
        private System.Windows.Forms.CheckBox chbRemoveDuplicates;
    }
}
