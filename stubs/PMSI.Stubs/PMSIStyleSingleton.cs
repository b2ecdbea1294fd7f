// Stand-in for PMSI's common procs (PMSI.CommonProcs): SetFormStyle gives a form one plain house look.
namespace PMSI.CommonProcs
{
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class PMSIStyleSingleton
    {
        public static readonly PMSIStyleSingleton Instance = new PMSIStyleSingleton();

        public void SetFormStyle(Form form)
        {
            form.BackColor = Color.AliceBlue;
        }
    }
}
