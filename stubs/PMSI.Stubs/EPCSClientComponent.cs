// Stand-in for PMSI's EPCS client (PMSI.API.ExternalSystem.EPCSClient), the client of the PMSI Interoperability Service
// and the Clearinghouse behind it. This clinic's Clearinghouse rows, an Organization and an Activation, are kept in the
// XML file named by the environment variable EPCS_CLEARINGHOUSE, read and written on every call.
namespace PMSI.API.ExternalSystem.EPCSClient
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class EPCSClientComponent
    {
        public bool GetOrganizationFields(ref bool bIsOrganizationOwner, ref Guid gClinicOrgID, ref string sDeactivationCode)
        {
            XElement oOrganization = Load().Root.Element("Organization");
            if (oOrganization == null)
                return false;
            bIsOrganizationOwner = (bool)oOrganization.Attribute("IsOrganizationOwner");
            gClinicOrgID = (Guid)oOrganization.Attribute("ClinicOrgID");
            sDeactivationCode = (string)oOrganization.Attribute("DeactivationCode");
            return true;
        }

        public bool MarkClinicAsMigrating(ref int iActivationsUID, bool bMigrating)
        {
            XDocument oXDoc = Load();
            XElement oActivation = oXDoc.Root.Element("Activation");
            if (bMigrating && oActivation != null)
                iActivationsUID = (int)oActivation.Attribute("UID");
            return Mark(oXDoc, iActivationsUID, "Migrating", bMigrating);
        }

        public bool MarkClinicMigrationComplete(int iActivationsUID, bool bComplete)
        {
            return Mark(Load(), iActivationsUID, "MigrationComplete", bComplete);
        }

        private static bool Mark(XDocument oXDoc, int iActivationsUID, string sField, bool bValue)
        {
            XElement oActivation = oXDoc.Root.Elements("Activation").FirstOrDefault(a => (int)a.Attribute("UID") == iActivationsUID);
            if (oActivation == null)
                return false;
            oActivation.SetAttributeValue(sField, bValue);
            oXDoc.Save(Environment.GetEnvironmentVariable("EPCS_CLEARINGHOUSE"));
            return true;
        }

        private static XDocument Load()
        {
            string sPath = Environment.GetEnvironmentVariable("EPCS_CLEARINGHOUSE");
            if (!File.Exists(sPath))
                throw new Exception("The channel to the PMSI Interoperability Service cannot be used for communication because it is in the Faulted state.");
            XDocument oXDoc = XDocument.Load(sPath);
            if (oXDoc.Root.Elements("Activation").Any(a => (bool?)a.Attribute("Disabled") == true))
                throw new Exception("Your activation has been disabled. Please contact Technical Support.");
            return oXDoc;
        }
    }
}
