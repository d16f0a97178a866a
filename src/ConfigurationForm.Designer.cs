namespace MelvoTro
{
    partial class ConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
         private System.Windows.Forms.Label PSIPAddressLabel;
        private System.Windows.Forms.TextBox psAddressValue;
        private System.Windows.Forms.Label CodeBaseLabel;
        private System.Windows.Forms.TextBox CodeBaseValue;
        
        private System.Windows.Forms.GroupBox LoggingGroup;
        private System.Windows.Forms.CheckBox logInfo;
        private System.Windows.Forms.CheckBox logErrors;
        
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox wholeGroup;
        private System.Windows.Forms.TextBox ctxPortValue;
        private System.Windows.Forms.Label ctxPortName;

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

        #region Windows Form Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PSIPAddressLabel = new System.Windows.Forms.Label();
            this.psAddressValue = new System.Windows.Forms.TextBox();
            this.CodeBaseLabel = new System.Windows.Forms.Label();
            this.CodeBaseValue = new System.Windows.Forms.TextBox();
            this.LoggingGroup = new System.Windows.Forms.GroupBox();
            this.logInfo = new System.Windows.Forms.CheckBox();
            this.logErrors = new System.Windows.Forms.CheckBox();
            this.updateBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.wholeGroup = new System.Windows.Forms.GroupBox();
            this.ctxPortValue = new System.Windows.Forms.TextBox();
            this.ctxPortName = new System.Windows.Forms.Label();
            this.LoggingGroup.SuspendLayout();
            this.wholeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // PSIPAddressLabel
            // 
            this.PSIPAddressLabel.AutoSize = true;
            this.PSIPAddressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.PSIPAddressLabel.Location = new System.Drawing.Point(6, 29);
            this.PSIPAddressLabel.Name = "PSIPAddressLabel";
            this.PSIPAddressLabel.Size = new System.Drawing.Size(97, 13);
            this.PSIPAddressLabel.TabIndex = 0;
            this.PSIPAddressLabel.Text = "&Server Address:";
            // 
            // psAddressValue
            // 
            this.psAddressValue.Location = new System.Drawing.Point(109, 26);
            this.psAddressValue.Name = "psAddressValue";
            this.psAddressValue.Size = new System.Drawing.Size(127, 20);
            this.psAddressValue.TabIndex = 0;
            // 
            // CodeBaseLabel
            // 
            this.CodeBaseLabel.AutoSize = true;
            this.CodeBaseLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.CodeBaseLabel.Location = new System.Drawing.Point(6, 78);
            this.CodeBaseLabel.Name = "CodeBaseLabel";
            this.CodeBaseLabel.Size = new System.Drawing.Size(90, 13);
            this.CodeBaseLabel.TabIndex = 2;
            this.CodeBaseLabel.Text = "Code&Base URL:";
            // 
            // CodeBaseValue
            // 
            this.CodeBaseValue.Location = new System.Drawing.Point(109, 75);
            this.CodeBaseValue.Name = "CodeBaseValue";
            this.CodeBaseValue.Size = new System.Drawing.Size(127, 20);
            this.CodeBaseValue.TabIndex = 2;
            // 
            // LoggingGroup
            // 
            this.LoggingGroup.Controls.Add(this.logInfo);
            this.LoggingGroup.Controls.Add(this.logErrors);
            this.LoggingGroup.Location = new System.Drawing.Point(9, 101);
            this.LoggingGroup.Name = "LoggingGroup";
            this.LoggingGroup.Size = new System.Drawing.Size(248, 100);
            this.LoggingGroup.TabIndex = 3;
            this.LoggingGroup.TabStop = false;
            this.LoggingGroup.Text = "Event Logging Settings";
            // 
            // logInfo
            // 
            this.logInfo.AutoSize = true;
            this.logInfo.Location = new System.Drawing.Point(6, 58);
            this.logInfo.Name = "logInfo";
            this.logInfo.Size = new System.Drawing.Size(99, 17);
            this.logInfo.TabIndex = 1;
            this.logInfo.Text = "Log &Information";
            this.logInfo.UseVisualStyleBackColor = true;
            // 
            // logErrors
            // 
            this.logErrors.AutoSize = true;
            this.logErrors.Location = new System.Drawing.Point(6, 32);
            this.logErrors.Name = "logErrors";
            this.logErrors.Size = new System.Drawing.Size(74, 17);
            this.logErrors.TabIndex = 0;
            this.logErrors.Text = "Log &Errors";
            this.logErrors.UseVisualStyleBackColor = true;
            // 
            // updateBtn
            // 
            this.updateBtn.Location = new System.Drawing.Point(124, 238);
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.Size = new System.Drawing.Size(75, 23);
            this.updateBtn.TabIndex = 1;
            this.updateBtn.Text = "&Update";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(205, 238);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "&Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // wholeGroup
            // 
            this.wholeGroup.Controls.Add(this.ctxPortValue);
            this.wholeGroup.Controls.Add(this.ctxPortName);
            this.wholeGroup.Controls.Add(this.PSIPAddressLabel);
            this.wholeGroup.Controls.Add(this.psAddressValue);
            this.wholeGroup.Controls.Add(this.CodeBaseLabel);
            this.wholeGroup.Controls.Add(this.LoggingGroup);
            this.wholeGroup.Controls.Add(this.CodeBaseValue);
            this.wholeGroup.Location = new System.Drawing.Point(8, 12);
            this.wholeGroup.Name = "wholeGroup";
            this.wholeGroup.Size = new System.Drawing.Size(272, 218);
            this.wholeGroup.TabIndex = 0;
            this.wholeGroup.TabStop = false;
            this.wholeGroup.Text = "Edit Configuration Settings";
            // 
            // ctxPortValue
            // 
            this.ctxPortValue.Location = new System.Drawing.Point(109, 49);
            this.ctxPortValue.Name = "ctxPortValue";
            this.ctxPortValue.Size = new System.Drawing.Size(127, 20);
            this.ctxPortValue.TabIndex = 1;
            // 
            // ctxPortName
            // 
            this.ctxPortName.AutoSize = true;
            this.ctxPortName.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.ctxPortName.Location = new System.Drawing.Point(6, 55);
            this.ctxPortName.Name = "ctxPortName";
            this.ctxPortName.Size = new System.Drawing.Size(93, 13);
            this.ctxPortName.TabIndex = 1;
            this.ctxPortName.Text = "Citrix &XML Port:";
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.wholeGroup);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.updateBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Web Service Configuration Settings";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            this.LoggingGroup.ResumeLayout(false);
            this.LoggingGroup.PerformLayout();
            this.wholeGroup.ResumeLayout(false);
            this.wholeGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

      
    }
}
