/*
 * Supplies the SAT variant of the generic foreign-trade business class. The constructor puts a SAT
 * data-access object into the inherited _ComercioExteriorDAO field, and every override returns
 * fixed values: three book names, ten field-name objects for the record types, and the module name
 * from resources. Nothing here calls into the data layer itself; it only configures what the base
 * class is given.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;


using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ComercioExterior
{
    public class CLS_ComercioExteriorSAT_BAL: CLS_gComercioExteriorBAL
    {
        /// <summary>
        /// Each field-name object is created once per instance, so FieldName through FieldName10
        /// return the same object on every call. They do not build a new one each time.
        /// </summary>
        private CLS_ComercioExteriorSATFieldNames fieldname = new CLS_ComercioExteriorSATFieldNames();
        private CLS_MercanciaSATFieldNames fieldname2 = new CLS_MercanciaSATFieldNames();
        private CLS_DescripcionEspecificaSATFieldNames fieldname3 = new CLS_DescripcionEspecificaSATFieldNames();
        private CLS_EmisorSATFieldNames fieldname4 = new CLS_EmisorSATFieldNames();
        private CLS_PropietarioSATFieldNames fieldname5 = new CLS_PropietarioSATFieldNames();
        private CLS_ReceptorSATFieldNames fieldname6 = new CLS_ReceptorSATFieldNames();
        private CLS_DestinatarioSATFieldNames fieldname7 = new CLS_DestinatarioSATFieldNames();
        private CLS_DomicilioEmisorSATFieldNames fieldname8 = new CLS_DomicilioEmisorSATFieldNames();
        private CLS_DomicilioReceptorSATFieldNames fieldname9 = new CLS_DomicilioReceptorSATFieldNames();
        private CLS_DomicilioDestinatarioSATFieldNames fieldname10 = new CLS_DomicilioDestinatarioSATFieldNames();

        public CLS_ComercioExteriorSAT_BAL() : base()
        {
            // This runs after base(), so the SAT data-access object is the value left in the
            // inherited field. It replaces whatever the base constructor may have put there.
            _ComercioExteriorDAO = new CLS_gComercioExteriorSAT_DAL();
        }

        /// <summary>
        /// The three book names are constant strings, one each for the header, goods and
        /// specific-description records.
        /// </summary>
        public override string BookName { get { return "ComercioExteriorSAT"; } }
        public override string BookName2 { get { return "ComercioExteriorMercanciaSAT"; } }
        public override string BookName3 { get { return "MercanciaDescripcionEspecificaSAT"; } }

        public override CLS_ComercioExteriorInfo.FieldNames FieldName => this.fieldname;

        public override CLS_Mercancia.FieldNames FieldName2 => this.fieldname2;

        public override CLS_DescripcionEspecifica.FieldNames FieldName3 => this.fieldname3;

        public override CLS_Emisor.FieldNames FieldName4 => this.fieldname4;

        public override CLS_Propietario.FieldNames FieldName5 => this.fieldname5;

        public override CLS_Receptor.FieldNames FieldName6 => this.fieldname6;

        public override CLS_Destinatario.FieldNames FieldName7 => this.fieldname7;

        public override CLS_DomicilioEmisor.FieldNames FieldName8 => this.fieldname8;

        public override CLS_DomicilioReceptor.FieldNames FieldName9 => this.fieldname9;

        public override CLS_DomicilioDestinatario.FieldNames FieldName10 => this.fieldname10;

        /// <summary>
        /// The module name comes from the ProgramName resource, so it follows the resource file and
        /// not a literal.
        /// </summary>
        public override string Modulo => global::LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.ProgramName;
    }
}
