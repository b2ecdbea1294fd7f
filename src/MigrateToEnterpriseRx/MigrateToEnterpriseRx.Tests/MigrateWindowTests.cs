[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MigrateToEnterpriseRx.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Xunit;

    // Each test lays out a PPART folder of its own, with the Updater stand-in and a Clearinghouse file, and runs in it,
    // as users run the program.
    public class MigrateWindowTests : IDisposable
    {
        private const string UPDATER = "PMSI.Installer.Updater.Manager.exe";
        private static readonly string[] BOXES = { "chkBackup", "chkRefills", "chkWeekend", "checkBoxPatch" };
        /// <summary>
        /// A fresh random folder under the temp path, one per test, since xUnit builds a new
        /// instance for each test.
        /// </summary>
        private readonly string sPPart = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Texts of every message box shown during Run, in the order they appeared, kept across
        /// several Run calls in one test.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public MigrateWindowTests()
        {
            // The Updater exe and its config are copied from the test output folder, so each test
            // starts from the config as built, with no AmazonBucket setting.
            Directory.CreateDirectory(Path.Combine(sPPart, "Updater"));
            foreach (string sFile in new[] { UPDATER, UPDATER + ".config" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFile), Path.Combine(sPPart, "Updater", sFile));
            // The Activation starts with UID 1042 and every flag false, so the window treats it as
            // an installation that has not been migrated.
            WriteClearinghouse("UID=\"1042\" Migrating=\"false\" MigrationComplete=\"false\" Disabled=\"false\"");
            Environment.SetEnvironmentVariable("PPART_PATH", sPPart);
            Environment.SetEnvironmentVariable("EPCS_CLEARINGHOUSE", Clearinghouse);
            // The program checks its working folder, and
            // StartedOutsideThePpartFolderWarnsAndCloses shows that any other folder gets a
            // warning.
            Directory.SetCurrentDirectory(sPPart);
        }

        public void Dispose()
        {
            // Leaves the folder before deleting it, so the current directory never names a deleted
            // folder.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(sPPart, true);
        }

        private string Clearinghouse { get { return Path.Combine(sPPart, "Clearinghouse.xml"); } }
        private string Rollback { get { return Path.Combine(sPPart, "MigrationRollback.txt"); } }
        private string Config { get { return Path.Combine(sPPart, "Updater", UPDATER + ".config"); } }

        private void WriteClearinghouse(string sActivation)
        {
            // sActivation is spliced in as raw attribute text, so a theory can change UID or
            // Disabled, or leave out the migration flags.
            File.WriteAllText(Clearinghouse, "<Clearinghouse><Organization IsOrganizationOwner=\"true\" ClinicOrgID=\"3f2504e0-4f89-11d3-9a0c-0305e82c3301\" DeactivationCode=\"D-7\" /><Activation " + sActivation + " /></Clearinghouse>");
        }

        private string Marks()
        {
            XElement oActivation = XDocument.Load(Clearinghouse).Root.Element("Activation");
            // Gives "Migrating MigrationComplete", for example "true true" once migration has
            // marked both; it throws if either attribute is missing.
            return oActivation.Attribute("Migrating").Value + " " + oActivation.Attribute("MigrationComplete").Value;
        }

        private string[] Buckets()
        {
            // Empty when the config has no AmazonBucket setting; more than one entry would mean
            // the setting was added twice.
            return XDocument.Load(Config).Descendants("setting").Where(s => s.Attribute("name").Value == "AmazonBucket").Select(s => s.Value).ToArray();
        }

        // The lines of Updater.log once the Updater stand-in has run iRuns times (or after 10 seconds).
        private string[] UpdaterLog(int iRuns)
        {
            string sLog = Path.Combine(sPPart, "Updater", "Updater.log");
            string[] lines = new string[0];
            // The Updater runs as its own process and finishes later, so this polls up to 100
            // times at 100 ms and returns whatever it has read, letting the assert show a
            // shortfall.
            for (int i = 0; i < 100 && lines.Length < iRuns; i++)
            {
                Thread.Sleep(100);
                // A missing log keeps the lines already read.
                lines = File.Exists(sLog) ? File.ReadAllLines(sLog) : lines;
            }
            return lines;
        }

        // Creates the window as Program does and hands it, once shown, to act. Each message box shown meanwhile is
        // noted and answered in turn from answers (OK once they run out). Returns when the window has closed, and
        // fails when it doesn't within 30 seconds.
        private void Run(Action<MigrateWindow> act, params DialogResult[] answers)
        {
            Queue<DialogResult> queue = new Queue<DialogResult>(answers);
            DateTime deadline = DateTime.Now.AddSeconds(30);
            MigrateWindow window = null;
            bool bTimedOut = false;
            // A Forms timer ticks on the UI thread, and modal boxes run their own message loop, so
            // ticks go on while a box is open. It is enabled before the window is built, so a box
            // the constructor shows is answered too.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true })
            {
                timer.Tick += (s, e) =>
                {
                    // Boxes are found by the form type name MessageBoxForm, and their text is read
                    // from its private msgbox_text field. ToList copies the list first because
                    // answering a box closes it.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Setting DialogResult on a modal form closes it with that result.
                        box.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                    }
                    // window stays null until the constructor returns, so the deadline cannot
                    // close a window that does not exist yet.
                    if (DateTime.Now > deadline && window != null)
                    {
                        bTimedOut = true;
                        window.Close();
                    }
                };
                window = new MigrateWindow();
                if (act != null)
                    window.Shown += (s, e) => window.BeginInvoke(act, window);
                Application.Run(window);
            }
            // A timeout fails the test only after the loop has ended, because Close makes
            // Application.Run return normally.
            Assert.False(bTimedOut, "the window did not close");
        }

        private static T Find<T>(Form window, string sName) where T : Control
        {
            // Searches nested controls too. An unknown name throws an index error.
            return (T)window.Controls.Find(sName, true)[0];
        }

        private static void TickAll(Form window)
        {
            // Migration needs all four of these boxes ticked before OK is enabled.
            foreach (string sBox in BOXES)
                Find<CheckBox>(window, sBox).Checked = true;
        }

        private void Migrate()
        {
            // No answers the first question, which asks whether this is a brand new installation,
            // so the window opens; later boxes get OK.
            Run(w =>
            {
                TickAll(w);
                Find<Button>(w, "btnOK").PerformClick();
            }, DialogResult.No);
        }

        private void RollBack()
        {
            Run(w =>
            {
                Find<RadioButton>(w, "rbUnmigrate").Checked = true;
                Find<Button>(w, "btnOK").PerformClick();
            }, DialogResult.No);
        }

        [Fact]
        public void StartAsksIfNewThenShowsMigrateChosenWithOkDisabled()
        {
            // The start values are the opposite of the expected ones, so the asserts fail if act
            // never ran.
            bool bOkEnabled = true, bMigrate = false;
            string sLabels = null;
            int iIconWidth = 0;
            Run(w =>
            {
                bOkEnabled = Find<Button>(w, "btnOK").Enabled;
                bMigrate = Find<RadioButton>(w, "rbMigrate").Checked;
                sLabels = Find<Label>(w, "label1").Text + "|" + Find<Label>(w, "label2").Text;
                iIconWidth = w.Icon.Width;
                w.Close();
            }, DialogResult.No);

            Assert.Equal(new[] { "Is this a brand new installation?" }, messages);
            Assert.False(bOkEnabled);
            Assert.True(bMigrate);
            Assert.Matches("draleRex Prescribing.*roll.*\\|.*four", sLabels);
            Assert.Equal(16, iIconWidth);
            Assert.False(File.Exists(Rollback));
        }

        [Fact]
        public void StartedOutsideThePpartFolderWarnsAndCloses()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            // Two boxes are expected: the first question, answered No, then the warning. With no
            // act, the window has to close by itself or Run times out.
            Run(null, DialogResult.No);

            Assert.Equal(2, messages.Count);
            Assert.StartsWith("You must run this utility in the PPART folder", messages[1]);
        }

        [Fact]
        public void OkNeedsAllFourBoxesToMigrateButNoneToRollBack()
        {
            List<bool> enabled = new List<bool>();
            Run(w =>
            {
                Button btnOK = Find<Button>(w, "btnOK");
                foreach (string sBox in BOXES)
                {
                    Find<CheckBox>(w, sBox).Checked = true;
                    enabled.Add(btnOK.Enabled);
                }
                Find<CheckBox>(w, "chkRefills").Checked = false;
                enabled.Add(btnOK.Enabled);
                Find<RadioButton>(w, "rbUnmigrate").Checked = true;
                enabled.Add(btnOK.Enabled);
                w.Close();
            }, DialogResult.No);

            // Trace: ticking the four boxes in turn gives false, false, false, true; unticking
            // chkRefills gives false; choosing rbUnmigrate gives true, since roll back ignores the
            // boxes.
            Assert.Equal(new[] { false, false, false, true, false, true }, enabled);
        }

        [Fact]
        public void BrandNewInstallationWritesPlaceholderStartsUpdaterAndExits()
        {
            // The real program runs as its own process in the PPART folder and inherits the
            // environment variables set in the constructor; its exit code is checked below.
            Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MigrateToEnterpriseRx.exe") + "\"") { UseShellExecute = false, WorkingDirectory = sPPart });
            try
            {
                PressEnterOn("Migration Setup"); // Yes is the default button
                PressEnterOn("Launch the Software Update");
                Assert.True(program.WaitForExit(30000));
            }
            finally
            {
                // Kills a hung program so it cannot hold the folder that Dispose deletes.
                if (!program.HasExited)
                    program.Kill();
            }

            Assert.Equal(1, program.ExitCode);
            string NL = Environment.NewLine;
            // The placeholder has the four rollback lines of a migration with only the second one
            // filled: blank UID, "False", then blank ClinicOrgID and DeactivationCode.
            Assert.Equal(NL + "False" + NL + NL + NL, File.ReadAllText(Rollback));
            Assert.Equal(new[] { "11.2" }, Buckets());
            Assert.Equal(new[] { "Updating from AmazonBucket 11.2" }, UpdaterLog(1));
        }

        // Presses Enter, as a user would, on the window with that title once it shows.
        private static void PressEnterOn(string sTitle)
        {
            // --sync waits until a visible window whose whole title matches (the name is anchored
            // with ^ and $) appears, then focuses it and sends Return. This needs an X display.
            Process xdotool = Process.Start(new ProcessStartInfo("xdotool", "search --sync --onlyvisible --name \"^" + sTitle + "$\" windowfocus --sync key Return") { UseShellExecute = false });
            // A hung search is killed so the test goes on, and the WaitForExit that follows then
            // fails.
            if (!xdotool.WaitForExit(30000))
                xdotool.Kill();
        }

        [Fact]
        public void MigratingMarksClearinghouseWritesRollbackDataAndStartsUpdaterOnce()
        {
            Migrate();

            Assert.StartsWith("You are now set up to download", messages.Last());
            Assert.Equal("true true", Marks());
            // The lines are the Activation UID, then the Organization's IsOrganizationOwner,
            // ClinicOrgID and DeactivationCode, all from the Clearinghouse the constructor wrote.
            Assert.Equal(new[] { "1042", "True", "3f2504e0-4f89-11d3-9a0c-0305e82c3301", "D-7" }, File.ReadAllLines(Rollback));
            Assert.Equal(new[] { "11.2" }, Buckets());
            Assert.Equal(new[] { "Updating from AmazonBucket 11.2" }, UpdaterLog(1));

            Migrate(); // the setting that is there already is not added twice
            Assert.Equal(new[] { "11.2" }, Buckets());
            // Each migration starts the Updater again, so its log grows to two lines.
            Assert.Equal(2, UpdaterLog(2).Length);
        }

        [Fact]
        public void RollingBackClearsClearinghouseMarksAndUpdaterSetting()
        {
            Migrate();
            UpdaterLog(1); // the Updater has run
            RollBack();

            Assert.StartsWith("Migration rollback is complete", messages.Last());
            Assert.Equal("false false", Marks());
            Assert.Empty(Buckets());
        }

        [Fact]
        public void CancelClosesAndChangesNothing()
        {
            // Exact text snapshots, so any rewrite of either file, even an unchanged one, fails
            // the test.
            string sClearinghouse = File.ReadAllText(Clearinghouse), sConfig = File.ReadAllText(Config);
            Run(w =>
            {
                TickAll(w);
                Find<Button>(w, "btnCancel").PerformClick();
            }, DialogResult.No);

            // The only box is the first question.
            Assert.Single(messages);
            Assert.Equal(sClearinghouse, File.ReadAllText(Clearinghouse));
            Assert.Equal(sConfig, File.ReadAllText(Config));
            Assert.False(File.Exists(Rollback));
        }

        [Theory]
        [InlineData("Missing.xml", "Disabled=\"false\"", "Failure trying to communicate with the PMSI Interoperability Service")]
        [InlineData("Clearinghouse.xml", "Disabled=\"true\"", "Your Clearinghouse activation has already been disabled")]
        [InlineData("Clearinghouse.xml", "Disabled=\"false\" UID=\"0\"", "The Clearinghouse update succeeded, but did not return any Activations rollback UID")]
        public void MigratingStopsWhenTheClearinghouseFails(string sFile, string sActivation, string sMessage)
        {
            WriteClearinghouse(sActivation);
            Environment.SetEnvironmentVariable("EPCS_CLEARINGHOUSE", Path.Combine(sPPart, sFile));
            Migrate();

            Assert.StartsWith(sMessage, messages.Last());
            Assert.False(File.Exists(Rollback));
            Assert.Empty(Buckets());
        }

        [Fact]
        public void MigratingWithoutUpdaterConfigUndoesClearinghouseMarksAndRollbackData()
        {
            // Without the config the Updater setting cannot be written, and migration must undo
            // the marks it had already set to true.
            File.Delete(Config);
            Migrate();

            Assert.StartsWith("Migration setup could not complete", messages.Last());
            Assert.Equal("false false", Marks());
            Assert.False(File.Exists(Rollback));
        }

        [Theory]
        [InlineData(null, "No MigrationRollback.txt file was found")]
        [InlineData("\nFalse\n\n\n", "Failure trying to find Activations UID")]
        public void RollingBackWithoutRollbackDataChangesNothing(string sRollback, string sMessage)
        {
            // With null no rollback file exists. The other case writes the same placeholder a
            // brand new installation leaves, which has no UID.
            if (sRollback != null)
                File.WriteAllText(Rollback, sRollback);
            // The Clearinghouse is marked as migrated, so the assert below catches any change that
            // roll back makes to it.
            WriteClearinghouse("UID=\"1042\" Migrating=\"true\" MigrationComplete=\"true\" Disabled=\"false\"");
            string sClearinghouse = File.ReadAllText(Clearinghouse);
            RollBack();

            Assert.StartsWith(sMessage, messages.Last());
            Assert.Equal(sClearinghouse, File.ReadAllText(Clearinghouse));
        }
    }
}
