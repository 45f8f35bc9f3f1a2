namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica
{
    /// <summary>
    /// Acceso a datos de la balanza de comprobación de la contabilidad electrónica (libro Aud_BalanzaComprobacion).
    /// </summary>
    internal class CLS_BalanzaComprobacion_DAL
    {
    }
}
