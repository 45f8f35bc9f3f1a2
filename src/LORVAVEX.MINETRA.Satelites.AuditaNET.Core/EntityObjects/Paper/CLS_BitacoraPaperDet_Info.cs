/*
 * Describes one detail line of a Paper import log: its line number and origin, the CFDI UUID,
 * whether it was imported, any error text, and the payment and CFDI SAP registration numbers.
 * CLS_BitacoraPaper_Info keeps a list of these in Detalles.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_BitacoraPaperDet_Info
    {
        public int Id { get; set; }
        public int Linea { get; set; }
        public string Origen { get; set; }
        public string CfdiUUID { get; set; }
        public bool Importado { get; set; }
        public string ErrorPaper { get; set; }
        public string PaymentNumRegistroSAP { get; set; }
        public string CFDINumRegistroSAP { get; set; }

        /// <summary>
        /// These column names are readonly instance fields, not constants, so a caller must create
        /// a FielNames instance to read them, as in new FielNames().Linea. Id and NUM_DOC both hold
        /// NUM_DOC.
        /// </summary>
        public class FielNames
        {
            public readonly string Id = "NUM_DOC";
            public readonly string NUM_DOC = "NUM_DOC";
            public readonly string Linea = "Linea";
            public readonly string Origen = "Origen";
            public readonly string CfdiUUID = "CfdiUUID";
            public readonly string Importado = "Importado";
            public readonly string ErrorPaper = "ErrorPaper";
            public readonly string PaymentNumRegistroSAP = "PaymentNumRegistroSAP";
            public readonly string CFDINumRegistroSAP = "CFDINumRegistroSAP";
            public FielNames()
            {
            }
        }
    }
}
