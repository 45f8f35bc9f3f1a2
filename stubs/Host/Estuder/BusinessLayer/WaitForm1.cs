// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.WaitForm1, the host's
// wait form: only its type is handed to SplashScreenManager.ShowForm, which shows nothing here.
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class WaitForm1 : Form
    {
    }
}
