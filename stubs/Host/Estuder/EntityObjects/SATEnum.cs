// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.SATEnum: names of the
// fields of the SAT invoices book; each value's name is the field's name.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public static class SATEnum
    {
        /// <summary>Fields of the header (first) section.</summary>
        public enum FirstSection
        {
            OrigenSAT,
            SerieSAT,
            FolioSAT,
            UUIDSAT,
            FechaFacturacionSAT,
            FechaTimbradoSAT,
            RFCEmisorSAT,
            RazonSocialEmisorSAT,
            RFCReceptorSAT,
            RazonSocialReceptorSAT,
            MonedaSAT,
            SubtotalSAT,
            IvaSAT,
            TotalSAT
        }
    }
}
