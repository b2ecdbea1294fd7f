[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MigrateToEnterpriseRx.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    // Each test lays out a PPART folder of its own and runs in it, as users run the program.
    public class MigrateWindowTests : IDisposable
    {
        private readonly string sPPart = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> messages = new List<string>();

        public MigrateWindowTests()
        {
            Directory.CreateDirectory(Path.Combine(sPPart, "Updater"));
            Environment.SetEnvironmentVariable("PPART_PATH", sPPart);
            Directory.SetCurrentDirectory(sPPart);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(sPPart, true);
        }

        // Creates the window as Program does and hands it, once shown, to act. Each message box shown meanwhile is
        // noted and answered in turn from answers (OK once they run out). Returns when the window has closed.
        private void Run(Action<MigrateWindow> act, params DialogResult[] answers)
        {
            Queue<DialogResult> queue = new Queue<DialogResult>(answers);
            DateTime deadline = DateTime.Now.AddSeconds(30);
            MigrateWindow window = null;
            bool bTimedOut = false;
            using (Timer timer = new Timer { Interval = 50, Enabled = true })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                    }
                    if (DateTime.Now > deadline && window != null)
                    {
                        bTimedOut = true;
                        window.Close();
                    }
                };
                window = new MigrateWindow();
                window.Shown += (s, e) => window.BeginInvoke(act, window);
                Application.Run(window);
            }
            Assert.False(bTimedOut, "the window did not close");
        }

        private static T Find<T>(Form window, string sName) where T : Control
        {
            return (T)window.Controls.Find(sName, true)[0];
        }

        [Fact]
        public void StartAsksIfNewThenShowsMigrateChosenWithOkDisabled()
        {
            bool bOkEnabled = true, bMigrate = false;
            string sLabels = null;
            int iIconWidth = 0;
            Run(w =>
            {
                bOkEnabled = Find<Button>(w, "btnOK").Enabled;
                bMigrate = Find<RadioButton>(w, "rbMigrate").Checked;
                sLabels = Find<Label>(w, "label1").Text + "|" + Find<Label>(w, "label2").Text;
                iIconWidth = w.Icon.Width;
                Find<Button>(w, "btnCancel").PerformClick();
            }, DialogResult.No);

            Assert.Equal(new[] { "Is this a brand new installation?" }, messages);
            Assert.False(bOkEnabled);
            Assert.True(bMigrate);
            Assert.Matches("draleRex Prescribing.*roll.*\\|.*four", sLabels);
            Assert.Equal(16, iIconWidth);
            Assert.False(File.Exists(Path.Combine(sPPart, "MigrationRollback.txt")));
        }
    }
}
