/*
 * Records a change made to a Paper entry: the CFDI UUID, the CFDI and payment SAP registration
 * numbers, the reason for the change, and the action and process that applied it.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_Bitacora_UpdateAndExclude_Paper_Info
    {
        /// <summary>
        /// Accion and Proceso are strings, not these enum types. A value such as
        /// AcccionesPaper.AgregarExclusion reaches them only if the caller converts it, for example
        /// with ToString(), which gives "AgregarExclusion".
        /// </summary>
        public enum AcccionesPaper
        { ModificarSAP, AgregarExclusion, EliminarExclusion }
        public enum ProcesosPaper
        { Excluir, Modificar }

        public int Id { get; set; }
        public string UUID { get; set; }
        public string CfdiNumRegistroSAP { get; set; }
        public string PaymentNumRegistroSAP { get; set; }
        public string Motivo_Cambio { get; set; }
        public string Accion { get; set; }
        public string Proceso { get; set; }
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string UUID = "UUID";
            public const string CfdiNumRegistroSAP = "CfdiNumRegistroSAP";
            public const string PaymentNumRegistroSAP = "PaymentNumRegistroSAP";
            public const string Motivo_Cambio = "Motivo_Cambio";            
            public const string Accion = "Accion";
            public const string Proceso = "Proceso";
            public FieldNames()
            {
            }
        }
    }
}
