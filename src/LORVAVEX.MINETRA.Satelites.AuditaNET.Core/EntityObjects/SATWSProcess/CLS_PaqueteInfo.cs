/*
 * Wraps a single package id string, with FieldNames giving its column name. CLS_VerificacionInfo
 * holds a list of these in Paquetes.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    public class CLS_PaqueteInfo
    {
        public string IdPaquete { get; set; }
        public CLS_PaqueteInfo()
        {

        }

        public class FieldNames
        {
            public const string IdPaquete = "IdPaquete";

            public FieldNames()
            {

            }
        }
    }
}
