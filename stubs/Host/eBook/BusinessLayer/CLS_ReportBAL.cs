// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL: keeps
// reports in CLS_HostRegistry under their Name, and their questions under "<report name>/<FilterName>".
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_ReportBAL
    {
        /// <summary>The report of this name, or null when there is none.</summary>
        public CLS_ReportInfo GetReport(string ReportName)
        {
            return CLS_eBookStore.Get<CLS_ReportInfo>(ReportName);
        }

        /// <summary>
        /// Keeps the report (fresh Id when new, the kept Id otherwise; the host runs it under its own name, which
        /// becomes its StoredProcedure) and its questions; answers the report's Id.
        /// </summary>
        public int Save(CLS_ReportInfo Report, List<CLS_ReportQuestionInfo> Questions)
        {
            if (Report == null)
                return 0;
            Report.StoredProcedure = Report.Name;
            int id = CLS_eBookStore.Save(Report.Name, Report, r => r.Id, (r, v) => r.Id = v);
            if (Questions != null)
                foreach (CLS_ReportQuestionInfo question in Questions)
                {
                    question.ReportId = id;
                    CLS_eBookStore.Keep(Report.Name + "/" + question.FilterName, question);
                }
            return id;
        }
    }
}
