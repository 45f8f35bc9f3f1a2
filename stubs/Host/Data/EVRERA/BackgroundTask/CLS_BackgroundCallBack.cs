// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.BackgroundTask.CLS_BackgroundCallBack, the later name of
// PROCNASA's callback: the same link between a long job and the host window that runs it.
namespace LORVAVEX.EVRERA.BackgroundTask
{
    public class CLS_BackgroundCallBack : LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack
    {
    }
}
