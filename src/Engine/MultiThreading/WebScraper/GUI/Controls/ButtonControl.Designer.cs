namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    partial class ButtonControl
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblTitle.Location = new System.Drawing.Point(0, 28);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(55, 18);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "empty";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.MouseLeave += new System.EventHandler(this.ButtonControl_MouseLeave);
            this.lblTitle.Click += new System.EventHandler(this.ButtonControl_Click);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButtonControl_MouseDown);
            this.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButtonControl_MouseUp);
            this.lblTitle.MouseEnter += new System.EventHandler(this.ButtonControl_MouseEnter);
            // 
            // ButtonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.MaximumSize = new System.Drawing.Size(55, 46);
            this.MinimumSize = new System.Drawing.Size(55, 46);
            this.Name = "ButtonControl";
            this.Size = new System.Drawing.Size(55, 46);
            this.Load += new System.EventHandler(this.ButtonControl_Load);
            this.MouseLeave += new System.EventHandler(this.ButtonControl_MouseLeave);
            this.Click += new System.EventHandler(ButtonControl_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButtonControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButtonControl_MouseUp);
            this.MouseEnter += new System.EventHandler(this.ButtonControl_MouseEnter);
            this.ResumeLayout(false);

        }

        #endregion
        protected System.Windows.Forms.Label lblTitle;
    }
}
