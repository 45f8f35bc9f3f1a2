// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_ComplementosPagosDAL:
// the data layer of the six books of the payment complement (Pagos 1.0): complement, payment, related document, taxes,
// withholdings and transfers. AuditaNET's CLS_ComplementosPagosSATDAL derives from it and names its own books and columns.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_ComplementosPagosDAL
    {
        private readonly CLS_ComplementosPagosInfo.FieldNames fieldNames = new CLS_ComplementosPagosInfo.FieldNames();
        private readonly CLS_Pago.FieldNames fieldNames2 = new CLS_Pago.FieldNames();
        private readonly CLS_DoctoRelacionado.FieldNames fieldNames3 = new CLS_DoctoRelacionado.FieldNames();
        private readonly CLS_Impuestos.FieldNames fieldNames4 = new CLS_Impuestos.FieldNames();
        private readonly CLS_Retencion.FieldNames fieldNames5 = new CLS_Retencion.FieldNames();
        private readonly CLS_Traslado.FieldNames fieldNames6 = new CLS_Traslado.FieldNames();

        public CLS_ComplementosPagosDAL()
        {
            ConnectionString = CLS_GuardataSql.DefaultConnection;
        }

        public string ConnectionString { get; set; }

        public virtual string BookName { get { return "ComplementosPagos"; } }
        public virtual string BookName2 { get { return "ComplementosPagosPago"; } }
        public virtual string BookName3 { get { return "ComplementosPagosDoctoRelacionado"; } }
        public virtual string BookName4 { get { return "ComplementosPagosImpuestos"; } }
        public virtual string BookName5 { get { return "ComplementosPagosRetencion"; } }
        public virtual string BookName6 { get { return "ComplementosPagosTraslado"; } }

        public virtual CLS_ComplementosPagosInfo.FieldNames FieldName { get { return fieldNames; } }
        public virtual CLS_Pago.FieldNames FieldName2 { get { return fieldNames2; } }
        public virtual CLS_DoctoRelacionado.FieldNames FieldName3 { get { return fieldNames3; } }
        public virtual CLS_Impuestos.FieldNames FieldName4 { get { return fieldNames4; } }
        public virtual CLS_Retencion.FieldNames FieldName5 { get { return fieldNames5; } }
        public virtual CLS_Traslado.FieldNames FieldName6 { get { return fieldNames6; } }
    }
}
