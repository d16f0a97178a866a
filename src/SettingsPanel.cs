/*
 * Offers the web sites in ServiceInstaller.websites in a drop-down list and, when the wizard
 * leaves this panel, copies the chosen site, the text boxes and the check boxes into the parent
 * NewWebService's fields. The list is read when the panel is built, so websites must already be
 * filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelvoTro
{
	/// <summary>
	/// Wizard panel for the web site that hosts the new web service and its settings: the server
	/// address, the Citrix XML port, the CodeBase URL and event logging (the values that
	/// ConfigurationForm edits later).
	/// </summary>
	public class SettingsPanel : BasePanel
	{
		private System.Windows.Forms.Label desc;
		private System.Windows.Forms.GroupBox SettingsGroup;
		private System.Windows.Forms.Label WebSiteLabel;
		private System.Windows.Forms.ComboBox WebSiteList;
		private System.Windows.Forms.Label ServerAddressLabel;
		private System.Windows.Forms.TextBox ServerAddress;
		private System.Windows.Forms.Label CtxPortLabel;
		private System.Windows.Forms.TextBox CtxPort;
		private System.Windows.Forms.Label CodeBaseLabel;
		private System.Windows.Forms.TextBox CodeBaseUrl;
		private System.Windows.Forms.GroupBox LoggingGroup;
		private System.Windows.Forms.CheckBox LogErrors;
		private System.Windows.Forms.CheckBox LogInfo;

		public SettingsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			headerTitle = "Web Service Settings";
			headerDescription = "Choose the web site that hosts the web service, and set its connection and logging settings.";

			// The sites are those that ServiceInstaller.getIISSites read, in the same order.
			foreach (IISWebSite site in ServiceInstaller.websites)
			{
				this.WebSiteList.Items.Add(site.Name);
			}
			// When no site was read, the list is empty and setting index 0 throws, so the panel
			// cannot be built.
			this.WebSiteList.SelectedIndex = 0;
		}

		/// <summary>
		/// Called by the parent form to pass the values of this panel to it
		/// </summary>
		override public void setPanelValues()
		{
			// The selected index maps back into websites because the items were added in the same
			// order and DropDownList allows no typed text; after the constructor's assignment it
			// is never -1.
			parentForm.WebSite = ServiceInstaller.websites[this.WebSiteList.SelectedIndex];
			parentForm.serverAddress = this.ServerAddress.Text;
			// The port is passed on as text without any check here; the designer starts it at
			// "80".
			parentForm.ctxPort = this.CtxPort.Text;
			parentForm.codeBaseUrl = this.CodeBaseUrl.Text;
			// Both check boxes start unchecked, so logging is off unless the user turns it on.
			parentForm.logErrors = this.LogErrors.Checked;
			parentForm.logInfo = this.LogInfo.Checked;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.desc = new System.Windows.Forms.Label();
			this.SettingsGroup = new System.Windows.Forms.GroupBox();
			this.WebSiteLabel = new System.Windows.Forms.Label();
			this.WebSiteList = new System.Windows.Forms.ComboBox();
			this.ServerAddressLabel = new System.Windows.Forms.Label();
			this.ServerAddress = new System.Windows.Forms.TextBox();
			this.CtxPortLabel = new System.Windows.Forms.Label();
			this.CtxPort = new System.Windows.Forms.TextBox();
			this.CodeBaseLabel = new System.Windows.Forms.Label();
			this.CodeBaseUrl = new System.Windows.Forms.TextBox();
			this.LoggingGroup = new System.Windows.Forms.GroupBox();
			this.LogErrors = new System.Windows.Forms.CheckBox();
			this.LogInfo = new System.Windows.Forms.CheckBox();
			this.SettingsGroup.SuspendLayout();
			this.LoggingGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// desc
			// 
			this.desc.AutoSize = true;
			this.desc.Location = new System.Drawing.Point(3, 14);
			this.desc.Name = "desc";
			this.desc.TabIndex = 0;
			this.desc.Text = "Choose the IIS web site, and enter the settings of the web service.";
			// 
			// SettingsGroup
			// 
			this.SettingsGroup.Controls.Add(this.WebSiteLabel);
			this.SettingsGroup.Controls.Add(this.WebSiteList);
			this.SettingsGroup.Controls.Add(this.ServerAddressLabel);
			this.SettingsGroup.Controls.Add(this.ServerAddress);
			this.SettingsGroup.Controls.Add(this.CtxPortLabel);
			this.SettingsGroup.Controls.Add(this.CtxPort);
			this.SettingsGroup.Controls.Add(this.CodeBaseLabel);
			this.SettingsGroup.Controls.Add(this.CodeBaseUrl);
			this.SettingsGroup.Controls.Add(this.LoggingGroup);
			this.SettingsGroup.Location = new System.Drawing.Point(16, 46);
			this.SettingsGroup.Name = "SettingsGroup";
			this.SettingsGroup.Size = new System.Drawing.Size(409, 289);
			this.SettingsGroup.TabIndex = 1;
			this.SettingsGroup.TabStop = false;
			this.SettingsGroup.Text = "Web Service Settings";
			// 
			// WebSiteLabel
			// 
			this.WebSiteLabel.AutoSize = true;
			this.WebSiteLabel.Location = new System.Drawing.Point(20, 29);
			this.WebSiteLabel.Name = "WebSiteLabel";
			this.WebSiteLabel.TabIndex = 0;
			this.WebSiteLabel.Text = "&Web Site:";
			// 
			// WebSiteList
			// 
			this.WebSiteList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WebSiteList.Location = new System.Drawing.Point(130, 26);
			this.WebSiteList.Name = "WebSiteList";
			this.WebSiteList.Size = new System.Drawing.Size(237, 21);
			this.WebSiteList.TabIndex = 1;
			// 
			// ServerAddressLabel
			// 
			this.ServerAddressLabel.AutoSize = true;
			this.ServerAddressLabel.Location = new System.Drawing.Point(20, 62);
			this.ServerAddressLabel.Name = "ServerAddressLabel";
			this.ServerAddressLabel.TabIndex = 2;
			this.ServerAddressLabel.Text = "&Server Address:";
			// 
			// ServerAddress
			// 
			this.ServerAddress.Location = new System.Drawing.Point(130, 59);
			this.ServerAddress.Name = "ServerAddress";
			this.ServerAddress.Size = new System.Drawing.Size(237, 20);
			this.ServerAddress.TabIndex = 3;
			// 
			// CtxPortLabel
			// 
			this.CtxPortLabel.AutoSize = true;
			this.CtxPortLabel.Location = new System.Drawing.Point(20, 95);
			this.CtxPortLabel.Name = "CtxPortLabel";
			this.CtxPortLabel.TabIndex = 4;
			this.CtxPortLabel.Text = "Citrix &XML Port:";
			// 
			// CtxPort
			// 
			this.CtxPort.Location = new System.Drawing.Point(130, 92);
			this.CtxPort.Name = "CtxPort";
			this.CtxPort.Size = new System.Drawing.Size(80, 20);
			this.CtxPort.TabIndex = 5;
			this.CtxPort.Text = "80";
			// 
			// CodeBaseLabel
			// 
			this.CodeBaseLabel.AutoSize = true;
			this.CodeBaseLabel.Location = new System.Drawing.Point(20, 128);
			this.CodeBaseLabel.Name = "CodeBaseLabel";
			this.CodeBaseLabel.TabIndex = 6;
			this.CodeBaseLabel.Text = "Code&Base URL:";
			// 
			// CodeBaseUrl
			// 
			this.CodeBaseUrl.Location = new System.Drawing.Point(130, 125);
			this.CodeBaseUrl.Name = "CodeBaseUrl";
			this.CodeBaseUrl.Size = new System.Drawing.Size(237, 20);
			this.CodeBaseUrl.TabIndex = 7;
			// 
			// LoggingGroup
			// 
			this.LoggingGroup.Controls.Add(this.LogErrors);
			this.LoggingGroup.Controls.Add(this.LogInfo);
			this.LoggingGroup.Location = new System.Drawing.Point(23, 165);
			this.LoggingGroup.Name = "LoggingGroup";
			this.LoggingGroup.Size = new System.Drawing.Size(344, 80);
			this.LoggingGroup.TabIndex = 8;
			this.LoggingGroup.TabStop = false;
			this.LoggingGroup.Text = "Event Logging Settings";
			// 
			// LogErrors
			// 
			this.LogErrors.AutoSize = true;
			this.LogErrors.Location = new System.Drawing.Point(6, 22);
			this.LogErrors.Name = "LogErrors";
			this.LogErrors.TabIndex = 0;
			this.LogErrors.Text = "Log &Errors";
			this.LogErrors.UseVisualStyleBackColor = true;
			// 
			// LogInfo
			// 
			this.LogInfo.AutoSize = true;
			this.LogInfo.Location = new System.Drawing.Point(6, 48);
			this.LogInfo.Name = "LogInfo";
			this.LogInfo.TabIndex = 1;
			this.LogInfo.Text = "Log &Information";
			this.LogInfo.UseVisualStyleBackColor = true;
			// 
			// SettingsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.desc);
			this.Controls.Add(this.SettingsGroup);
			this.Name = "SettingsPanel";
			this.Size = new System.Drawing.Size(443, 351);
			this.LoggingGroup.ResumeLayout(false);
			this.LoggingGroup.PerformLayout();
			this.SettingsGroup.ResumeLayout(false);
			this.SettingsGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
