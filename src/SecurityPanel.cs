/*
 * A wizard panel where the user picks default or advanced security. Checking the advanced option
 * enables the policy name box and the policy file picker, and checking the default option disables
 * them. The load handler selects the default option. setPanelValues copies the choice, the policy
 * name and the policy file path into parentForm. validateFields blocks the advanced choice until
 * both the name and the file are given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MelvoTro
{
	/// <summary>
	/// Summary description for SecurityPanel.
	/// </summary>
	public class SecurityPanel : BasePanel
	{
		private System.Windows.Forms.GroupBox SecureGroup;
		private System.Windows.Forms.Label desc;

		private System.Windows.Forms.RadioButton SecureBtn;
		private System.Windows.Forms.RadioButton UnsecureBtn;
		private System.Windows.Forms.Label ServerCertificateHint;
		private System.Windows.Forms.Button PolicySelector;
		private System.Windows.Forms.TextBox PolicyFile;
		private System.Windows.Forms.Label PolicyNameLabel;
		private System.Windows.Forms.TextBox PolicyName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SecurityPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These fill the header fields inherited from BasePanel.
			headerTitle = "Security Settings";
			headerDescription = "Set advanced security settings, or keep the defaults.";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SecureGroup = new System.Windows.Forms.GroupBox();
			this.PolicyNameLabel = new System.Windows.Forms.Label();
			this.PolicyName = new System.Windows.Forms.TextBox();
			this.PolicyFile = new System.Windows.Forms.TextBox();
			this.PolicySelector = new System.Windows.Forms.Button();
			this.ServerCertificateHint = new System.Windows.Forms.Label();
			this.SecureBtn = new System.Windows.Forms.RadioButton();
			this.UnsecureBtn = new System.Windows.Forms.RadioButton();
			this.desc = new System.Windows.Forms.Label();
			this.SecureGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// SecureGroup
			// 
			this.SecureGroup.Controls.Add(this.PolicyNameLabel);
			this.SecureGroup.Controls.Add(this.PolicyName);
			this.SecureGroup.Controls.Add(this.PolicyFile);
			this.SecureGroup.Controls.Add(this.PolicySelector);
			this.SecureGroup.Controls.Add(this.ServerCertificateHint);
			this.SecureGroup.Controls.Add(this.SecureBtn);
			this.SecureGroup.Controls.Add(this.UnsecureBtn);
			this.SecureGroup.Location = new System.Drawing.Point(16, 46);
			this.SecureGroup.Name = "SecureGroup";
			this.SecureGroup.Size = new System.Drawing.Size(409, 289);
			this.SecureGroup.TabIndex = 0;
			this.SecureGroup.TabStop = false;
			this.SecureGroup.Text = "Security Settings";
			// 
			// PolicyNameLabel
			// 
			this.PolicyNameLabel.AutoSize = true;
			this.PolicyNameLabel.Location = new System.Drawing.Point(20, 88);
			this.PolicyNameLabel.Name = "PolicyNameLabel";
			this.PolicyNameLabel.Size = new System.Drawing.Size(69, 13);
			this.PolicyNameLabel.TabIndex = 3;
			this.PolicyNameLabel.Text = "Policy &Name:";
			// 
			// PolicyName
			// 
			this.PolicyName.Location = new System.Drawing.Point(95, 88);
			this.PolicyName.Name = "PolicyName";
			this.PolicyName.Size = new System.Drawing.Size(100, 20);
			this.PolicyName.TabIndex = 3;
			// 
			// PolicyFile
			// 
			this.PolicyFile.Enabled = false;
			this.PolicyFile.Location = new System.Drawing.Point(23, 126);
			this.PolicyFile.Name = "PolicyFile";
			this.PolicyFile.Size = new System.Drawing.Size(164, 20);
			this.PolicyFile.TabIndex = 4;
			// 
			// PolicySelector
			// 
			this.PolicySelector.Location = new System.Drawing.Point(223, 123);
			this.PolicySelector.Name = "PolicySelector";
			this.PolicySelector.Size = new System.Drawing.Size(144, 23);
			this.PolicySelector.TabIndex = 5;
			this.PolicySelector.Text = "Choose  &Policy File...";
			this.PolicySelector.UseVisualStyleBackColor = true;
			this.PolicySelector.Click += new System.EventHandler(this.PolicySelector_Click);
			// 
			// ServerCertificateHint
			// 
			this.ServerCertificateHint.AutoSize = true;
			this.ServerCertificateHint.Location = new System.Drawing.Point(47, 62);
			this.ServerCertificateHint.Name = "ServerCertificateHint";
			this.ServerCertificateHint.Size = new System.Drawing.Size(266, 13);
			this.ServerCertificateHint.TabIndex = 2;
			this.ServerCertificateHint.Text = "You must have a certificate to secure your web service";
			// 
			// SecureBtn
			// 
			this.SecureBtn.AutoSize = true;
			this.SecureBtn.Location = new System.Drawing.Point(23, 42);
			this.SecureBtn.Name = "SecureBtn";
			this.SecureBtn.Size = new System.Drawing.Size(115, 17);
			this.SecureBtn.TabIndex = 1;
			this.SecureBtn.TabStop = true;
			this.SecureBtn.Text = "&Advanced Security";
			this.SecureBtn.UseVisualStyleBackColor = true;
			this.SecureBtn.CheckedChanged += new System.EventHandler(this.SecureBtn_CheckedChanged);
			// 
			// UnsecureBtn
			// 
			this.UnsecureBtn.AutoSize = true;
			this.UnsecureBtn.Location = new System.Drawing.Point(23, 19);
			this.UnsecureBtn.Name = "UnsecureBtn";
			this.UnsecureBtn.Size = new System.Drawing.Size(100, 17);
			this.UnsecureBtn.TabIndex = 0;
			this.UnsecureBtn.TabStop = true;
			this.UnsecureBtn.Text = "&Default Security";
			this.UnsecureBtn.UseVisualStyleBackColor = true;
			this.UnsecureBtn.CheckedChanged += new System.EventHandler(this.UnsecureBtn_CheckedChanged);
			// 
			// desc
			// 
			this.desc.AutoSize = true;
			this.desc.Location = new System.Drawing.Point(3, 14);
			this.desc.Name = "desc";
			this.desc.Size = new System.Drawing.Size(318, 13);
			this.desc.TabIndex = 0;
			this.desc.Text = "Configure advanced security settings, or keep the default settings.";
			// 
			// SecurityPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.desc);
			this.Controls.Add(this.SecureGroup);
			this.Name = "SecurityPanel";
			this.Size = new System.Drawing.Size(443, 351);
			this.Load += new System.EventHandler(this.SecurityPanel_Load);
			this.SecureGroup.ResumeLayout(false);
			this.SecureGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Each handler acts only when its own button becomes checked, so the event raised when a
		/// button is unchecked has no effect. PolicyFile is never enabled, so its text comes only
		/// from PolicySelector_Click.
		/// </summary>
		private void UnsecureBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			if(UnsecureBtn.Checked)
			{
				PolicySelector.Enabled = false;
				PolicyName.Enabled = false;
			}
		}

		private void SecureBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			if(SecureBtn.Checked)
			{
				PolicySelector.Enabled = true;
				PolicyName.Enabled = true;
			}
		}

		private void CertificateBtn_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void UsernameBtn_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Called by the parent form to set the data on this panel to the object passed to it
		/// </summary>
		override public void setPanelValues()
		{
			// parentForm must be assigned before this is called. The policy values are copied even
			// when the default option is selected.
			parentForm.isSecure = this.SecureBtn.Checked;
			parentForm.policyName = this.PolicyName.Text;
			parentForm.policyFile = this.PolicyFile.Text;
		}

		private void SecurityPanel_Load(object sender, System.EventArgs e)
		{
			// PolicyName starts enabled in the designer. Checking the default option here runs
			// UnsecureBtn_CheckedChanged, which disables it together with the file picker.
			this.UnsecureBtn.Checked = true;
		}

		private void PolicySelector_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog leaves any previously chosen path in place.
			OpenFileDialog openFileDlg = new OpenFileDialog();

			openFileDlg.Title = "Choose a Policy File";
			DialogResult result = openFileDlg.ShowDialog();
			if(result == DialogResult.OK)
			{
				this.PolicyFile.Text = openFileDlg.FileName;
			}
		}

		override public bool validateFields()
		{
			// With the default option this always returns true. Because the checks compare against
			// "", a name made only of spaces counts as present.
			if(this.SecureBtn.Checked)
			{
				if(this.PolicyFile.Text == null || this.PolicyFile.Text == "" ||
					this.PolicyName.Text == null || this.PolicyName.Text == "")
				{
					MessageBox.Show("For advanced security settings, policy name and file are required ",
						"Missing Policy Information",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

	}
}
