// Stand-in for PMSI's unmanaged utilities (PMSI.Unmanaged): Get_Database_Path gives this installation's PPART folder,
// taken from the environment variable PPART_PATH.
namespace PMSI.Unmanaged.Structures
{
    public struct tvbPerror
    {
    }
}

namespace PMSI.Unmanaged.Prototypes
{
    using PMSI.Unmanaged.Structures;
    using System;
    using System.Text;

    public static class PPUtilities
    {
        public static void Get_Database_Path(StringBuilder sbPath, ref tvbPerror tvbPerror)
        {
            sbPath.Append(Environment.GetEnvironmentVariable("PPART_PATH"));
        }
    }
}
