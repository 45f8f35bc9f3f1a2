// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gComercioExteriorDAO:
// the data layer of the three books of the foreign trade complement (Comercio Exterior 1.1): complement (with issuer,
// owner, receiver and addressee data), goods, and specific description of the goods. AuditaNET's
// CLS_gComercioExteriorSAT_DAL derives from it and names its own books and columns.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_gComercioExteriorDAO
    {
        private readonly CLS_ComercioExteriorInfo.FieldNames fieldName = new CLS_ComercioExteriorInfo.FieldNames();
        private readonly CLS_Mercancia.FieldNames fieldName2 = new CLS_Mercancia.FieldNames();
        private readonly CLS_DescripcionEspecifica.FieldNames fieldName3 = new CLS_DescripcionEspecifica.FieldNames();
        private readonly CLS_Emisor.FieldNames fieldName4 = new CLS_Emisor.FieldNames();
        private readonly CLS_Propietario.FieldNames fieldName5 = new CLS_Propietario.FieldNames();
        private readonly CLS_Receptor.FieldNames fieldName6 = new CLS_Receptor.FieldNames();
        private readonly CLS_Destinatario.FieldNames fieldName7 = new CLS_Destinatario.FieldNames();
        private readonly CLS_DomicilioEmisor.FieldNames fieldName8 = new CLS_DomicilioEmisor.FieldNames();
        private readonly CLS_DomicilioReceptor.FieldNames fieldName9 = new CLS_DomicilioReceptor.FieldNames();
        private readonly CLS_DomicilioDestinatario.FieldNames fieldName10 = new CLS_DomicilioDestinatario.FieldNames();

        public CLS_gComercioExteriorDAO()
        {
            ConnectionString = CLS_GuardataSql.DefaultConnection;
        }

        public string ConnectionString { get; set; }

        public virtual string BookName { get { return "ComercioExterior"; } }
        public virtual string BookName2 { get { return "ComercioExteriorMercancia"; } }
        public virtual string BookName3 { get { return "MercanciaDescripcionEspecifica"; } }

        public virtual CLS_ComercioExteriorInfo.FieldNames FieldName { get { return fieldName; } }
        public virtual CLS_Mercancia.FieldNames FieldName2 { get { return fieldName2; } }
        public virtual CLS_DescripcionEspecifica.FieldNames FieldName3 { get { return fieldName3; } }
        public virtual CLS_Emisor.FieldNames FieldName4 { get { return fieldName4; } }
        public virtual CLS_Propietario.FieldNames FieldName5 { get { return fieldName5; } }
        public virtual CLS_Receptor.FieldNames FieldName6 { get { return fieldName6; } }
        public virtual CLS_Destinatario.FieldNames FieldName7 { get { return fieldName7; } }
        public virtual CLS_DomicilioEmisor.FieldNames FieldName8 { get { return fieldName8; } }
        public virtual CLS_DomicilioReceptor.FieldNames FieldName9 { get { return fieldName9; } }
        public virtual CLS_DomicilioDestinatario.FieldNames FieldName10 { get { return fieldName10; } }
    }
}
