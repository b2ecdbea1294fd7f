// Stand-in for PMSI's patch Updater (PMSI.Installer.Updater.Manager.exe): it downloads nothing; it reads its own
// AmazonBucket setting and appends a line saying what it found to Updater.log in its folder.
namespace PMSI.Installer.Updater.Manager
{
    using System;
    using System.Configuration;
    using System.IO;

    static class Program
    {
        static void Main()
        {
            ClientSettingsSection oSettings = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/PMSI.Installer.Updater.Manager.Properties.Settings");
            SettingElement oBucket = oSettings.Settings.Get("AmazonBucket");
            string sLine = oBucket != null ? "Updating from AmazonBucket " + oBucket.Value.ValueXml.InnerText : "No AmazonBucket setting";
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.log"), sLine + Environment.NewLine);
        }
    }
}
