/*
 * Specializes the inherited payments-complement data access class for its SAT variant. It
 * overrides six fixed book names, covering the complement, payment, related document, taxes,
 * withholding and transfer. It also overrides six matching field-name sets. The field-name objects
 * are built once per instance, and each getter returns the same object every time.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos
{
    public class CLS_ComplementosPagosSATDAL : CLS_ComplementosPagosDAL
    {
        #region Atributos

        /// <summary>
        /// Built together with the DAL and never reassigned, so each FieldName property is stable
        /// for the life of the instance.
        /// </summary>
        CLS_ComplementosPagosSATFieldsName fieldNames = new CLS_ComplementosPagosSATFieldsName();
        CLS_PagoSATFieldsName fieldNames2 = new CLS_PagoSATFieldsName();
        CLS_DoctoRelacionadoSATFieldsName fieldNames3 = new CLS_DoctoRelacionadoSATFieldsName();
        CLS_ImpuestosSATFieldsName fieldNames4 = new CLS_ImpuestosSATFieldsName();
        CLS_RetencionSATFieldsName fieldNames5 = new CLS_RetencionSATFieldsName();
        CLS_TrasladoSATFieldsName fieldNames6 = new CLS_TrasladoSATFieldsName();
        #endregion

        #region Propiedades

        /// <summary>
        /// The six book names line up with the six FieldName overrides by number, for example
        /// BookName5 and FieldName5 both belong to withholding.
        /// </summary>
        public override string BookName
        {
            get { return "ComplementosPagosSAT"; }
        }
        public override string BookName2
        {
            get { return "ComplementosPagosPagoSAT"; }
        }
        public override string BookName3
        {
            get { return "ComplementosPagosDoctoRelacionadoSAT"; }
        }
        public override string BookName4
        {
            get { return "ComplementosPagosImpuestosSAT"; }
        }
        public override string BookName5
        {
            get { return "ComplementosPagosRetencionSAT"; }
        }
        public override string BookName6
        {
            get { return "ComplementosPagosTrasladoSAT"; }
        }
        /// <summary>
        /// Each override returns the SAT subtype behind the base FieldNames type.
        /// </summary>
        public override CLS_ComplementosPagosInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }
        public override CLS_Pago.FieldNames FieldName2
        {
            get { return fieldNames2; }
        }
        public override CLS_DoctoRelacionado.FieldNames FieldName3
        {
            get { return fieldNames3; }
        }
        public override CLS_Impuestos.FieldNames FieldName4
        {
            get { return fieldNames4; }
        }
        public override CLS_Retencion.FieldNames FieldName5
        {
            get { return fieldNames5; }
        }
        public override CLS_Traslado.FieldNames FieldName6
        {
            get { return fieldNames6; }
        }
        #endregion
    }
}
