// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ComplementosPagosBAL:
// the business layer of the six books of the payment complement (Pagos 1.0). AuditaNET's CLS_ComplementosPagosSATBAL
// derives from it, names its own books and columns and sets _ComplementoPagosDAL to its own DAL.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_ComplementosPagosBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        public CLS_ComplementosPagosBAL()
        {
            _ComplementoPagosDAL = new CLS_ComplementosPagosDAL();
        }

        public CLS_ComplementosPagosDAL _ComplementoPagosDAL { get; set; }

        public virtual string Modulo { get { return B.Modulo; } }

        public virtual string BookName { get { return _ComplementoPagosDAL.BookName; } }
        public virtual string BookName2 { get { return _ComplementoPagosDAL.BookName2; } }
        public virtual string BookName3 { get { return _ComplementoPagosDAL.BookName3; } }
        public virtual string BookName4 { get { return _ComplementoPagosDAL.BookName4; } }
        public virtual string BookName5 { get { return _ComplementoPagosDAL.BookName5; } }
        public virtual string BookName6 { get { return _ComplementoPagosDAL.BookName6; } }

        public virtual CLS_ComplementosPagosInfo.FieldNames FieldName { get { return _ComplementoPagosDAL.FieldName; } }
        public virtual CLS_Pago.FieldNames FieldName2 { get { return _ComplementoPagosDAL.FieldName2; } }
        public virtual CLS_DoctoRelacionado.FieldNames FieldName3 { get { return _ComplementoPagosDAL.FieldName3; } }
        public virtual CLS_Impuestos.FieldNames FieldName4 { get { return _ComplementoPagosDAL.FieldName4; } }
        public virtual CLS_Retencion.FieldNames FieldName5 { get { return _ComplementoPagosDAL.FieldName5; } }
        public virtual CLS_Traslado.FieldNames FieldName6 { get { return _ComplementoPagosDAL.FieldName6; } }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return Book(AssemblyName, BookName, "Complementos de pago", FieldName, typeof(CLS_ComplementosPagosInfo));
        }

        public CLS_BookStructure GetBookStructure2(string AssemblyName)
        {
            return Book(AssemblyName, BookName2, "Pagos de los complementos de pago", FieldName2, typeof(CLS_Pago));
        }

        public CLS_BookStructure GetBookStructure3(string AssemblyName)
        {
            return Book(AssemblyName, BookName3, "Documentos relacionados de los pagos", FieldName3, typeof(CLS_DoctoRelacionado));
        }

        public CLS_BookStructure GetBookStructure4(string AssemblyName)
        {
            return Book(AssemblyName, BookName4, "Impuestos de los pagos", FieldName4, typeof(CLS_Impuestos));
        }

        public CLS_BookStructure GetBookStructure5(string AssemblyName)
        {
            return Book(AssemblyName, BookName5, "Retenciones de los pagos", FieldName5, typeof(CLS_Retencion));
        }

        public CLS_BookStructure GetBookStructure6(string AssemblyName)
        {
            return Book(AssemblyName, BookName6, "Traslados de los pagos", FieldName6, typeof(CLS_Traslado));
        }

        private CLS_BookStructure Book(string AssemblyName, string Book, string Description, object FieldNames, System.Type Entity)
        {
            return B.Structure(AssemblyName, Book, string.Format("{0} ({1})", Description, Modulo), TemplateVersion, B.Fields(null, 'E', FieldNames, Entity));
        }
    }
}
