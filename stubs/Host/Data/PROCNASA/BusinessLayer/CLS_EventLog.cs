// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BusinessLayer.CLS_EventLog: writes each line to Trace.
using System;
using System.Diagnostics;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_EventLog
    {
        public static void AppendToLogFile(string Message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, Message);
            Trace.WriteLine(line, "CLS_EventLog");
        }
    }
}
