// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack: the link between a
// long job and the host window that runs it in the background. The job reports each step with FireEvent (kept in
// Responses and written to Trace) and stops when CancellationPending is set.
using System.Collections.Generic;
using System.Diagnostics;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    public class CLS_BackgroundCallBack
    {
        private readonly List<CLS_BackgroundResponseInfo> responses = new List<CLS_BackgroundResponseInfo>();

        /// <summary>Set by the host (or a test) to ask the job to stop.</summary>
        public bool CancellationPending { get; set; }

        /// <summary>A copy of the steps reported so far, oldest first.</summary>
        public List<CLS_BackgroundResponseInfo> Responses
        {
            get { lock (responses) { return new List<CLS_BackgroundResponseInfo>(responses); } }
        }

        /// <summary>Reports one step of the job to the host.</summary>
        public void FireEvent(CLS_BackgroundResponseInfo Response)
        {
            if (Response == null) return;
            lock (responses) { responses.Add(Response); }
            Trace.WriteLine(string.Format("{0}: {1} {2} {3}", Response.StepCustom, Response.MssgGral, Response.MssgDet, Response.MssgError).TrimEnd(), "BackgroundTask");
        }
    }
}
