/*
 * Runs a one-screen utility that either switches a site's updater over to the new prescribing
 * software or rolls that switch back. The constructor can bypass the form for a fresh install: it
 * writes a placeholder rollback file, edits the updater config and then exits the process.
 * Otherwise the OK handler takes one of two paths. Migrating marks the clinic as migrating through
 * the EPCS client, saves the returned values to MigrationRollback.txt and edits the config.
 * Rolling back reads that file's UID, reverses the Clearinghouse flags and restores the config.
 * Both paths take their folder from GetDataBasePath, which holds the rollback file and the Updater
 * subfolder.
 */
namespace MigrateToEnterpriseRx
{
    using PMSI.API.ExternalSystem.EPCSClient;
    using PMSI.CommonProcs;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.ComponentModel;

    public class MigrateWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Separator written after each value in MigrationRollback.txt; File.ReadAllLines splits on
        /// it when the rollback path reads the file back.
        /// </summary>
        public static string NEW_LINE = Environment.NewLine;

        /// <summary>
        /// Runs before the form is shown. Answering Yes does the fresh-install setup and then ends
        /// the process whatever the outcome, so the window never appears. Answering No leaves the
        /// form to be run normally.
        /// </summary>
        public MigrateWindow()
        {
            bool bOk = true;
            // The rollback file sits directly in the database folder, beside the Updater subfolder
            // that UpdateUpdaterConfig edits.
            string sMRPath = GetDataBasePath();
            string sFullPath = Path.Combine(sMRPath, "MigrationRollback.txt");
            InitializeComponent();
            PMSIStyleSingleton.Instance.SetFormStyle(this);
            if (DialogResult.Yes == MessageBox.Show("Is this a brand new installation?", "Migration Setup", MessageBoxButtons.YesNo))
            {
                try // write dummy rollback file
                {
                    // Placeholder in the four-line layout that the migrate path writes: an empty
                    // UID line, "False" for organization owner, then empty org ID and deactivation
                    // lines. The empty first line does not parse as Int32, so a rollback that
                    // reads this file stops at the UID check.
                    string sRollbackText = string.Format("{0}False{1}{2}{3}", NEW_LINE, NEW_LINE, NEW_LINE, NEW_LINE);
                    File.WriteAllText(sFullPath, sRollbackText);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Critical error writing rollback data! Migration can't proceed. Details of the error: {0}", ex.ToString()), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bOk = false;
                }
                // The rollback file is written first so that a config failure can be undone by
                // deleting it; UpdateUpdaterConfig with true also launches the updater when it
                // succeeds.
                if (bOk) // update config XML file
                {
                    bOk = UpdateUpdaterConfig(sMRPath, true);
                    if (!bOk)
                    {   // if we can't update the config file, the migration won't be seen by the updater -- and it won't work
                        try // delete fake rollback file
                        {
                            File.Delete(sFullPath);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Failure trying to delete MigrationRollback.txt. Details of the error: {0}", ex.ToString()), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        MessageBox.Show("Migration setup could not complete. Previous error messages should have given more detail. Please call Technical Support if you continue to have issues.", "Migration Setup Failure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // Exit code 1 is used on every path through this branch, success or failure, so
                // Application.Run never shows the form.
                Environment.Exit(1);
            }
        }

        private void MigrateWindow_Load(object sender, EventArgs e)
		{
            // OK starts disabled; checking rbMigrate fires rbMigrate_CheckedChanged, which keeps
            // OK disabled until all four acknowledgement boxes are ticked.
            btnOK.Enabled = false;
            rbMigrate.Checked = true;
        }

        /// <summary>
        /// Makes two folder strings comparable: Uri.LocalPath takes an absolute path, GetFullPath
        /// canonicalises it, trailing separators are dropped and case is folded. For example
        /// "c:\ppart\" and "C:\PPART" both become "C:\PPART". A relative string makes the Uri
        /// constructor throw UriFormatException.
        /// </summary>
        private static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath)
                       .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .ToUpperInvariant();
        }

        /// <summary>
        /// Runs once, after the form first appears. The check uses the process working directory
        /// rather than the executable's folder, so launching from another directory closes the form
        /// even if the exe sits in the database folder.
        /// </summary>
        private void MigrateWindow_Shown(object sender, EventArgs e)
        {
            // now we need to see if the folder this program is running out of matches the folder set up for this install
            string sPath = GetDataBasePath();
            string cwd = Directory.GetCurrentDirectory();
            bool match = NormalizePath(sPath) == NormalizePath(cwd);
            if (!match)
            {
                MessageBox.Show("You must run this utility in the PPART folder on your server machine. The current folder is not that folder. Please try again in the correct folder. The program will exit when you click OK.", "Start Migration to draleRex Prescribing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
            }
        }

        // need all so the user won't be able to click OK without having fulfilled the requirements
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Any one unchecked box disables OK again, including while the rollback option is
            // selected.
            if (chkBackup.Checked && chkRefills.Checked && chkWeekend.Checked && checkBoxPatch.Checked)
                btnOK.Enabled = true;
            else
                btnOK.Enabled = false;
        }

        /// <summary>
        /// Performs the chosen action and reports results only through message boxes; the form
        /// closes afterwards on every path, whether the action succeeded or not.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            EPCSClientComponent oEPCSClient = new EPCSClientComponent();
            string sMRPath = GetDataBasePath();
            string sFullPath = Path.Combine(sMRPath, "MigrationRollback.txt");
            bool bOk = true;
            if (this.rbMigrate.Checked) // migrating
            {
                // These are filled through ref parameters by the client calls and later written to
                // the rollback file; they keep these starting values if a call leaves them
                // unchanged.
                int iActivationsUID = 0;
                bool bIsOrganizationOwner = false;
                Guid gClinicOrgID = Guid.Empty;
                string sDeactivationCode = null;
                try
                {
                    // The clinic is marked only after the organization fields load; an exception
                    // from any client call in this block lands in the outer catch below.
                    if (oEPCSClient.GetOrganizationFields(ref bIsOrganizationOwner, ref gClinicOrgID, ref sDeactivationCode))
                    {
                        // mark clinic as migrating
                        bOk = oEPCSClient.MarkClinicAsMigrating(ref iActivationsUID, true);
                        if (bOk)
                        {
                            if (iActivationsUID != 0) // This value is passed back from the function, so it will only have data if the previous step was a success.
                            {
                                try // write rollback file
                                {
                                    // Writes four lines, each followed by NEW_LINE: UID, owner
                                    // flag, org ID, then the deactivation code or an empty string.
                                    // For example UID 42, owner true and a null code give "42",
                                    // "True", the Guid text, then an empty line. Rollback reads
                                    // back only the first line.
                                    String sRollbackText = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", iActivationsUID, NEW_LINE, bIsOrganizationOwner, NEW_LINE, gClinicOrgID, NEW_LINE, sDeactivationCode != null ? sDeactivationCode : "", NEW_LINE);
                                    File.WriteAllText(sFullPath, sRollbackText);
                                }
                                catch (Exception ex)
                                {
                                    // If the rollback data can't be saved, the migrating flag set
                                    // above is cleared again, so the Clearinghouse isn't left
                                    // marked with no file to undo it from.
                                    oEPCSClient.MarkClinicAsMigrating(ref iActivationsUID, false);
                                    MessageBox.Show(string.Format("Critical error writing rollback data! Migration can't proceed. Details of the error: {0}", ex.ToString()), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    bOk = false;
                                }
                                if (bOk) // once we have the rollback data, update the config XML file's AmazonBucket setting
                                {
                                    // On success this also starts the updater, which happens
                                    // before the Clearinghouse receives the completion flag.
                                    bOk = UpdateUpdaterConfig(sMRPath, true);
                                    if (bOk)
                                    {
                                        // Migration complete is sent only after the config change
                                        // has been saved.
                                        oEPCSClient.MarkClinicMigrationComplete(iActivationsUID, true);
                                    }
                                    else
                                    {    // if we couldn't update the config file, the migration won't be seen by the updater -- and it won't work
                                        // Undoes the steps in reverse: clear migrating, force the
                                        // complete flag false, then remove the rollback file so a
                                        // later rollback finds nothing to act on.
                                        oEPCSClient.MarkClinicAsMigrating(ref iActivationsUID, false);
                                        oEPCSClient.MarkClinicMigrationComplete(iActivationsUID, false);
                                        try // delete rollback file
                                        {
                                            File.Delete(sFullPath);
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(string.Format("Failure trying to delete MigrationRollback.txt. Details of the error: {0}", ex.ToString()), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        MessageBox.Show("Migration setup could not complete. Previous error messages should have given more detail. Please call Technical Support if you continue to have issues.", "Migration Setup Failure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                            }
                            else
                                MessageBox.Show("The Clearinghouse update succeeded, but did not return any Activations rollback UID. You will be unable to roll back your migration if future steps fail. Please call Support before you continue.", "Migration Setup Failure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                            MessageBox.Show("Failure trying to update the Clearinghouse status to enable migration. Migration cannot continue.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                        MessageBox.Show("Failure trying to get Organization data from the Clearinghouse to enable migration. Migration cannot continue.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Empty;
                    // The failure is classified only by substrings of the exception message; any
                    // other text falls through to the generic communication message.
                    if (ex.Message.Contains("Your activation has been disabled"))
                        errMsg = "Your Clearinghouse activation has already been disabled. If you did not disable it please contact Technical Support.";
                    else if (ex.Message.Contains("Faulted state"))
                        errMsg = "Failure trying to communicate with the PMSI Interoperability Service. Please make sure the service is running and if the service is running please contact Technical Support.\nError: " + ex.Message;
                    else
                        errMsg = "Failure trying to communicate with the Clearinghouse to enable migration. Migration cannot continue.\nError: " + ex.Message;

                    MessageBox.Show(errMsg);
                }
            }
            else // trying to roll back
            {
                try
                {
                    // Without the file there is no UID to send, so nothing is changed.
                    if (File.Exists(sFullPath))
                    {
                        // Watch out because an unparsed file could make it past all this stuff, and then the config file restoration part would go wrong.
                        // So we'll zero things out, having two places where things go false.
                        int iActivationsUID = 0;
                        try
                        {
                            string[] darrLines = File.ReadAllLines(sFullPath);
                            // Only the first line, the activations UID, is read. An empty file
                            // makes darrLines[0] throw IndexOutOfRangeException, which the catch
                            // below handles like a read failure.
                            if (!Int32.TryParse(darrLines[0], out iActivationsUID))
                            {
                                MessageBox.Show("Failure trying to find Activations UID in MigrationRollback.txt. Unable to roll back Clearinghouse migration settings. Your original ePrescribing will not work. Please call Support.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                bOk = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            string sErrTxt = string.Format("Failure reading file: {0}.\nError: {1}", sFullPath, ex.Message);
                            MessageBox.Show(sErrTxt);
                            bOk = false;
                        }
                        if (bOk) // mark Activation as not migrating in the Clearinghouse database
                        {
                            // Each step runs only if the previous one returned true: clear
                            // migrating, clear complete, then remove the setting from the config.
                            bOk = oEPCSClient.MarkClinicAsMigrating(ref iActivationsUID, false);
                            if (bOk)
                            {
                                bOk = oEPCSClient.MarkClinicMigrationComplete(iActivationsUID, false); // might not have been sent yet, but we want the final status to be false.
                                if (bOk)
                                {
                                    // Passing false removes the bucket setting and does not launch
                                    // the updater.
                                    bOk = UpdateUpdaterConfig(sMRPath, false);
                                    if (bOk)
                                        MessageBox.Show("Migration rollback is complete. As long as the new draleRex Prescribing software installation was never finished, your system should work as it did before you started migration.", "Migration Rollback Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    else
                                        MessageBox.Show("Failure trying remove migration settings from PMSI.Installer.Updater.Manager.exe.config. Your patch Updater still points to draleRex Prescribing downloads. Please call Support.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                    MessageBox.Show("Failure trying remove MigrationComplete status from the Clearinghouse Org table. Please call Support.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                                MessageBox.Show("Failure trying to update the Clearinghouse status to roll back migration. Please call Support.", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No MigrationRollback.txt file was found in your PPART folder (maybe you haven't yet tried to migrate?). Unable to roll back your migration settings at this time. Please call Support.", "Migration Rollback Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    string errMsg = string.Empty;
                    // Same message-text classification as the migrate path, minus the
                    // disabled-activation case.
                    if (ex.Message.Contains("Faulted state"))
                        errMsg = "Failure trying to communicate with the PMSI Interoperability Service. Please make sure the service is running and if the service is running please contact Technical Support.\nError: " + ex.Message;
                    else
                        errMsg = "Failure trying to communicate with the Clearinghouse to enable migration. Migration cannot be rolled back.\nError: " + ex.Message;

                    MessageBox.Show(errMsg);
                }
            }
            // Reached after every migrate or rollback outcome, including caught errors.
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MigrateWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Adds (bMigrate true) or removes (false) the bucket setting element in the updater
        /// manager's .exe.config under the Updater folder, then saves the file. Returns true only
        /// when the settings section was found and the save ran. Each failure shows its own
        /// message, except an empty sMRPath, which returns false silently. With bMigrate true and
        /// success it also starts the updater executable.
        /// </summary>
        private bool UpdateUpdaterConfig(string sMRPath, bool bMigrate)
        {
            bool bOK = false;
            string fullPath = Path.Combine(sMRPath, "Updater", "PMSI.Installer.Updater.Manager.exe.config");
            try
            {
                if (!string.IsNullOrEmpty(sMRPath))
                {
                    // A missing file or malformed XML throws here and is reported by the outer
                    // catch as a broken config.
                    XDocument oXDoc = XDocument.Parse(File.ReadAllText(fullPath));
                    bOK = true;
                    if (oXDoc == null)
                    {
                        MessageBox.Show(string.Format("Unable to parse config file '{0}'. Please call Support.", fullPath), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bOK = false;
                    }
                    if (bOK)
                    {
                        // Element returns null for an absent child. A missing configuration or
                        // applicationSettings element therefore makes the next call throw
                        // NullReferenceException, which ends in the outer catch. Only a missing
                        // innermost section reaches the else branch below.
                        XElement oTopSetting = oXDoc.Element("configuration").Element("applicationSettings").Element("PMSI.Installer.Updater.Manager.Properties.Settings");
                        if (oTopSetting != null)
                        {
                            if (bMigrate)
                            {
                                // get all the setting elements of the top Setting element
                                XElement[] aSettings = oTopSetting.Elements().ToArray();
                                // A setting counts as present when the text of its first
                                // attribute, rendered as name="...", contains the setting name as
                                // a substring, so an existing entry is not added twice; a new
                                // element stores a fixed value.
                                if (aSettings != null)
                                {
                                    // if AmazonBucket setting is not currently in there, add it
                                    if (!aSettings.Any(e => e.FirstAttribute.ToString().Contains("AmazonBucket")))
                                        oTopSetting.Add(new XElement("setting",
                                                                     new XAttribute("name", "AmazonBucket"),
                                                                     new XAttribute("serializeAs", "String"),
                                                                     new XElement("value", 11.2)));
                                }
                                else
                                {
                                    MessageBox.Show(string.Format("Unable to find the children of the applicationSettings section of config file '{0}'. Please call Support.", fullPath), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    bOK = false;
                                }
                            }
                            else
                            {
                                // get all the setting elements of the top Setting element
                                IEnumerable<XElement> children = oTopSetting.Elements();
                                // Removal matches the name attribute exactly and removes only the
                                // first match; with no match the document is unchanged but is
                                // still saved.
                                XElement element = children.FirstOrDefault(el => el.Attribute("name") != null && el.Attribute("name").Value == "AmazonBucket");
                                if (element != null)
                                    element.Remove();
                            }
                            if (bOK)
                                oXDoc.Save(fullPath);
                        }
                        else
                        {
                            MessageBox.Show(string.Format("Unable to find the applicationSettings section of config file '{0}'. Please call Technical Support.", fullPath), "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bOK = false;
                        }
                        // The updater runs with its own folder as working directory; Process.Start
                        // returns without waiting, so callers continue while it runs.
                        if (bOK && bMigrate) // launch the patch Updater
                        {
                            MessageBox.Show("You are now set up to download the new draleRex Prescribing software and install it. The Updater will start when you click OK on this dialog.", "Launch the Software Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            string sUpdaterFolder = Path.Combine(sMRPath, "Updater");
                            string sExePath = Path.Combine(sUpdaterFolder, "PMSI.Installer.Updater.Manager.exe");
                            Process.Start(new ProcessStartInfo(sExePath) { WorkingDirectory = sUpdaterFolder });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("There is something wrong with your updater config file '{0}'. Please call Technical Support.\nError: {1}", fullPath, ex.ToString()));
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// Asks the unmanaged utility for the database folder, writing into a buffer with 256
        /// characters of initial capacity, and returns whatever text the call left there.
        /// </summary>
        private static string GetDataBasePath()
        {
            StringBuilder sbPath = new StringBuilder(256);
            PMSI.Unmanaged.Structures.tvbPerror tvbPerror = new PMSI.Unmanaged.Structures.tvbPerror();
            PMSI.Unmanaged.Prototypes.PPUtilities.Get_Database_Path(sbPath, ref tvbPerror);

            return sbPath.ToString();
        }

        private void rbUnmigrate_CheckedChanged(object sender, EventArgs e)
        {
            // Rollback needs none of the acknowledgements, so selecting it enables OK straight
            // away.
            if (rbUnmigrate.Checked)
                btnOK.Enabled = true;
        }

        private void rbMigrate_CheckedChanged(object sender, EventArgs e)
        {
            // Switching back to migrate re-applies the four-box rule that CheckBox_CheckedChanged
            // enforces.
            if (rbMigrate.Checked)
            {
                if (chkBackup.Checked && chkRefills.Checked && chkWeekend.Checked && checkBoxPatch.Checked)
                    btnOK.Enabled = true;
                else
                    btnOK.Enabled = false;
            }
        }


        /// <summary>
        /// components is never assigned in InitializeComponent, so the null check skips it and only
        /// the base form disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls, lays them out inside panel1 and groupBox1 and wires every event
        /// handler. The four acknowledgement boxes share CheckBox_CheckedChanged, and both labels'
        /// text and the icon come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MigrateWindow));
			this.rbMigrate = new System.Windows.Forms.RadioButton();
			this.rbUnmigrate = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.chkBackup = new System.Windows.Forms.CheckBox();
			this.chkRefills = new System.Windows.Forms.CheckBox();
			this.chkWeekend = new System.Windows.Forms.CheckBox();
			this.checkBoxPatch = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rbMigrate
			// 
			this.rbMigrate.AutoSize = true;
			this.rbMigrate.Location = new System.Drawing.Point(10, 20);
			this.rbMigrate.Name = "rbMigrate";
			this.rbMigrate.Size = new System.Drawing.Size(183, 17);
			this.rbMigrate.TabIndex = 0;
			this.rbMigrate.TabStop = true;
			this.rbMigrate.Text = "Migrate to draleRex Prescribing";
			this.rbMigrate.UseVisualStyleBackColor = true;
			this.rbMigrate.CheckedChanged += new System.EventHandler(this.rbMigrate_CheckedChanged);
			// 
			// rbUnmigrate
			// 
			this.rbUnmigrate.AutoSize = true;
			this.rbUnmigrate.Location = new System.Drawing.Point(10, 43);
			this.rbUnmigrate.Name = "rbUnmigrate";
			this.rbUnmigrate.Size = new System.Drawing.Size(355, 17);
			this.rbUnmigrate.TabIndex = 1;
			this.rbUnmigrate.TabStop = true;
			this.rbUnmigrate.Text = "Roll back a failed migration (will not be available if migration succeeds)";
			this.rbUnmigrate.UseVisualStyleBackColor = true;
			this.rbUnmigrate.CheckedChanged += new System.EventHandler(this.rbUnmigrate_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(571, 37);
			this.label1.TabIndex = 2;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(11, 122);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(568, 51);
			this.label2.TabIndex = 3;
			this.label2.Text = resources.GetString("label2.Text");
			// 
			// chkBackup
			// 
			this.chkBackup.AutoSize = true;
			this.chkBackup.Location = new System.Drawing.Point(11, 189);
			this.chkBackup.Name = "chkBackup";
			this.chkBackup.Size = new System.Drawing.Size(308, 17);
			this.chkBackup.TabIndex = 4;
			this.chkBackup.Text = "I have backed up my Partner data base and PPART  folder.";
			this.chkBackup.UseVisualStyleBackColor = true;
			this.chkBackup.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// chkRefills
			// 
			this.chkRefills.AutoSize = true;
			this.chkRefills.Location = new System.Drawing.Point(11, 213);
			this.chkRefills.Name = "chkRefills";
			this.chkRefills.Size = new System.Drawing.Size(234, 17);
			this.chkRefills.TabIndex = 5;
			this.chkRefills.Text = "I have processed all pending Refill requests.";
			this.chkRefills.UseVisualStyleBackColor = true;
			this.chkRefills.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// chkWeekend
			// 
			this.chkWeekend.Location = new System.Drawing.Point(11, 228);
			this.chkWeekend.Name = "chkWeekend";
			this.chkWeekend.Size = new System.Drawing.Size(568, 37);
			this.chkWeekend.TabIndex = 6;
			this.chkWeekend.Text = "I am running this process on a weekend, since data base conversion could take 2 d" +
    "ays, or even longer. This caution may not apply to smaller sites.";
			this.chkWeekend.UseVisualStyleBackColor = true;
			this.chkWeekend.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkBoxPatch);
			this.panel1.Controls.Add(this.chkWeekend);
			this.panel1.Controls.Add(this.chkRefills);
			this.panel1.Controls.Add(this.chkBackup);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Location = new System.Drawing.Point(10, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(588, 293);
			this.panel1.TabIndex = 7;
			// 
			// checkBoxPatch
			// 
			this.checkBoxPatch.AutoSize = true;
			this.checkBoxPatch.Location = new System.Drawing.Point(11, 262);
			this.checkBoxPatch.Name = "checkBoxPatch";
			this.checkBoxPatch.Size = new System.Drawing.Size(196, 17);
			this.checkBoxPatch.TabIndex = 7;
			this.checkBoxPatch.Text = "I am up to date on my patches.";
			this.checkBoxPatch.UseVisualStyleBackColor = true;
			this.checkBoxPatch.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbUnmigrate);
			this.groupBox1.Controls.Add(this.rbMigrate);
			this.groupBox1.Location = new System.Drawing.Point(8, 46);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(465, 69);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose an Action";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(13, 311);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(118, 311);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// MigrateWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(607, 355);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MigrateWindow";
			this.ShowIcon = true;
			this.Text = "Migrate To draleRex Prescribing";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MigrateWindow_FormClosing);
			this.Load += new System.EventHandler(this.MigrateWindow_Load);
			this.Shown += new System.EventHandler(this.MigrateWindow_Shown);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

        }

        private System.Windows.Forms.RadioButton rbMigrate;
        private System.Windows.Forms.RadioButton rbUnmigrate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkBackup;
        private System.Windows.Forms.CheckBox chkRefills;
        private System.Windows.Forms.CheckBox chkWeekend;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxPatch;
        private System.ComponentModel.IContainer components = null;
    }
}
