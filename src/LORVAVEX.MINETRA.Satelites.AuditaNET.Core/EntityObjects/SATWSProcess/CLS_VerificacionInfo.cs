/*
 * Holds the result of checking a SAT request. It includes the request id, the requesting RFC, the
 * package ids as one string, the CFDI count, the request state and its code, the service status
 * and message, an internal status, and the packages as a list of CLS_PaqueteInfo. IdsPaquete and
 * Paquetes carry package ids in two shapes, and nothing here keeps them in step.
 */
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    public class CLS_VerificacionInfo
    {
        public int Id { get; set; }
        public string IdSolicitud { get; set; }
        public string RFCSolicitante { get; set; }
        public string IdsPaquete { get; set; }
        public int NumeroCFDIs { get; set; }
        public string EstadoSolicitud { get; set; }
        public string CodigoEstadoSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        public int EstatusAuditaNET { get; set; }
        /// <summary>
        /// Paquetes has no column constant and the constructor does not create it, so it is null
        /// until assigned.
        /// </summary>
        public List<CLS_PaqueteInfo> Paquetes { get; set; }
        
        public CLS_VerificacionInfo()
        {
            
        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";            
            public const string IdSolicitud = "IdSolicitud";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string IdsPaquete = "IdsPaquete";            
            public const string NumeroCFDIs = "NumeroCFDIs";
            public const string EstadoSolicitud = "EstadoSolicitud";
            public const string CodigoEstadoSolicitud = "CodigoEstadoSolicitud";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
            public FieldNames()
            {

            }
        }
    }
}
