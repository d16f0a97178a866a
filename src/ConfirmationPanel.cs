/*
 * Wizard summary page that shows the settings gathered on earlier pages before the web service is
 * created. Each time the panel becomes visible, its handler reads the values from parentForm and
 * writes them into the data labels. The placeholder texts set at design time are overwritten on
 * every showing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.DirectoryServices;
namespace MelvoTro
{
	/// <summary>
	/// Wizard panel that summarizes the settings for the new web service.
	/// </summary>
	public class ConfirmationPanel : BasePanel
	{

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Panel InformationContainer;
		private Label SiteData;
		private Label SiteLabel;
		private Label serverAddressData;
		private Label serverAddress;
		private Label label2;
		private Label CodeBaseLabel;
		private Label CodeBaseData;
		private Label LogErrorLabel;
		private Label LogErrorsData;
		private Label LogInfoLabel;
		private Label LogInfoData;
		private Label SecurityLabel;
		private Label SecurityData;
		private Label PathData;
		private Label ExampleURL;
		private Label ctxPortData;
		private Label ctxPort;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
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
			this.InformationContainer = new System.Windows.Forms.Panel();
			this.ExampleURL = new System.Windows.Forms.Label();
			this.PathData = new System.Windows.Forms.Label();
			this.SecurityData = new System.Windows.Forms.Label();
			this.SecurityLabel = new System.Windows.Forms.Label();
			this.LogInfoData = new System.Windows.Forms.Label();
			this.LogInfoLabel = new System.Windows.Forms.Label();
			this.LogErrorsData = new System.Windows.Forms.Label();
			this.LogErrorLabel = new System.Windows.Forms.Label();
			this.CodeBaseData = new System.Windows.Forms.Label();
			this.CodeBaseLabel = new System.Windows.Forms.Label();
			this.serverAddressData = new System.Windows.Forms.Label();
			this.serverAddress = new System.Windows.Forms.Label();
			this.SiteData = new System.Windows.Forms.Label();
			this.SiteLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ctxPort = new System.Windows.Forms.Label();
			this.ctxPortData = new System.Windows.Forms.Label();
			this.InformationContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// InformationContainer
			// 
			this.InformationContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.InformationContainer.Controls.Add(this.ctxPortData);
			this.InformationContainer.Controls.Add(this.ctxPort);
			this.InformationContainer.Controls.Add(this.ExampleURL);
			this.InformationContainer.Controls.Add(this.PathData);
			this.InformationContainer.Controls.Add(this.SecurityData);
			this.InformationContainer.Controls.Add(this.SecurityLabel);
			this.InformationContainer.Controls.Add(this.LogInfoData);
			this.InformationContainer.Controls.Add(this.LogInfoLabel);
			this.InformationContainer.Controls.Add(this.LogErrorsData);
			this.InformationContainer.Controls.Add(this.LogErrorLabel);
			this.InformationContainer.Controls.Add(this.CodeBaseData);
			this.InformationContainer.Controls.Add(this.CodeBaseLabel);
			this.InformationContainer.Controls.Add(this.serverAddressData);
			this.InformationContainer.Controls.Add(this.serverAddress);
			this.InformationContainer.Controls.Add(this.SiteData);
			this.InformationContainer.Controls.Add(this.SiteLabel);
			this.InformationContainer.Location = new System.Drawing.Point(6, 57);
			this.InformationContainer.Name = "InformationContainer";
			this.InformationContainer.Size = new System.Drawing.Size(401, 291);
			this.InformationContainer.TabIndex = 0;
			// 
			// ExampleURL
			// 
			this.ExampleURL.AutoSize = true;
			this.ExampleURL.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.ExampleURL.Location = new System.Drawing.Point(15, 58);
			this.ExampleURL.Name = "ExampleURL";
			this.ExampleURL.Size = new System.Drawing.Size(83, 13);
			this.ExampleURL.TabIndex = 13;
			this.ExampleURL.Text = "Example URL:";
			// 
			// PathData
			// 
			this.PathData.AutoSize = true;
			this.PathData.Font = new System.Drawing.Font("Tahoma", 8F);
			this.PathData.Location = new System.Drawing.Point(34, 71);
			this.PathData.Name = "PathData";
			this.PathData.Size = new System.Drawing.Size(29, 13);
			this.PathData.TabIndex = 12;
			this.PathData.Text = "Path";
			// 
			// SecurityData
			// 
			this.SecurityData.AutoSize = true;
			this.SecurityData.Location = new System.Drawing.Point(26, 264);
			this.SecurityData.Name = "SecurityData";
			this.SecurityData.Size = new System.Drawing.Size(62, 13);
			this.SecurityData.TabIndex = 11;
			this.SecurityData.Text = "No Security";
			// 
			// SecurityLabel
			// 
			this.SecurityLabel.AutoSize = true;
			this.SecurityLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.SecurityLabel.Location = new System.Drawing.Point(15, 239);
			this.SecurityLabel.Name = "SecurityLabel";
			this.SecurityLabel.Size = new System.Drawing.Size(107, 13);
			this.SecurityLabel.TabIndex = 10;
			this.SecurityLabel.Text = "Security Settings:";
			// 
			// LogInfoData
			// 
			this.LogInfoData.AutoSize = true;
			this.LogInfoData.Location = new System.Drawing.Point(221, 211);
			this.LogInfoData.Name = "LogInfoData";
			this.LogInfoData.Size = new System.Drawing.Size(21, 13);
			this.LogInfoData.TabIndex = 9;
			this.LogInfoData.Text = "No";
			// 
			// LogInfoLabel
			// 
			this.LogInfoLabel.AutoSize = true;
			this.LogInfoLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LogInfoLabel.Location = new System.Drawing.Point(114, 211);
			this.LogInfoLabel.Name = "LogInfoLabel";
			this.LogInfoLabel.Size = new System.Drawing.Size(101, 13);
			this.LogInfoLabel.TabIndex = 8;
			this.LogInfoLabel.Text = "Log Information:";
			// 
			// LogErrorsData
			// 
			this.LogErrorsData.AutoSize = true;
			this.LogErrorsData.Location = new System.Drawing.Point(84, 211);
			this.LogErrorsData.Name = "LogErrorsData";
			this.LogErrorsData.Size = new System.Drawing.Size(21, 13);
			this.LogErrorsData.TabIndex = 7;
			this.LogErrorsData.Text = "No";
			// 
			// LogErrorLabel
			// 
			this.LogErrorLabel.AutoSize = true;
			this.LogErrorLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LogErrorLabel.Location = new System.Drawing.Point(15, 211);
			this.LogErrorLabel.Name = "LogErrorLabel";
			this.LogErrorLabel.Size = new System.Drawing.Size(67, 13);
			this.LogErrorLabel.TabIndex = 6;
			this.LogErrorLabel.Text = "Log Errors:";
			// 
			// CodeBaseData
			// 
			this.CodeBaseData.AutoSize = true;
			this.CodeBaseData.Location = new System.Drawing.Point(26, 185);
			this.CodeBaseData.Name = "CodeBaseData";
			this.CodeBaseData.Size = new System.Drawing.Size(107, 13);
			this.CodeBaseData.TabIndex = 5;
			this.CodeBaseData.Text = "http://otherURL.com";
			// 
			// CodeBaseLabel
			// 
			this.CodeBaseLabel.AutoSize = true;
			this.CodeBaseLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.CodeBaseLabel.Location = new System.Drawing.Point(15, 172);
			this.CodeBaseLabel.Name = "CodeBaseLabel";
			this.CodeBaseLabel.Size = new System.Drawing.Size(90, 13);
			this.CodeBaseLabel.TabIndex = 4;
			this.CodeBaseLabel.Text = "CodeBase URL:";
			// 
			// serverAddressData
			// 
			this.serverAddressData.AutoSize = true;
			this.serverAddressData.Location = new System.Drawing.Point(30, 111);
			this.serverAddressData.Name = "serverAddressData";
			this.serverAddressData.Size = new System.Drawing.Size(70, 13);
			this.serverAddressData.TabIndex = 3;
			this.serverAddressData.Text = "172.19.8.102";
			// 
			// serverAddress
			// 
			this.serverAddress.AutoSize = true;
			this.serverAddress.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.serverAddress.Location = new System.Drawing.Point(15, 98);
			this.serverAddress.Name = "serverAddress";
			this.serverAddress.Size = new System.Drawing.Size(97, 13);
			this.serverAddress.TabIndex = 2;
			this.serverAddress.Text = "Server Address:";
			// 
			// SiteData
			// 
			this.SiteData.AutoSize = true;
			this.SiteData.Location = new System.Drawing.Point(34, 29);
			this.SiteData.Name = "SiteData";
			this.SiteData.Size = new System.Drawing.Size(88, 13);
			this.SiteData.TabIndex = 1;
			this.SiteData.Text = "Default Web Site";
			// 
			// SiteLabel
			// 
			this.SiteLabel.AutoSize = true;
			this.SiteLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.SiteLabel.Location = new System.Drawing.Point(15, 16);
			this.SiteLabel.Name = "SiteLabel";
			this.SiteLabel.Size = new System.Drawing.Size(73, 13);
			this.SiteLabel.TabIndex = 0;
			this.SiteLabel.Text = "IIS Hosting:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 14);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(437, 26);
			this.label2.TabIndex = 1;
			this.label2.Text = "Check the summary information below. To make any changes,  click Back. To create" +
    "  the web service, click Next.";
			// 
			// ctxPort
			// 
			this.ctxPort.AutoSize = true;
			this.ctxPort.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.ctxPort.Location = new System.Drawing.Point(15, 137);
			this.ctxPort.Name = "ctxPort";
			this.ctxPort.Size = new System.Drawing.Size(93, 13);
			this.ctxPort.TabIndex = 14;
			this.ctxPort.Text = "Citrix XML Port:";
			// 
			// ctxPortData
			// 
			this.ctxPortData.AutoSize = true;
			this.ctxPortData.Location = new System.Drawing.Point(36, 150);
			this.ctxPortData.Name = "ctxPortData";
			this.ctxPortData.Size = new System.Drawing.Size(19, 13);
			this.ctxPortData.TabIndex = 15;
			this.ctxPortData.Text = "80";
			// 
			// ConfirmationPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.InformationContainer);
			this.Name = "ConfirmationPanel";
			this.Size = new System.Drawing.Size(443, 351);
			this.VisibleChanged += new System.EventHandler(this.ConfirmationPanel_VisibleChanged);
			this.InformationContainer.ResumeLayout(false);
			this.InformationContainer.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		
		public ConfirmationPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// These inherited header fields are set after InitializeComponent so the wizard frame
			// can show the page title and description.
			headerTitle = "New Web Service Summary";
			headerDescription = "The following settings will be used for the new web service.";
		}

		/// <summary>
		/// The panel only displays values and takes no input, so it has nothing to write back to
		/// the parent form.
		/// </summary>
		public override void setPanelValues()
		{
			//do nothing
		}

		private void ConfirmationPanel_VisibleChanged(object sender, EventArgs e)
		{
            // The event also fires when the panel hides, so the refresh runs only on showing,
            // which picks up changes made after clicking Back.
            if (this.Visible)
            {
                SiteData.Text = parentForm.WebSite.Name;
                PathData.Text = "http://localhost" + parentForm.iisPath + "/BravalioServiceCitrixPS.asmx";
                // A null or empty address both show as "Not Specified".
                serverAddressData.Text = parentForm.serverAddress == "" || parentForm.serverAddress == null ? "Not Specified" : parentForm.serverAddress;
                CodeBaseData.Text = parentForm.codeBaseUrl == "" || parentForm.codeBaseUrl == null ? "Not Specified" : parentForm.codeBaseUrl;
                LogErrorsData.Text = parentForm.logErrors ? "Yes" : "No";
                LogInfoData.Text = parentForm.logInfo ? "Yes" : "No";
                SecurityData.Text = parentForm.isSecure ? "Advanced Security" : "Default Security";
                ctxPortData.Text = parentForm.ctxPort;
            }
		}


	}
}
