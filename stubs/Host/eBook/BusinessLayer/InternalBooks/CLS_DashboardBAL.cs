// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_DashboardBAL:
// keeps dashboards in CLS_HostRegistry under their Name, and their questions under "<dashboard name>/<FilterName>".
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_DashboardBAL
    {
        /// <summary>The id of the dashboard of this name, 0 when there is none.</summary>
        public int GetId(string Name)
        {
            CLS_DashboardInfo dashboard = CLS_HostRegistry.Find<CLS_DashboardInfo>(Name);
            return dashboard == null ? 0 : dashboard.Id;
        }

        /// <summary>The dashboard with this id, or null when there is none.</summary>
        public CLS_DashboardInfo GetEntityObject(int Id)
        {
            return CLS_eBookStore.Copy(CLS_HostRegistry.List<CLS_DashboardInfo>().FirstOrDefault(d => Id > 0 && d.Id == Id));
        }

        /// <summary>Keeps the dashboard and its questions; answers the dashboard's Id.</summary>
        public int Save(CLS_DashboardInfo Dashboard, List<CLS_DashboardQuestionInfo> Questions)
        {
            int id = CLS_eBookStore.Save(Dashboard.Name, Dashboard, d => d.Id, (d, v) => d.Id = v);
            if (Questions != null)
                foreach (CLS_DashboardQuestionInfo question in Questions)
                    CLS_eBookStore.Keep(Dashboard.Name + "/" + question.FilterName, question);
            return id;
        }
    }
}
