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

        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string Linea = "Linea";
            public const string Origen = "Origen";
            public const string CfdiUUID = "CfdiUUID";
            public const string Importado = "Importado";
            public const string ErrorPaper = "ErrorPaper";
            public const string PaymentNumRegistroSAP = "PaymentNumRegistroSAP";
            public const string CFDINumRegistroSAP = "CFDINumRegistroSAP";
            public FielNames()
            {
            }
        }
    }
}
