/*
 * A dialog that shows this machine's ID and writes a license key that has been entered into the
 * license file. The Apply button is enabled only while the key box holds non-blank text. Apply
 * asks CLLib to validate the key, first with "T" and then with "R". If either call returns 0, the
 * form writes the key to LICENSE.DAT under the registry InstallRoot folder and closes with OK.
 * Otherwise it closes with Cancel, and the Later button also closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace MelvoTro
{
	/// <summary>
	/// Summary description for LicenseForm.
	/// </summary>
	public class LicenseForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtMachineID;
		private System.Windows.Forms.TextBox txtLicense;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnLater;

		private System.ComponentModel.IContainer components;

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
			this.txtMachineID = new System.Windows.Forms.TextBox();
			this.txtLicense = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnLater = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtMachineID
			// 
			this.txtMachineID.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.txtMachineID.Location = new System.Drawing.Point(116, 12);
			this.txtMachineID.Name = "txtMachineID";
			this.txtMachineID.ReadOnly = true;
			this.txtMachineID.Size = new System.Drawing.Size(106, 20);
			this.txtMachineID.TabIndex = 0;
			// 
			// txtLicense
			// 
			this.txtLicense.Location = new System.Drawing.Point(116, 38);
			this.txtLicense.Name = "txtLicense";
			this.txtLicense.Size = new System.Drawing.Size(297, 20);
			this.txtLicense.TabIndex = 1;
			this.txtLicense.TextChanged += new System.EventHandler(this.txtLicense_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(28, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "&License Key :";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(28, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Machine ID :";
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.Location = new System.Drawing.Point(299, 64);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(70, 23);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "&Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnLater
			// 
			this.btnLater.Location = new System.Drawing.Point(375, 64);
			this.btnLater.Name = "btnLater";
			this.btnLater.Size = new System.Drawing.Size(70, 23);
			this.btnLater.TabIndex = 3;
			this.btnLater.Text = "&Later";
			this.btnLater.UseVisualStyleBackColor = true;
			this.btnLater.Click += new System.EventHandler(this.btnLater_Click);
			// 
			// LicenseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 89);
			this.Controls.Add(this.txtMachineID);
			this.Controls.Add(this.txtLicense);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnLater);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add License File";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.LicenseForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion		

		public LicenseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// LLGetMachineId returns its result through the ref argument, so the string starts empty
		/// and is filled by the call.
		/// </summary>
		private void LicenseForm_Load(object sender, System.EventArgs e)
		{
			string machineIDString = String.Empty;
			CLLib.LLGetMachineId (ref machineIDString);
			txtMachineID.Text = machineIDString;
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// Blank or whitespace-only keys do nothing here, which matches txtLicense_TextChanged
			// keeping Apply disabled for them.
			if(txtLicense.Text.Trim() != String.Empty)
			{
				// The key passes if either call returns 0, and the "R" check runs only when the
				// "T" check returned something other than 0.
				if(CLLib.LLValidateLicenseNo("T", 8, 1, txtLicense.Text, " ", " ") == 0 ||
					CLLib.LLValidateLicenseNo("R", 8, 1,txtLicense.Text, " ", " ") == 0 )
				{
					int errorCode;

					int oRetVal = CLLib.LLSetLibraryLicense("LIBRARY_LICENSE_KEY");
		
					RegistryKey hklm		= Registry.LocalMachine;
					RegistryKey software	= hklm.OpenSubKey(@"Software\Bravalio\WebServices\Application\2.0");

					string licensePath = (string)software.GetValue("InstallRoot");
					// The path is the InstallRoot value with "/LICENSE.DAT" appended, joined by a
					// forward slash.
					licensePath = licensePath + @"/LICENSE.DAT";

					// The steps run in this order: set the file path, write the default license,
					// open the file, write the key, then close the file.
					CLLib.LLSetLicenseFile(licensePath);

					CLLib.LLWriteDefaultLicense("T",8, 1, 150, 0, 30, 300);
							
					CLLib.LLOpenLicenseFile(false);

					errorCode = CLLib.LLWriteLicense(txtLicense.Text, " ", " ");
			
					CLLib.LLCloseLicenseFile();
			
					// DialogResult is set before the message box, so the caller of ShowDialog sees
					// OK once Close runs.
					this.DialogResult = DialogResult.OK;
					MessageBox.Show("License activated successfully.", "Successful Activation",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.Close();
					return;
					
				}
	
				// A rejected key closes the dialog with Cancel, so the user cannot try another key
				// in this same dialog.
				MessageBox.Show("Incorrect License !\nYou Should Get a New License");
					this.DialogResult = DialogResult.Cancel;
					this.Close();
			}
		}

		private void btnLater_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void txtLicense_TextChanged(object sender, System.EventArgs e)
		{
			if(txtLicense.Text.Trim() != "")
				this.btnApply.Enabled = true;
			else
				this.btnApply.Enabled = false;
		}
	}
}
