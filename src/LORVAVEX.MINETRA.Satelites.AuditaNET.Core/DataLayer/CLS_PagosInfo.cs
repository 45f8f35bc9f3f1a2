namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Pago de nómina (complemento de nómina) de un trabajador, como lo lee el reporte GetNominaXTrabajador.
    /// </summary>
    public class CLS_PagosInfo
    {
        /// <summary>
        /// Column names of the report rows, one constant per column. Each value matches its
        /// constant's name. Renaming a report column means changing the string, not just the
        /// identifier, and code reading rows through these constants only finds the column while
        /// the strings match exactly, spelling included.
        /// </summary>
        public class FieldNames
        {
            public const string IdCFDI = "IdCFDI";
            public const string Satcancelado = "Satcancelado";
            public const string TipoNomina = "TipoNomina";
            public const string UUID = "UUID";
            public const string FechaTimbrado = "FechaTimbrado";
            public const string FechaPago = "FechaPago";
            public const string FechaInicioPago = "FechaInicioPago";
            public const string FechaFinalPago = "FechaFinalPago";
            public const string Antiguedad = "Antiguedad";
            public const string Fecha = "Fecha";
            public const string NumeroPago = "NumeroPago";
            public const string Cuenta = "Cuenta";
            public const string UnidadPago = "UnidadPago";
            public const string DiasPagados = "DiasPagados";
            public const string HorasPagadas = "HorasPagadas";
            public const string TipoPago = "TipoPago";
            public const string NombreBanco = "NombreBanco";
            public const string RFCBanco = "RFCBanco";
            public const string ClabeBanco = "ClabeBanco";
            public const string Departamento = "Departamento";
            /// <summary>
            /// Gravado and exento totals come in pairs for deductions, perceptions and overall
            /// amounts; keep each pair's names aligned with the report.
            /// </summary>
            public const string TotalDeduccionesGravado = "TotalDeduccionesGravado";
            public const string TotalDeduccionesExento = "TotalDeduccionesExento";
            public const string TotalPercepcionesGravado = "TotalPercepcionesGravado";
            public const string TotalPercepcionesExento = "TotalPercepcionesExento";
            public const string OtrosPagosTimbradoNomina = "OtrosPagosTimbradoNomina";
            public const string TotalSueldos = "TotalSueldos";
            public const string SubsidioCausado = "SubsidioCausado";
            public const string TotalSeparacionIndemnizacion = "TotalSeparacionIndemnizacion";
            public const string MontoPagarIndeminazacion = "MontoPagarIndeminazacion";
            public const string ServicioPensionAlim = "ServicioPensionAlim";
            public const string Retenciones = "Retenciones";
            public const string HorasExtras = "HorasExtras";
            public const string CargasSociales = "CargasSociales";
            public const string OtrosPagos = "OtrosPagos";
            public const string TotalImporteGravado = "TotalImporteGravado";
            public const string TotalImporteExento = "TotalImporteExento";
            public const string Prenomina = "Prenomina";
        }
    }
}
