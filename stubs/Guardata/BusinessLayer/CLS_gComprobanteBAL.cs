// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL: the
// business layer of the voucher book (gComprobante: header and concepts). AuditaNET's CLS_gComproanteSAT_BAL derives from
// it and sets m_gComprobanteDAL to its own DAL.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gComprobanteBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        public CLS_gComprobanteBAL()
        {
            m_gComprobanteDAL = new CLS_gComprobanteDAL();
        }

        public CLS_gComprobanteDAL m_gComprobanteDAL { get; set; }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return B.Structure(AssemblyName, m_gComprobanteDAL.BookName.ToString(), "Comprobantes", TemplateVersion, GetTemplateFieldCollection());
        }

        /// <summary>Header fields (section E) and concept fields (section D) of the book.</summary>
        public virtual CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            return B.Fields(B.Fields(null, 'E', m_gComprobanteDAL.FieldName, typeof(CLS_gComprobanteInfo)),
                'D', m_gComprobanteDAL.DetalleFieldName, typeof(CLS_gComprobanteDetalleInfo));
        }

        /// <summary>The print format of the vouchers: a report over the DAL's statement, asked for the master ids.</summary>
        public virtual int GetOrCreateDefaultFormatPrint()
        {
            return B.Report("GetComprobantes", "Formato de impresion", m_gComprobanteDAL.GetStoredProcedureScript(), "@gMaestraIds|Comprobantes Id|TEXTO");
        }

        public void CreateIdgMaestraIndex()
        {
            CreateIndex("IdgMaestra", m_gComprobanteDAL.FieldName.IdgMaestra);
        }

        public void CreateIndexComprobanteCFDIRelacionado()
        {
            CreateIndex("CfdiRelacionado", m_gComprobanteDAL.FieldName.CfdiRelacionadoUUID);
        }

        private void CreateIndex(string Name, string Column)
        {
            string book = m_gComprobanteDAL.BookName.ToString();
            string table = CLS_GuardataSql.Table(book, m_gComprobanteDAL.ConnectionString);
            if (!string.IsNullOrEmpty(table))
                CLS_GuardataSql.Execute(CLS_GuardataSql.CreateIndex(table, "IX_" + book + "_" + Name, Column), m_gComprobanteDAL.ConnectionString);
        }
    }
}
