using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Pagos;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase que contiene los metodos del Manejo del XML de CFDI ComplementosPagos1.0 que recibe la empresa
    /// </summary>
    public class CLS_ComplementosPagosSATBAL : Guardata.Core.BusinessLayer.CLS_ComplementosPagosBAL
    {

        #region Encapsulados

        private CLS_RecepcionPagosDAO _RecepcionPagosDAO = new CLS_RecepcionPagosDAO();

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CLS_ComplementosPagosSATBAL()
        {
            // Swaps in the SAT data layer, so the base rules run against the SAT books named by
            // the overrides below.
            _ComplementoPagosDAL = new CLS_ComplementosPagosSATDAL();
        }

        /// <summary>
        /// Each numbered book name pairs with the FieldName property of the same number, e.g.
        /// BookName2 with the Pago field names.
        /// </summary>
        public override string BookName => "ComplementosPagosSAT";
        public override string BookName2 => "ComplementosPagosPagoSAT";
        public override string BookName3 => "ComplementosPagosDoctoRelacionadoSAT";
        public override string BookName4 => "ComplementosPagosImpuestosSAT";
        public override string BookName5 => "ComplementosPagosRetencionSAT";
        public override string BookName6 => "ComplementosPagosTrasladoSAT";

        /// <summary>
        /// Created once per instance, so the getter always returns the same field-name object.
        /// </summary>
        private CLS_ComplementosPagosSATFieldsName fieldNames = new CLS_ComplementosPagosSATFieldsName();
        public override CLS_ComplementosPagosInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        private CLS_PagoSATFieldsName fieldNames2 = new CLS_PagoSATFieldsName();
        public override CLS_Pago.FieldNames FieldName2
        {
            get { return fieldNames2; }
        }

        private CLS_DoctoRelacionadoSATFieldsName fieldNames3 = new CLS_DoctoRelacionadoSATFieldsName();
        public override CLS_DoctoRelacionado.FieldNames FieldName3
        {
            get { return fieldNames3; }
        }

        private CLS_ImpuestosSATFieldsName fieldNames4 = new CLS_ImpuestosSATFieldsName();
        public override CLS_Impuestos.FieldNames FieldName4
        {
            get { return fieldNames4; }
        }

        private CLS_RetencionSATFieldsName fieldNames5 = new CLS_RetencionSATFieldsName();
        public override CLS_Retencion.FieldNames FieldName5
        {
            get { return fieldNames5; }
        }

        private CLS_TrasladoSATFieldsName fieldNames6 = new CLS_TrasladoSATFieldsName();
        public override CLS_Traslado.FieldNames FieldName6
        {
            get { return fieldNames6; }
        }

        public override string Modulo
        {
            // The module name comes from the project resources and replaces the base value.
            get { return Properties.Resources.ProgramName; }
        }

        #endregion

        #region Reporte

        /// <summary>
        /// Arguments go as strings, unparsed, to the stored procedure call on the
        /// _RecepcionPagosDAO field.
        /// </summary>
        public DataTable GetRepSubPagosAnt(string anio, string mes, string rfcemisor, string porfechapago, string vercancelados)
        {
            CLS_RecepcionPagosDAO Reciopagos = new CLS_RecepcionPagosDAO();
            return _RecepcionPagosDAO.GetStoredProcedurePagAnt(anio, mes, rfcemisor, porfechapago, vercancelados);
        }

        #endregion

    }
}
