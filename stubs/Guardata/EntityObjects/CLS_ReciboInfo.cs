// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ReciboInfo,
// the payroll receipt (recibo de nómina); AuditaNET only uses its column names.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_RecbioSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: payroll receipt (recibo de nómina); AuditaNET only uses its column names.</summary>
    public class CLS_ReciboInfo
    {
        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string AccionPrecioAlOtorgarse { get { return "AccionPrecioAlOtorgarse"; } }
            public virtual string AccionValorMercado { get { return "AccionValorMercado"; } }
            public virtual string Antiguedad { get { return "Antiguedad"; } }
            public virtual string Banco { get { return "Banco"; } }
            public virtual string Calle { get { return "Calle"; } }
            public virtual string CLABE { get { return "CLABE"; } }
            public virtual string Clave { get { return "Clave"; } }
            public virtual string ClaveEntFed { get { return "ClaveEntFed"; } }
            public virtual string ClaveNomina { get { return "ClaveNomina"; } }
            public virtual string CodigoPostal { get { return "CodigoPostal"; } }
            public virtual string Colonia { get { return "Colonia"; } }
            public virtual string CompensacionAnio { get { return "CompensacionAnio"; } }
            public virtual string CompensacionRemanenteSalFav { get { return "CompensacionRemanenteSalFav"; } }
            public virtual string CompensacionSaldoAFavor { get { return "CompensacionSaldoAFavor"; } }
            public virtual string ComprobanteBookId { get { return "ComprobanteBookId"; } }
            public virtual string ComprobanteId { get { return "ComprobanteId"; } }
            public virtual string Concepto { get { return "Concepto"; } }
            public virtual string ConceptoPago { get { return "ConceptoPago"; } }
            public virtual string CondicionesDePago { get { return "CondicionesDePago"; } }
            public virtual string CuentaBancaria { get { return "CuentaBancaria"; } }
            public virtual string CURP { get { return "CURP"; } }
            public virtual string DeduccionImporte { get { return "DeduccionImporte"; } }
            public virtual string Departamento { get { return "Departamento"; } }
            public virtual string DescuentoIncapacidad { get { return "DescuentoIncapacidad"; } }
            public virtual string DiasHorasExtra { get { return "DiasHorasExtra"; } }
            public virtual string DiasIncapacidad { get { return "DiasIncapacidad"; } }
            public virtual string Email { get { return "Email"; } }
            public virtual string EmisorCurp { get { return "EmisorCurp"; } }
            public virtual string ErrorMessage { get { return "ErrorMessage"; } }
            public virtual string Estado { get { return "Estado"; } }
            public virtual string FechaFinalPago { get { return "FechaFinalPago"; } }
            public virtual string FechaInicialPago { get { return "FechaInicialPago"; } }
            public virtual string FechaInicioRelLaboral { get { return "FechaInicioRelLaboral"; } }
            public virtual string FechaPago { get { return "FechaPago"; } }
            public virtual string Folio { get { return "Folio"; } }
            public virtual string FormaPago { get { return "FormaPago"; } }
            public virtual string HorasExtra { get { return "HorasExtra"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string IdBitacora { get { return "IdBitacora"; } }
            public virtual string IdOperation { get { return "IdOperation"; } }
            public virtual string ImporteExento { get { return "ImporteExento"; } }
            public virtual string ImporteGravado { get { return "ImporteGravado"; } }
            public virtual string ImporteMonetario { get { return "ImporteMonetario"; } }
            public virtual string ImportePagadoHorasExtra { get { return "ImportePagadoHorasExtra"; } }
            public virtual string IsCanceled { get { return "IsCanceled"; } }
            public virtual string IsInGuardata { get { return "IsInGuardata"; } }
            public virtual string IVAImporte { get { return "IVAImporte"; } }
            public virtual string JubilacionIngresoAcumulable { get { return "JubilacionIngresoAcumulable"; } }
            public virtual string JubilacionIngresoNoAcumulable { get { return "JubilacionIngresoNoAcumulable"; } }
            public virtual string JubilacionMontoDiario { get { return "JubilacionMontoDiario"; } }
            public virtual string JubilacionTotalPacialidad { get { return "JubilacionTotalPacialidad"; } }
            public virtual string JubilacionTotalPagado { get { return "JubilacionTotalPagado"; } }
            public virtual string Localidad { get { return "Localidad"; } }
            public virtual string MetodoPago { get { return "MetodoPago"; } }
            public virtual string Moneda { get { return "Moneda"; } }
            public virtual string MontoRecursoPropio { get { return "MontoRecursoPropio"; } }
            public virtual string Municipio { get { return "Municipio"; } }
            public virtual string NoControl { get { return "NoControl"; } }
            public virtual string NoExterior { get { return "NoExterior"; } }
            public virtual string NoInterior { get { return "NoInterior"; } }
            public virtual string NumDiasPagados { get { return "NumDiasPagados"; } }
            public virtual string NumEmpleado { get { return "NumEmpleado"; } }
            public virtual string NumSeguridadSocial { get { return "NumSeguridadSocial"; } }
            public virtual string OrigenRecurso { get { return "OrigenRecurso"; } }
            public virtual string OtroPagoClave { get { return "OtroPagoClave"; } }
            public virtual string OtroPagoConcepto { get { return "OtroPagoConcepto"; } }
            public virtual string OtroPagoImporte { get { return "OtroPagoImporte"; } }
            public virtual string OtroPagoSubsidioCausado { get { return "OtroPagoSubsidioCausado"; } }
            public virtual string Pais { get { return "Pais"; } }
            public virtual string PeriodicidadPago { get { return "PeriodicidadPago"; } }
            public virtual string Procesado { get { return "Procesado"; } }
            public virtual string Puesto { get { return "Puesto"; } }
            public virtual string RazonSocial { get { return "RazonSocial"; } }
            public virtual string Referencia { get { return "Referencia"; } }
            public virtual string RegistroPatronal { get { return "RegistroPatronal"; } }
            public virtual string RFC { get { return "RFC"; } }
            public virtual string RfcPatronOrigen { get { return "RfcPatronOrigen"; } }
            public virtual string RiesgoPuesto { get { return "RiesgoPuesto"; } }
            public virtual string SalarioBaseCotApor { get { return "SalarioBaseCotApor"; } }
            public virtual string SalarioDiarioIntegrado { get { return "SalarioDiarioIntegrado"; } }
            public virtual string SeparacionIngresoAcumulable { get { return "SeparacionIngresoAcumulable"; } }
            public virtual string SeparacionIngresoNoAcumulable { get { return "SeparacionIngresoNoAcumulable"; } }
            public virtual string SeparacionNumAniosServicio { get { return "SeparacionNumAniosServicio"; } }
            public virtual string SeparacionTotalPagado { get { return "SeparacionTotalPagado"; } }
            public virtual string SeparacionUltimoSueldoMensOrd { get { return "SeparacionUltimoSueldoMensOrd"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string Series_Folios { get { return "Series_Folios"; } }
            public virtual string Sindicalizado { get { return "Sindicalizado"; } }
            public virtual string SubPorcentajeTiempo { get { return "SubPorcentajeTiempo"; } }
            public virtual string SubRFCLabora { get { return "SubRFCLabora"; } }
            public virtual string Subtotal { get { return "Subtotal"; } }
            public virtual string Sucursal { get { return "Sucursal"; } }
            public virtual string TipoContrato { get { return "TipoContrato"; } }
            public virtual string TipodeCambio { get { return "TipodeCambio"; } }
            public virtual string TipoHorasExtra { get { return "TipoHorasExtra"; } }
            public virtual string TipoIncapacidad { get { return "TipoIncapacidad"; } }
            public virtual string TipoJornada { get { return "TipoJornada"; } }
            public virtual string TipoMovimiento { get { return "TipoMovimiento"; } }
            public virtual string TipoNomina { get { return "TipoNomina"; } }
            public virtual string TipoOtroPago { get { return "TipoOtroPago"; } }
            public virtual string TipoPercepcion_Deduccion { get { return "TipoPercepcion_Deduccion"; } }
            public virtual string TipoRegimen { get { return "TipoRegimen"; } }
            public virtual string Total { get { return "Total"; } }
            public virtual string Version { get { return "Version"; } }
        }
    }
}
