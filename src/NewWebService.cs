/*
 * Collects the settings of a new web service over three panels and then creates it. The
 * constructor builds the panels, gives each a reference back to this form, stacks them in one
 * container and shows only the first; showPanel swaps which one is visible. Next checks the
 * visible panel and copies its values into this form's public fields. On the last panel it copies
 * every field into ServiceInstaller's static fields and calls createWebService. Success closes the
 * dialog with OK, a failure shows the error and leaves the wizard open, and Cancel closes it
 * through CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelvoTro
{
	/// <summary>
	/// Wizard that creates a web service. It shows its panels one at a time; each panel writes its
	/// values into the public fields below, and Next on the summary hands them to ServiceInstaller.
	/// </summary>
	public class NewWebService : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set once in the constructor from serial, so serial 3 gives "/Bravalio/ApplicatiWS3".
		/// </summary>
		public string iisPath;
		public IISWebSite WebSite;
		public string serverAddress;
		public string ctxPort;
		public string codeBaseUrl;
		public bool logErrors;
		public bool logInfo;
		public bool isSecure;
		public string policyName;
		public string policyFile;

		private BasePanel[] panels;
		/// <summary>
		/// Index of the visible panel; showPanel hides panels[current] before moving it, so it must
		/// always name the panel on screen.
		/// </summary>
		private int current = 0;

		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Panel panelContainer;
		private System.Windows.Forms.Button backBtn;
		private System.Windows.Forms.Button nextBtn;
		private System.Windows.Forms.Button cancelBtn;

		/// <summary>
		/// serial is the number of the new service, which names its virtual path.
		/// </summary>
		public NewWebService(int serial)
		{
			InitializeComponent();

			iisPath = "/Bravalio/ApplicatiWS" + serial;

			panels = new BasePanel[] { new SettingsPanel(), new SecurityPanel(), new ConfirmationPanel() };
			foreach (BasePanel panel in panels)
			{
				// Each panel writes its values through parentForm, so this must be set before any
				// setPanelValues call.
				panel.parentForm = this;
				panel.Visible = false;
				panel.Dock = DockStyle.Fill;
				this.panelContainer.Controls.Add(panel);
			}
			// With current already 0 this hides and reshows panel 0, sets the header text and
			// disables Back.
			showPanel(0);
		}

		private void showPanel(int index)
		{
			panels[current].Visible = false;
			current = index;
			this.titleLabel.Text = panels[current].headerTitle;
			this.descriptionLabel.Text = panels[current].headerDescription;
			panels[current].Visible = true;
			// Disabling Back on the first panel keeps current - 1 from going below 0; Next never
			// goes past the last index because the last panel installs instead.
			this.backBtn.Enabled = current > 0;
		}

		private void backBtn_Click(object sender, System.EventArgs e)
		{
			showPanel(current - 1);
		}

		/// <summary>
		/// The panel's values are checked and taken before it is left. Next on the summary creates
		/// the web service and closes the wizard with OK; if that fails, the error is shown and the
		/// wizard stays open.
		/// </summary>
		private void nextBtn_Click(object sender, System.EventArgs e)
		{
			if (!panels[current].validateFields())
				return;
			panels[current].setPanelValues();
			if (current < panels.Length - 1)
			{
				showPanel(current + 1);
				return;
			}

			// ServiceInstaller works from its static fields, so all of them are set before
			// createWebService runs; going Back and then Next again overwrites a panel's values.
			ServiceInstaller.iisSite = WebSite;
			ServiceInstaller.iisPath = iisPath;
			ServiceInstaller.serverAddress = serverAddress;
			ServiceInstaller.ctxPort = ctxPort;
			ServiceInstaller.codeBaseUrl = codeBaseUrl;
			ServiceInstaller.logErrors = logErrors;
			ServiceInstaller.logInfo = logInfo;
			ServiceInstaller.isSecure = isSecure;
			ServiceInstaller.policyName = policyName;
			ServiceInstaller.policyFile = policyFile;
			try
			{
				ServiceInstaller.createWebService();
			}
			catch (Exception ee)
			{
				MessageBox.Show("The web service could not be created.\n" + ee.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning keeps the summary panel on screen, so the user can retry or go back
				// and change values.
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.headerPanel = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.panelContainer = new System.Windows.Forms.Panel();
			this.backBtn = new System.Windows.Forms.Button();
			this.nextBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.Window;
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Controls.Add(this.descriptionLabel);
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(459, 56);
			this.headerPanel.TabIndex = 0;
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(12, 10);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.TabIndex = 0;
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(24, 28);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(420, 26);
			this.descriptionLabel.TabIndex = 1;
			// 
			// panelContainer
			// 
			this.panelContainer.Location = new System.Drawing.Point(8, 60);
			this.panelContainer.Name = "panelContainer";
			this.panelContainer.Size = new System.Drawing.Size(443, 351);
			this.panelContainer.TabIndex = 1;
			// 
			// backBtn
			// 
			this.backBtn.Location = new System.Drawing.Point(214, 420);
			this.backBtn.Name = "backBtn";
			this.backBtn.Size = new System.Drawing.Size(75, 23);
			this.backBtn.TabIndex = 2;
			this.backBtn.Text = "< &Back";
			this.backBtn.UseVisualStyleBackColor = true;
			this.backBtn.Click += new System.EventHandler(this.backBtn_Click);
			// 
			// nextBtn
			// 
			this.nextBtn.Location = new System.Drawing.Point(295, 420);
			this.nextBtn.Name = "nextBtn";
			this.nextBtn.Size = new System.Drawing.Size(75, 23);
			this.nextBtn.TabIndex = 3;
			this.nextBtn.Text = "&Next >";
			this.nextBtn.UseVisualStyleBackColor = true;
			this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(376, 420);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 4;
			this.cancelBtn.Text = "&Cancel";
			this.cancelBtn.UseVisualStyleBackColor = true;
			// 
			// NewWebService
			// 
			this.AcceptButton = this.nextBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(459, 452);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.panelContainer);
			this.Controls.Add(this.backBtn);
			this.Controls.Add(this.nextBtn);
			this.Controls.Add(this.cancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewWebService";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Web Service";
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
