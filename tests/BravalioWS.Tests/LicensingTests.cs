/*
 * Tests the snap-in's registration and licensing on the fresh machine that Machine builds:
 * installutil records the snap-in for the console and removes it again, the trial dialog shows
 * only on the first load, and the license dialogs refuse empty or invalid keys. Dialogs answers
 * each form by its type and records every message box as "caption: text" in Messages, which the
 * tests then compare.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvoTro;
using Microsoft.ManagementConsole;
using Xunit;

namespace BravalioWS.Tests
{
    public class LicensingTests : Machine
    {
        /// <summary>
        /// The caption of most licensing message boxes, followed by the ": " that Dialogs puts
        /// between a caption and its text.
        /// </summary>
        const string Caption = "Bravalio Web Services 2.0 - Application Edition: ";

        /// <summary>
        /// LLGetMachineId fills the id through its ref argument; the tests compare it with what the
        /// license forms display.
        /// </summary>
        static string MachineId()
        {
            string id = "";
            CLLib.LLGetMachineId(ref id);
            return id;
        }

        [Fact]
        public void InstallUtilRecordsTheSnapInAndTheConsoleLoadsIt()
        {
            // The assembly where it was built (xunit runs a shadow copy); installutil reads an argument
            // that starts with '/' as an option, so the path is relative.
            string assembly = new System.Uri(typeof(BravalioWSSnapIn).Assembly.CodeBase).LocalPath;
            Assert.Equal(0, InstallUtil(assembly, ""));

            SnapIn[] snapIns = null;
            // Loading constructs the snap-in, which on this fresh machine opens the trial dialog;
            // without this answer Dialogs would find none for that form and fail the test.
            Answer(delegate { snapIns = ConsoleWindow.LoadSnapIns(); }, new Dialogs().On<TrialLicense>(ChooseTrial));
            Assert.IsType<BravalioWSSnapIn>(Assert.Single(snapIns));

            // The trailing space keeps "/u" apart from the file name, which InstallUtil appends
            // directly.
            Assert.Equal(0, InstallUtil(assembly, "/u "));
            // OpenSubKey gives null only when neither this key nor any key under it is left.
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\MMC\SnapIns\FX:{1341DAD9-DBB6-40ac-9DB4-3C1EBD21F948}"));
            Assert.Empty(ConsoleWindow.LoadSnapIns());
        }

        static int InstallUtil(string assembly, string options)
        {
            // installutil gets only the file name, so it starts in the assembly's folder;
            // WaitForExit makes ExitCode readable.
            Process installUtil = Process.Start(new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe " + options + Path.GetFileName(assembly))
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(assembly)
            });
            installUtil.WaitForExit();
            return installUtil.ExitCode;
        }

        [Fact]
        public void FirstLoadShowsTheTrialOnceThenTheExpiredMessageAndAnUnlicensedNode()
        {
            BravalioWSSnapIn snapIn = LoadSnapIn();
            // The second load must not show the trial again: TrialShown counts every call of
            // ChooseTrial.
            LoadSnapIn();

            Assert.Equal(1, TrialShown);
            // Distinct lets the expired message come from one load or from both; it must be the
            // only message.
            Assert.Equal(new[] { Caption + "Licensing period has expired: please visit www.bravalio.com to buy Bravalio Web Services 2.0 - Application Edition" }, Messages.Distinct());
            Assert.Equal(11, snapIn.SmallImages.Count);
            using (ConsoleWindow window = Show(snapIn))
            {
                Assert.Equal("Application Edition", Tree(window).Nodes[0].Text);
                Select(window, "Application Edition\\Web Services");
                Assert.Equal(new[] { "&Add License", "Refresh" }, Actions(window));
            }
        }

        [Fact]
        public void TrialLicenseNeedsAnOptionAndRefusesMissingOrInvalidKeysAndClosesForTheTrial()
        {
            DialogResult result = DialogResult.None;
            Answer(delegate { result = new TrialLicense().ShowDialog(); }, new Dialogs().On<TrialLicense>(delegate(TrialLicense f)
            {
                Assert.Equal("Machine ID: " + MachineId(), Find<Label>(f, "machineID").Text);
                RadioButton trial = Find<RadioButton>(f, "trial"), validKey = Find<RadioButton>(f, "validKey");
                Button activate = Find<Button>(f, "ActivateBtn");
                trial.Checked = validKey.Checked = false;
                Assert.False(activate.Enabled);
                validKey.Checked = true;
                Assert.True(activate.Enabled && Find<TextBox>(f, "keyValue").Enabled);
                // With no key typed, this click gives "There is no license key provided" under a
                // caption without "2.0", so Caption is not used for it.
                activate.PerformClick();
                Find<TextBox>(f, "keyValue").Text = "KEY-1234";
                activate.PerformClick();
                Assert.True(f.Visible);
                trial.Checked = true;
                // Choosing the trial closes the dialog with OK, which ShowDialog returns into
                // result.
                activate.PerformClick();
            }));

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "Bravalio Web Services - Application Edition: There is no license key provided", Caption + "Invalid license key" }, Messages);
        }

        [Fact]
        public void AddLicenseShowsTheMachineIdAndRefusesAKey()
        {
            DialogResult result = DialogResult.None;
            using (ConsoleWindow window = Show(LoadSnapIn()))
            {
                Select(window, "Application Edition\\Web Services");
                // Drops the messages from loading the snap-in, so only the refusal of the key is
                // compared.
                Messages.Clear();
                Answer(delegate { Act(window, "&Add License"); }, new Dialogs().On<LicenseForm>(delegate(LicenseForm f)
                {
                    Assert.Equal(MachineId(), Find<TextBox>(f, "txtMachineID").Text);
                    TextBox key = Find<TextBox>(f, "txtLicense");
                    // A key of spaces alone keeps Apply disabled.
                    key.Text = "   ";
                    Assert.False(Find<Button>(f, "btnApply").Enabled);
                    key.Text = "KEY-1234";
                    Find<Button>(f, "btnApply").PerformClick();
                    result = f.DialogResult;
                }));
            }

            Assert.Equal(DialogResult.Cancel, result);
            // This box has an empty caption, so the recorded text starts with ": ".
            Assert.Equal(new[] { ": Incorrect License !\nYou Should Get a New License" }, Messages);
        }
    }
}
