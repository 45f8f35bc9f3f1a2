// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BusinessLayer.CLS_EventLog: keeps each line in memory
// (Entries, for tests and the host example) and writes it to Trace.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_EventLog
    {
        private static readonly List<string> entries = new List<string>();

        /// <summary>A copy of the lines appended so far, oldest first.</summary>
        public static List<string> Entries
        {
            get { lock (entries) { return new List<string>(entries); } }
        }

        public static void AppendToLogFile(string Message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, Message);
            lock (entries) { entries.Add(line); }
            Trace.WriteLine(line, "CLS_EventLog");
        }
    }
}
