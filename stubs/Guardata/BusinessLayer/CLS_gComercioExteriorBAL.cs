// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComercioExteriorBAL:
// the business layer of the three books of the foreign trade complement (Comercio Exterior 1.1): the complement with its
// issuer, owner, receiver and addressee (and their addresses), the goods, and their specific description. AuditaNET's
// CLS_ComercioExteriorSAT_BAL derives from it, names its own books and columns and sets _ComercioExteriorDAO.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gComercioExteriorBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        public CLS_gComercioExteriorBAL()
        {
            _ComercioExteriorDAO = new CLS_gComercioExteriorDAO();
        }

        public CLS_gComercioExteriorDAO _ComercioExteriorDAO { get; set; }

        public virtual string Modulo { get { return B.Modulo; } }

        public virtual string BookName { get { return _ComercioExteriorDAO.BookName; } }
        public virtual string BookName2 { get { return _ComercioExteriorDAO.BookName2; } }
        public virtual string BookName3 { get { return _ComercioExteriorDAO.BookName3; } }

        public virtual CLS_ComercioExteriorInfo.FieldNames FieldName { get { return _ComercioExteriorDAO.FieldName; } }
        public virtual CLS_Mercancia.FieldNames FieldName2 { get { return _ComercioExteriorDAO.FieldName2; } }
        public virtual CLS_DescripcionEspecifica.FieldNames FieldName3 { get { return _ComercioExteriorDAO.FieldName3; } }
        public virtual CLS_Emisor.FieldNames FieldName4 { get { return _ComercioExteriorDAO.FieldName4; } }
        public virtual CLS_Propietario.FieldNames FieldName5 { get { return _ComercioExteriorDAO.FieldName5; } }
        public virtual CLS_Receptor.FieldNames FieldName6 { get { return _ComercioExteriorDAO.FieldName6; } }
        public virtual CLS_Destinatario.FieldNames FieldName7 { get { return _ComercioExteriorDAO.FieldName7; } }
        public virtual CLS_DomicilioEmisor.FieldNames FieldName8 { get { return _ComercioExteriorDAO.FieldName8; } }
        public virtual CLS_DomicilioReceptor.FieldNames FieldName9 { get { return _ComercioExteriorDAO.FieldName9; } }
        public virtual CLS_DomicilioDestinatario.FieldNames FieldName10 { get { return _ComercioExteriorDAO.FieldName10; } }

        /// <summary>The complement's book: its own fields and those of its issuer, owner, receiver, addressee and addresses.</summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_Template_Field_Collection fields = B.Fields(null, 'E', FieldName, typeof(CLS_ComercioExteriorInfo));
            B.Fields(fields, 'E', FieldName4, typeof(CLS_Emisor));
            B.Fields(fields, 'E', FieldName5, typeof(CLS_Propietario));
            B.Fields(fields, 'E', FieldName6, typeof(CLS_Receptor));
            B.Fields(fields, 'E', FieldName7, typeof(CLS_Destinatario));
            B.Fields(fields, 'E', FieldName8, typeof(CLS_DomicilioEmisor));
            B.Fields(fields, 'E', FieldName9, typeof(CLS_DomicilioReceptor));
            B.Fields(fields, 'E', FieldName10, typeof(CLS_DomicilioDestinatario));
            return B.Structure(AssemblyName, BookName, "Complementos de comercio exterior (" + Modulo + ")", TemplateVersion, fields);
        }

        public CLS_BookStructure GetBookStructure2(string AssemblyName)
        {
            return B.Structure(AssemblyName, BookName2, "Mercancías de comercio exterior (" + Modulo + ")", TemplateVersion,
                B.Fields(null, 'E', FieldName2, typeof(CLS_Mercancia)));
        }

        public CLS_BookStructure GetBookStructure3(string AssemblyName)
        {
            return B.Structure(AssemblyName, BookName3, "Descripción específica de las mercancías (" + Modulo + ")", TemplateVersion,
                B.Fields(null, 'E', FieldName3, typeof(CLS_DescripcionEspecifica)));
        }
    }
}
