/*
 * Specializes the inherited comercio-exterior data access class for its SAT variant. It does this
 * only by overriding properties: three fixed book names and ten field-name sets, one each for the
 * complement, goods, specific description, issuer, owner, receiver, recipient and the three
 * addresses. All ten field-name objects are created once per instance together with the instance.
 * Their getters hand back those same objects on every call.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ComercioExterior
{
    public class CLS_gComercioExteriorSAT_DAL : CLS_gComercioExteriorDAO
    {
        #region Atributos

        string HeaderTableName = string.Empty;
        /// <summary>
        /// These objects are created when the DAL is constructed and are never replaced, so two
        /// reads of the same property on one instance return the same object.
        /// </summary>
        CLS_ComercioExteriorSATFieldNames fieldname = new CLS_ComercioExteriorSATFieldNames();
        CLS_MercanciaSATFieldNames fieldname2= new CLS_MercanciaSATFieldNames();
        CLS_DescripcionEspecificaSATFieldNames fieldname3 = new CLS_DescripcionEspecificaSATFieldNames();
        CLS_EmisorSATFieldNames fieldname4 = new CLS_EmisorSATFieldNames();
        CLS_PropietarioSATFieldNames fieldname5 = new CLS_PropietarioSATFieldNames();
        CLS_ReceptorSATFieldNames fieldname6 = new CLS_ReceptorSATFieldNames();
        CLS_DestinatarioSATFieldNames fieldname7 = new CLS_DestinatarioSATFieldNames();
        CLS_DomicilioEmisorSATFieldNames fieldname8 = new CLS_DomicilioEmisorSATFieldNames();
        CLS_DomicilioReceptorSATFieldNames fieldname9 = new CLS_DomicilioReceptorSATFieldNames();
        CLS_DomicilioDestinatarioSATFieldNames fieldname10 = new CLS_DomicilioDestinatarioSATFieldNames();
        #endregion

        #region Propiedades

        /// <summary>
        /// The book names are constant strings. Editing one changes which book any code reading
        /// this override addresses, with no other change needed here.
        /// </summary>
        public override string BookName
        {
            get { return "ComercioExteriorSAT";}
                
        }
        public override string BookName2
        {
            get { return "ComercioExteriorMercanciaSAT"; }
        }
        public override string BookName3
        {
            get { return "MercanciaDescripcionEspecificaSAT"; }
        }
        /// <summary>
        /// Each override returns a SAT-specific field-names object typed as the base FieldNames
        /// type. Callers holding the base type therefore get the SAT names without knowing the
        /// subtype.
        /// </summary>
        public override CLS_ComercioExteriorInfo.FieldNames FieldName
        {
            get { return fieldname; }
        }
        public override CLS_Mercancia.FieldNames FieldName2
        {
            get { return fieldname2; }
        }
        public override CLS_DescripcionEspecifica.FieldNames FieldName3
        {
            get { return fieldname3; }
        }
        public override CLS_Emisor.FieldNames FieldName4
        {
            get { return fieldname4; }
        }
        public override CLS_Propietario.FieldNames FieldName5
        {
            get { return fieldname5; }
        }
        public override CLS_Receptor.FieldNames FieldName6
        {
            get { return fieldname6; }
        }
        public override CLS_Destinatario.FieldNames FieldName7
        {
            get { return fieldname7; }
        }
        public override CLS_DomicilioEmisor.FieldNames FieldName8
        {
            get { return fieldname8; }
        }
        public override CLS_DomicilioReceptor.FieldNames FieldName9
        {
            get { return fieldname9; }
        }
        public override CLS_DomicilioDestinatario.FieldNames FieldName10
        {
            get { return fieldname10; }
        }
        #endregion
    }
}
