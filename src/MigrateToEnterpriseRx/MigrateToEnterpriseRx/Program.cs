/*
 * Starts the migration window on an STA thread with visual styles, turning any exception that
 * escapes it into a message about running from the server's ppart folder.
 */
namespace MigrateToEnterpriseRx
{
	using System;
	using System.Windows.Forms;

	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MigrateWindow());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please make sure you are running this application on the application server within the ppart folder." + 
                    "\nError: " + ex.Message);
            }
		}
	}
}
