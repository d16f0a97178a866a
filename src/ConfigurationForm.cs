/*
 * Lets a user view and change five appSettings values of an installed web service. On load the
 * form opens the site's web.config through WebConfigurationManager, using the virtual path and the
 * site at position siteIndex - 1 of ServiceInstaller.websites, and fills the text boxes and check
 * boxes from it. Update writes the controls back the same way and closes with OK only when the
 * save succeeds. ServiceInstaller.getIISSites must fill websites before the form loads, or the
 * read fails and an error is shown.
 */
using System;
using System.Web.Configuration;
using System.Configuration;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

namespace MelvoTro
{
    public partial class ConfigurationForm : Form
    {
       

        #region Member

        private string Path = "";
        /// <summary>
        /// One-based position into ServiceInstaller.websites, not the IIS site Index: 1 selects
        /// websites[0].
        /// </summary>
        private int siteIndex = 0;
        #endregion

        #region Form Methods

        public ConfigurationForm(string Path, int siteIndex)
        {
            this.Path = Path;
            this.siteIndex = siteIndex;
            InitializeComponent();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void updateBtn_Click(object sender, EventArgs e)
        {
            // A failed update is shown, and the form stays open.
            if (!applySettings())
                return;
            DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        private bool applySettings()
        {

            try
            {
                //Open the Web.Config
                Configuration webConfig = WebConfigurationManager.OpenWebConfiguration(Path, ServiceInstaller.websites[siteIndex - 1].Name);

                //Get its appSettings section
                AppSettingsSection appSettings = webConfig.GetSection("appSettings") as AppSettingsSection;
                // Marks the section to be written even if the configuration system sees it as
                // unmodified.
                appSettings.SectionInformation.ForceSave = true;

                // Checked.ToString() writes "True" or "False"; the load handler compares with
                // "true" ignoring case, so these values read back correctly.
                appSettings.Settings["LogInfo"].Value = logInfo.Checked.ToString();
                appSettings.Settings["LogErrors"].Value = logErrors.Checked.ToString();
                appSettings.Settings["CodeBaseUrl"].Value = CodeBaseValue.Text;
                appSettings.Settings["PSAddress"].Value = psAddressValue.Text;
			    appSettings.Settings["CTXXMLPort"].Value = ctxPortValue.Text;

                // The assignments above change only the in-memory configuration; if any key is
                // missing, the exception skips this save and nothing is written.
                webConfig.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ee)
            {
                MessageBox.Show("The configuration settings could not be updated.\n" + ee.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void ConfigurationForm_Load(object sender, EventArgs e)
        {

            try
            {
                //Open the Web.Config
                Configuration webConfig = WebConfigurationManager.OpenWebConfiguration(Path, ServiceInstaller.websites[siteIndex-1].Name);

                //Get its appSettings section
                AppSettingsSection appSettings = webConfig.GetSection("appSettings") as AppSettingsSection;

                // A key missing from appSettings makes its indexer return null and throws;
                // controls filled before that key keep the values read, later ones keep their
                // defaults.
                psAddressValue.Text = appSettings.Settings["PSAddress"].Value;
				ctxPortValue.Text = appSettings.Settings["CTXXMLPort"].Value;
                CodeBaseValue.Text = appSettings.Settings["CodeBaseUrl"].Value;
				logErrors.Checked = appSettings.Settings["LogErrors"].Value.Equals("true", StringComparison.InvariantCultureIgnoreCase);
                logInfo.Checked = appSettings.Settings["LogInfo"].Value.Equals("true", StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception ee)
            {
                MessageBox.Show("The configuration settings could not be read.\n" + ee.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
