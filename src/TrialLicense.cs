/*
 * A license-required dialog that has no control box, so it closes only through the Activate
 * button. The user picks either a trial or a license key. Activate stays disabled until one of the
 * two is chosen, and the key box is enabled only for the key option. Activate reads InstallRoot
 * from the registry, points CLLib at LICENSE.DAT there, and writes a default license. For a key,
 * it then validates the key with "T" or "R" and writes it. The trial option closes with OK once
 * the default has been written. The load handler appends the machine ID to a label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;


namespace MelvoTro
{
	/// <summary>
	/// Summary description for WarningDialog.
	/// </summary>
	public class TrialLicense : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label warningData;
		private System.Windows.Forms.GroupBox licenseGroup;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton validKey;
		private System.Windows.Forms.RadioButton trial;
		private System.Windows.Forms.Button ActivateBtn;
		private System.Windows.Forms.TextBox keyValue;
		private System.Windows.Forms.Label machineID;

		public TrialLicense()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void trial_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.trial.Checked == true)
				this.ActivateBtn.Enabled = true;
			else
			{
				// Activate is disabled only when neither option is checked.
				if(this.validKey.Checked != true)
					this.ActivateBtn.Enabled = false;
			}
		}

		private void validKey_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.validKey.Checked == true)
			{
				this.ActivateBtn.Enabled = true;
				this.keyValue.Enabled = true;
			}
			else
			{
				if(this.trial.Checked != true)
				{
					// The key box and Activate are disabled only when neither option is checked.
					this.keyValue.Enabled = false;
					this.ActivateBtn.Enabled = false;
				}
			}
		}

		private void ActivateBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				RegistryKey hklm	= Registry.LocalMachine;
				RegistryKey software	= hklm.OpenSubKey(@"SOFTWARE\Bravalio\WebServices\Application\2.0");
				
				string licensePath = (string)software.GetValue("InstallRoot");
				licensePath = licensePath + @"/LICENSE.DAT";

				CLLib.LLSetLicenseFile(licensePath);
				CLLib.LLSetLibraryLicense("LIBRARY_LICENSE_KEY");
				// The default license is written before either branch below, so it is written on
				// the trial path as well. The arguments match LicenseForm except the fourth, which
				// is 2 here and 150 there.
				CLLib.LLWriteDefaultLicense("T", 8, 1, 2, 0, 30, 300);

				if(this.validKey.Checked)
				{
					// An empty key shows a message and leaves the dialog open for another attempt.
					if(this.keyValue.Text == "" || this.keyValue.Text == null)
					{
						MessageBox.Show("There is no license key provided", "Bravalio Web Services - Application Edition", MessageBoxButtons.OK, MessageBoxIcon.Stop);		
					}
					else if(CLLib.LLValidateLicenseNo("T", 8, 1, this.keyValue.Text, " ", " ") == 0 ||
							CLLib.LLValidateLicenseNo("R", 8, 1, this.keyValue.Text, " ", " ") == 0 )
					{
						int errorCode;
						CLLib.LLOpenLicenseFile(false);

						errorCode = CLLib.LLWriteLicense(this.keyValue.Text, " ", " ");

						CLLib.LLCloseLicenseFile();
						// DialogResult is set before the message box, so ShowDialog returns OK
						// after Close.
						this.DialogResult = DialogResult.OK;
						MessageBox.Show("License activated successfully.", "Bravalio Web Services 2.0 - Application Edition",
							MessageBoxButtons.OK, MessageBoxIcon.Information);		
						this.Close();
					}
					else
					{
						// An invalid key leaves the dialog open, unlike LicenseForm, which closes
						// on a rejected key.
						MessageBox.Show("Invalid license key", "Bravalio Web Services 2.0 - Application Edition",
							MessageBoxButtons.OK, MessageBoxIcon.Stop);		
					}
				}
				// This branch is separate from the key branch. For a trial, only the default
				// written above is stored before the dialog closes with OK.
				if(this.trial.Checked)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			catch(Exception)
			{
				// Any exception, for example from the registry lookup or a CLLib call, leaves the
				// dialog open and shows no message.
				return;
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.warningData = new System.Windows.Forms.Label();
			this.licenseGroup = new System.Windows.Forms.GroupBox();
			this.machineID = new System.Windows.Forms.Label();
			this.keyValue = new System.Windows.Forms.TextBox();
			this.validKey = new System.Windows.Forms.RadioButton();
			this.trial = new System.Windows.Forms.RadioButton();
			this.ActivateBtn = new System.Windows.Forms.Button();
			this.licenseGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// warningData
			// 
			this.warningData.Location = new System.Drawing.Point(12, 9);
			this.warningData.Name = "warningData";
			this.warningData.Size = new System.Drawing.Size(512, 28);
			this.warningData.TabIndex = 0;
			this.warningData.Text = "Bravalio Web Services 2.0 - Application Edition is not licensed yet. You should h" +
				"ave a valid license key or try an evaluation version for 30 days.";
			// 
			// licenseGroup
			// 
			this.licenseGroup.Controls.Add(this.machineID);
			this.licenseGroup.Controls.Add(this.keyValue);
			this.licenseGroup.Controls.Add(this.validKey);
			this.licenseGroup.Controls.Add(this.trial);
			this.licenseGroup.Location = new System.Drawing.Point(15, 40);
			this.licenseGroup.Name = "licenseGroup";
			this.licenseGroup.Size = new System.Drawing.Size(489, 62);
			this.licenseGroup.TabIndex = 1;
			this.licenseGroup.TabStop = false;
			this.licenseGroup.Text = "License Options:";
			// 
			// machineID
			// 
			this.machineID.AutoSize = true;
			this.machineID.Location = new System.Drawing.Point(236, 39);
			this.machineID.Name = "machineID";
			this.machineID.Size = new System.Drawing.Size(68, 13);
			this.machineID.TabIndex = 2;
			this.machineID.Text = "Machine ID: ";
			// 
			// keyValue
			// 
			this.keyValue.Enabled = false;
			this.keyValue.Location = new System.Drawing.Point(359, 19);
			this.keyValue.Name = "keyValue";
			this.keyValue.Size = new System.Drawing.Size(124, 20);
			this.keyValue.TabIndex = 1;
			// 
			// validKey
			// 
			this.validKey.AutoSize = true;
			this.validKey.Location = new System.Drawing.Point(216, 19);
			this.validKey.Name = "validKey";
			this.validKey.Size = new System.Drawing.Size(137, 17);
			this.validKey.TabIndex = 1;
			this.validKey.TabStop = true;
			this.validKey.Text = "&Enter Valid License Key";
			this.validKey.UseVisualStyleBackColor = true;
			this.validKey.CheckedChanged += new System.EventHandler(this.validKey_CheckedChanged);
			// 
			// trial
			// 
			this.trial.AutoSize = true;
			this.trial.Location = new System.Drawing.Point(19, 19);
			this.trial.Name = "trial";
			this.trial.Size = new System.Drawing.Size(131, 17);
			this.trial.TabIndex = 0;
			this.trial.TabStop = true;
			this.trial.Text = "&Trial License (30 days)";
			this.trial.UseVisualStyleBackColor = true;
			this.trial.CheckedChanged += new System.EventHandler(this.trial_CheckedChanged);
			// 
			// ActivateBtn
			// 
			this.ActivateBtn.Enabled = false;
			this.ActivateBtn.Location = new System.Drawing.Point(215, 108);
			this.ActivateBtn.Name = "ActivateBtn";
			this.ActivateBtn.Size = new System.Drawing.Size(75, 23);
			this.ActivateBtn.TabIndex = 2;
			this.ActivateBtn.Text = "&Activate";
			this.ActivateBtn.UseVisualStyleBackColor = true;
			this.ActivateBtn.Click += new System.EventHandler(this.ActivateBtn_Click);
			// 
			// TrialLicense
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(516, 132);
			this.ControlBox = false;
			this.Controls.Add(this.ActivateBtn);
			this.Controls.Add(this.licenseGroup);
			this.Controls.Add(this.warningData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrialLicense";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License Required";
			this.Load += new System.EventHandler(this.TrialLicense_Load);
			this.licenseGroup.ResumeLayout(false);
			this.licenseGroup.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void TrialLicense_Load(object sender, System.EventArgs e)
		{
			string machineIDString = "";

			CLLib.LLGetMachineId(ref machineIDString);

			// The machine ID is appended to the designer text "Machine ID: ".
			this.machineID.Text += machineIDString;
		}
	}
}
