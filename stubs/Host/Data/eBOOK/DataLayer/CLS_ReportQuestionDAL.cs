// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_ReportQuestionDAL: the
// questions (filters) of a report. Reports and their questions are kept in CLS_HostRegistry (kind CLS_ReportQuestionInfo,
// registered when a report is saved with its questions); this finds and updates them there.
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_ReportQuestionDAL
    {
        /// <summary>The registered questions of the example's report (all of them when its ReportId is 0).</summary>
        public List<CLS_ReportQuestionInfo> FindBy(CLS_ReportQuestionInfo ReportQuestionInfo)
        {
            return CLS_HostRegistry.List<CLS_ReportQuestionInfo>()
                .Where(q => ReportQuestionInfo == null || ReportQuestionInfo.ReportId == 0 || q.ReportId == ReportQuestionInfo.ReportId)
                .ToList();
        }

        /// <summary>Keeps the question: a registered one is already updated in place, another one is registered.</summary>
        public void Update(CLS_ReportQuestionInfo ReportQuestionInfo)
        {
            if (ReportQuestionInfo == null) return;
            if (!CLS_HostRegistry.List<CLS_ReportQuestionInfo>().Contains(ReportQuestionInfo))
                CLS_HostRegistry.Add(ReportQuestionInfo.FilterName ?? string.Empty, ReportQuestionInfo);
        }
    }
}
