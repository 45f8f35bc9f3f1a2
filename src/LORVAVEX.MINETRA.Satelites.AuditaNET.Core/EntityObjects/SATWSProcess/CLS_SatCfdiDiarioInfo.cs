/*
 * Holds a daily CFDI count for one date and one direction, issued or received. It also carries a
 * MasQuinientos flag, an existence status, the related request id and an Actualizado flag. The two
 * nested enums give TipoComprobante and Estatus their values.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    public class CLS_SatCfdiDiarioInfo
    {
        public enum Tipo { Emitidos, Recibidos }
        public enum TEstatus { NoExistente, Existente }

        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        public CLS_SatCfdiDiarioInfo.Tipo TipoComprobante { get; set; } // 0 = Emitidos, 1 = Recibidos
        public int Cantidad { get; set; }
        public bool MasQuinientos { get; set; }
        public CLS_SatCfdiDiarioInfo.TEstatus Estatus { get; set; } // 0 = No existente, 1 = Existente
        /// <summary>
        /// IdSolicitud is an int here, while CLS_SolicitudInfo and CLS_DescargaInfo keep
        /// IdSolicitud as a string. Moving a value between them needs a conversion, such as
        /// int.Parse("42") giving 42.
        /// </summary>
        public int IdSolicitud { get; set; }
        // Indica si los datos ya fueron ingresados a la base de datos
        public bool Actualizado { get; set; }
        /// <summary>
        /// Column names. Id maps to NUM_DOC, and every other constant repeats its property name.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Fecha = "Fecha";
            public const string TipoComprobante = "TipoComprobante";
            public const string Cantidad = "Cantidad";
            public const string MasQuinientos = "MasQuinientos";
            public const string Estatus = "Estatus";
            public const string IdSolicitud = "IdSolicitud";
            public FieldNames()
            {

            }
        }
    }
}
