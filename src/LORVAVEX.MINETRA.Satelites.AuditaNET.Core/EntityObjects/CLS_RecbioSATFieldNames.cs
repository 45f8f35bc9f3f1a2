/*
 * Maps the name properties of the base CLS_ReciboInfo.FieldNames to SAT-side columns. The nested
 * DataBaseFieldNames class holds 104 string constants, and the class overrides 104 name
 * properties, one per constant and of the same name, each returning that constant. Code holding a
 * base-typed reference gets these names through virtual dispatch. Apart from Id and the Jubilacion
 * and Separacion groups, each value is the constant's own name with SAT appended.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Every property below uses override, so each name must be virtual or abstract in the base
    /// FieldNames; renaming a property on one side alone stops the build.
    /// </summary>
    public class CLS_RecbioSATFieldNames : Guardata.Core.EntityObjects.CLS_ReciboInfo.FieldNames
    {
        /// <summary>
        /// Named DataBaseFieldNames, plural, unlike the DataBaseFieldName classes of the sibling
        /// SAT mappings; new hides any inherited member of that name, and references must use this
        /// exact spelling.
        /// </summary>
        new public class DataBaseFieldNames
        {
            /// <summary>
            /// Id is the only constant without the SAT suffix; it keeps NUM_DOC, the same key
            /// column name used by CLS_GruposNombresSATFieldNames and
            /// CLS_RegistroComprobantesDescargados.
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// For the suffixed constants the value is usually the name plus SAT, so Series_Folios
            /// gives Series_FoliosSAT with the underscore kept.
            /// </summary>
            public const string Series_Folios = "Series_FoliosSAT";
            public const string IdOperation = "IdOperationSAT";
            public const string Serie = "SerieSAT";
            public const string Folio = "FolioSAT";
            public const string Sucursal = "SucursalSAT";
            public const string Moneda = "MonedaSAT";
            /// <summary>
            /// The lowercase d in TipodeCambio matches the overridden base member; C# names are
            /// case sensitive, so the constant and the override must keep this casing.
            /// </summary>
            public const string TipodeCambio = "TipodeCambioSAT";
            /// <summary>
            /// Version here is both the constant and the overridden property, giving VersionSAT;
            /// CLS_gMaestraSATFieldNames returns its VersionSAT through a property named
            /// VersionCFDI instead.
            /// </summary>
            public const string Version = "VersionSAT";
            public const string NoControl = "NoControlSAT";
            public const string RFC = "RFCSAT";
            public const string RazonSocial = "RazonSocialSAT";
            public const string Calle = "CalleSAT";
            public const string NoExterior = "NoExteriorSAT";
            public const string NoInterior = "NoInteriorSAT";
            public const string Referencia = "ReferenciaSAT";
            public const string Colonia = "ColoniaSAT";
            public const string Localidad = "LocalidadSAT";
            public const string Municipio = "MunicipioSAT";
            public const string Estado = "EstadoSAT";
            public const string Pais = "PaisSAT";
            public const string CodigoPostal = "CodigoPostalSAT";
            public const string Email = "EmailSAT";
            public const string Subtotal = "SubtotalSAT";
            public const string IVAImporte = "IVAImporteSAT";
            public const string Total = "TotalSAT";
            public const string RegistroPatronal = "RegistroPatronalSAT";
            public const string NumEmpleado = "NumEmpleadoSAT";
            public const string CURP = "CURPSAT";

            /// <summary>
            /// TipoRegimen and NumSeguridadSocial are set apart by blank lines but are mapped and
            /// overridden like the constants around them.
            /// </summary>
            public const string TipoRegimen = "TipoRegimenSAT";
            public const string NumSeguridadSocial = "NumSeguridadSocialSAT";


            /// <summary>
            /// The grouping by blank lines is only visual; the overrides below are not arranged by
            /// these groups.
            /// </summary>
            public const string FechaPago = "FechaPagoSAT";
            public const string FechaInicialPago = "FechaInicialPagoSAT";
            public const string FechaFinalPago = "FechaFinalPagoSAT";
            public const string NumDiasPagados = "NumDiasPagadosSAT";
            public const string Departamento = "DepartamentoSAT";
            public const string CLABE = "CLABESAT";
            public const string Banco = "BancoSAT";
            public const string FechaInicioRelLaboral = "FechaInicioRelLaboralSAT";
            public const string Antiguedad = "AntiguedadSAT";
            public const string Puesto = "PuestoSAT";
            public const string TipoContrato = "TipoContratoSAT";
            public const string TipoJornada = "TipoJornadaSAT";
            public const string PeriodicidadPago = "PeriodicidadPagoSAT";
            public const string SalarioBaseCotApor = "SalarioBaseCotAporSAT";
            public const string RiesgoPuesto = "RiesgoPuestoSAT";
            public const string SalarioDiarioIntegrado = "SalarioDiarioIntegradoSAT";


            /// <summary>
            /// This block runs to DeduccionImporte; every value in it ends in SAT, including the
            /// shortened Jub and Sep ones.
            /// </summary>
            public const string TipoMovimiento = "TipoMovimientoSAT";
            /// <summary>
            /// The underscore stays in the value, giving TipoPercepcion_DeduccionSAT, as with
            /// Series_Folios.
            /// </summary>
            public const string TipoPercepcion_Deduccion = "TipoPercepcion_DeduccionSAT";
            public const string Clave = "ClaveSAT";
            public const string Concepto = "ConceptoSAT";
            public const string ImporteGravado = "ImporteGravadoSAT";
            public const string ImporteExento = "ImporteExentoSAT";
            public const string DiasIncapacidad = "DiasIncapacidadSAT";
            public const string TipoIncapacidad = "TipoIncapacidadSAT";
            public const string DescuentoIncapacidad = "DescuentoIncapacidadSAT";
            public const string DiasHorasExtra = "DiasHorasExtraSAT";
            public const string TipoHorasExtra = "TipoHorasExtraSAT";
            public const string HorasExtra = "HorasExtraSAT";
            public const string ImportePagadoHorasExtra = "ImportePagadoHorasExtraSAT";
            /// <summary>
            /// Procesado, IdBitacora and ErrorMessage are mapped like the other values, giving
            /// ProcesadoSAT, IdBitacoraSAT and ErrorMessageSAT.
            /// </summary>
            public const string Procesado = "ProcesadoSAT";
            public const string IdBitacora = "IdBitacoraSAT";
            public const string ErrorMessage = "ErrorMessageSAT";
            public const string MetodoPago = "MetodoPagoSAT";
            public const string CondicionesDePago = "CondicionesDePagoSAT";
            public const string FormaPago = "FormaPagoSAT";
            public const string ClaveNomina = "ClaveNominaSAT";
            public const string ConceptoPago = "ConceptoPagoSAT";
            public const string ComprobanteId = "ComprobanteIdSAT";
            public const string ComprobanteBookId = "ComprobanteBookIdSAT";
            /// <summary>
            /// IsCanceled and IsInGuardata keep their Is prefix in the columns IsCanceledSAT and
            /// IsInGuardataSAT.
            /// </summary>
            public const string IsCanceled = "IsCanceledSAT";
            public const string IsInGuardata = "IsInGuardataSAT";
            public const string CuentaBancaria = "CuentaBancariaSAT";
            public const string TipoNomina = "TipoNominaSAT";
            public const string EmisorCurp = "EmisorCurpSAT";
            public const string RfcPatronOrigen = "RfcPatronOrigenSAT";
            public const string OrigenRecurso = "OrigenRecursoSAT";
            public const string MontoRecursoPropio = "MontoRecursoPropioSAT";
            public const string Sindicalizado = "SindicalizadoSAT";
            public const string ClaveEntFed = "ClaveEntFedSAT";
            public const string SubRFCLabora = "SubRFCLaboraSAT";
            public const string SubPorcentajeTiempo = "SubPorcentajeTiempoSAT";
            public const string AccionValorMercado = "AccionValorMercadoSAT";
            public const string AccionPrecioAlOtorgarse = "AccionPrecioAlOtorgarseSAT";
            /// <summary>
            /// The Jubilacion constants do not use their own names: the prefix is cut to Jub, so
            /// JubilacionMontoDiario gives JubMontoDiarioSAT, and a search for
            /// JubilacionMontoDiarioSAT finds no column.
            /// </summary>
            public const string JubilacionTotalPagado = "JubTotalPagadoSAT";
            /// <summary>
            /// The value JubTotalParcialidadSAT does not follow from the constant's name in either
            /// prefix or spelling, so it must be copied, not derived.
            /// </summary>
            public const string JubilacionTotalPacialidad = "JubTotalParcialidadSAT";
            public const string JubilacionMontoDiario = "JubMontoDiarioSAT";
            public const string JubilacionIngresoAcumulable = "JubIngresoAcumulableSAT";
            public const string JubilacionIngresoNoAcumulable = "JubIngresoNoAcumulableSAT";
            /// <summary>
            /// The Separacion constants follow the same pattern with Sep, so
            /// SeparacionNumAniosServicio gives SepNumAniosServicioSAT.
            /// </summary>
            public const string SeparacionTotalPagado = "SepTotalPagadoSAT";
            public const string SeparacionNumAniosServicio = "SepNumAniosServicioSAT";
            public const string SeparacionUltimoSueldoMensOrd = "SepUltimoSueldoMensOrdSAT";
            public const string SeparacionIngresoAcumulable = "SepIngresoAcumulableSAT";
            public const string SeparacionIngresoNoAcumulable = "SepIngresoNoAcumulableSAT";
            /// <summary>
            /// The OtroPago and Compensacion constants keep their full names, unlike Jub and Sep:
            /// OtroPagoSubsidioCausado gives OtroPagoSubsidioCausadoSAT.
            /// </summary>
            public const string TipoOtroPago = "TipoOtroPagoSAT";
            public const string OtroPagoClave = "OtroPagoClaveSAT";
            public const string OtroPagoConcepto = "OtroPagoConceptoSAT";
            public const string OtroPagoImporte = "OtroPagoImporteSAT";
            public const string OtroPagoSubsidioCausado = "OtroPagoSubsidioCausadoSAT";
            public const string CompensacionSaldoAFavor = "CompensacionSaldoAFavorSAT";
            public const string CompensacionAnio = "CompensacionAnioSAT";
            public const string CompensacionRemanenteSalFav = "CompensacionRemanenteSalFavSAT";
            /// <summary>
            /// ImporteMonetario and DeduccionImporte close the list; a new column needs a constant
            /// here plus a matching override, both named after the base property.
            /// </summary>
            public const string ImporteMonetario = "ImporteMonetarioSAT";
            public const string DeduccionImporte = "DeduccionImporteSAT";
        }

        /// <summary>
        /// From Antiguedad to Version the overrides run roughly alphabetically rather than in the
        /// constants' order; the order has no effect on behaviour.
        /// </summary>
        public override string Antiguedad { get { return DataBaseFieldNames.Antiguedad; } }
        public override string Banco { get { return DataBaseFieldNames.Banco; } }
        public override string Calle { get { return DataBaseFieldNames.Calle; } }
        public override string CLABE { get { return DataBaseFieldNames.CLABE; } }
        public override string Clave { get { return DataBaseFieldNames.Clave; } }
        public override string ClaveNomina { get { return DataBaseFieldNames.ClaveNomina; } }
        public override string CodigoPostal { get { return DataBaseFieldNames.CodigoPostal; } }
        public override string Colonia { get { return DataBaseFieldNames.Colonia; } }
        public override string ComprobanteBookId { get { return DataBaseFieldNames.ComprobanteBookId; } }
        public override string ComprobanteId { get { return DataBaseFieldNames.ComprobanteId; } }
        public override string Concepto { get { return DataBaseFieldNames.Concepto; } }
        public override string ConceptoPago { get { return DataBaseFieldNames.ConceptoPago; } }
        public override string CondicionesDePago { get { return DataBaseFieldNames.CondicionesDePago; } }
        public override string CURP { get { return DataBaseFieldNames.CURP; } }
        public override string Departamento { get { return DataBaseFieldNames.Departamento; } }
        public override string DescuentoIncapacidad { get { return DataBaseFieldNames.DescuentoIncapacidad; } }
        public override string DiasHorasExtra { get { return DataBaseFieldNames.DiasHorasExtra; } }
        public override string DiasIncapacidad { get { return DataBaseFieldNames.DiasIncapacidad; } }
        public override string Email { get { return DataBaseFieldNames.Email; } }
        public override string ErrorMessage { get { return DataBaseFieldNames.ErrorMessage; } }
        public override string Estado { get { return DataBaseFieldNames.Estado; } }
        public override string FechaFinalPago { get { return DataBaseFieldNames.FechaFinalPago; } }
        public override string FechaInicialPago { get { return DataBaseFieldNames.FechaInicialPago; } }
        public override string FechaInicioRelLaboral { get { return DataBaseFieldNames.FechaInicioRelLaboral; } }
        public override string FechaPago { get { return DataBaseFieldNames.FechaPago; } }
        public override string Folio { get { return DataBaseFieldNames.Folio; } }
        public override string FormaPago { get { return DataBaseFieldNames.FormaPago; } }
        public override string HorasExtra { get { return DataBaseFieldNames.HorasExtra; } }
        /// <summary>
        /// Id returns NUM_DOC, the one value in this class without SAT.
        /// </summary>
        public override string Id { get { return DataBaseFieldNames.Id; } }
        public override string IdBitacora { get { return DataBaseFieldNames.IdBitacora; } }
        public override string IdOperation { get { return DataBaseFieldNames.IdOperation; } }
        public override string ImporteExento { get { return DataBaseFieldNames.ImporteExento; } }
        public override string ImporteGravado { get { return DataBaseFieldNames.ImporteGravado; } }
        public override string ImportePagadoHorasExtra { get { return DataBaseFieldNames.ImportePagadoHorasExtra; } }
        public override string IsCanceled { get { return DataBaseFieldNames.IsCanceled; } }
        public override string IsInGuardata { get { return DataBaseFieldNames.IsInGuardata; } }
        public override string IVAImporte { get { return DataBaseFieldNames.IVAImporte; } }
        public override string Localidad { get { return DataBaseFieldNames.Localidad; } }
        public override string MetodoPago { get { return DataBaseFieldNames.MetodoPago; } }
        public override string Moneda { get { return DataBaseFieldNames.Moneda; } }
        public override string Municipio { get { return DataBaseFieldNames.Municipio; } }
        public override string NoControl { get { return DataBaseFieldNames.NoControl; } }
        public override string NoExterior { get { return DataBaseFieldNames.NoExterior; } }
        public override string NoInterior { get { return DataBaseFieldNames.NoInterior; } }
        public override string NumDiasPagados { get { return DataBaseFieldNames.NumDiasPagados; } }
        /// <summary>
        /// NumSeguridadSocial sits ahead of NumEmpleado here, one place where the listing strays
        /// from alphabetical order.
        /// </summary>
        public override string NumSeguridadSocial { get { return DataBaseFieldNames.NumSeguridadSocial; } }
        public override string NumEmpleado { get { return DataBaseFieldNames.NumEmpleado; } }
        public override string Pais { get { return DataBaseFieldNames.Pais; } }
        public override string PeriodicidadPago { get { return DataBaseFieldNames.PeriodicidadPago; } }
        public override string Procesado { get { return DataBaseFieldNames.Procesado; } }
        public override string Puesto { get { return DataBaseFieldNames.Puesto; } }
        public override string RazonSocial { get { return DataBaseFieldNames.RazonSocial; } }
        public override string Referencia { get { return DataBaseFieldNames.Referencia; } }
        public override string RegistroPatronal { get { return DataBaseFieldNames.RegistroPatronal; } }
        public override string RFC { get { return DataBaseFieldNames.RFC; } }
        public override string RiesgoPuesto { get { return DataBaseFieldNames.RiesgoPuesto; } }
        public override string SalarioBaseCotApor { get { return DataBaseFieldNames.SalarioBaseCotApor; } }
        public override string SalarioDiarioIntegrado { get { return DataBaseFieldNames.SalarioDiarioIntegrado; } }
        public override string Serie { get { return DataBaseFieldNames.Serie; } }
        public override string Series_Folios { get { return DataBaseFieldNames.Series_Folios; } }
        public override string Subtotal { get { return DataBaseFieldNames.Subtotal; } }
        public override string Sucursal { get { return DataBaseFieldNames.Sucursal; } }
        public override string TipoContrato { get { return DataBaseFieldNames.TipoContrato; } }
        public override string TipodeCambio { get { return DataBaseFieldNames.TipodeCambio; } }
        public override string TipoHorasExtra { get { return DataBaseFieldNames.TipoHorasExtra; } }
        public override string TipoIncapacidad { get { return DataBaseFieldNames.TipoIncapacidad; } }
        public override string TipoJornada { get { return DataBaseFieldNames.TipoJornada; } }
        public override string TipoMovimiento { get { return DataBaseFieldNames.TipoMovimiento; } }
        public override string TipoPercepcion_Deduccion { get { return DataBaseFieldNames.TipoPercepcion_Deduccion; } }
        public override string TipoRegimen { get { return DataBaseFieldNames.TipoRegimen; } }
        public override string Total { get { return DataBaseFieldNames.Total; } }
        /// <summary>
        /// Version ends the sorted run and returns VersionSAT.
        /// </summary>
        public override string Version { get { return DataBaseFieldNames.Version; } }
        /// <summary>
        /// From here the overrides follow the declaration order of the constants from
        /// CuentaBancaria onward.
        /// </summary>
        public override string CuentaBancaria { get { return DataBaseFieldNames.CuentaBancaria; } }
        public override string TipoNomina { get { return DataBaseFieldNames.TipoNomina; } }
        public override string EmisorCurp { get { return DataBaseFieldNames.EmisorCurp; } }
        public override string RfcPatronOrigen { get { return DataBaseFieldNames.RfcPatronOrigen; } }
        public override string OrigenRecurso { get { return DataBaseFieldNames.OrigenRecurso; } }
        public override string MontoRecursoPropio { get { return DataBaseFieldNames.MontoRecursoPropio; } }
        public override string Sindicalizado { get { return DataBaseFieldNames.Sindicalizado; } }
        public override string ClaveEntFed { get { return DataBaseFieldNames.ClaveEntFed; } }
        public override string SubRFCLabora { get { return DataBaseFieldNames.SubRFCLabora; } }
        public override string SubPorcentajeTiempo { get { return DataBaseFieldNames.SubPorcentajeTiempo; } }
        public override string AccionValorMercado { get { return DataBaseFieldNames.AccionValorMercado; } }
        public override string AccionPrecioAlOtorgarse { get { return DataBaseFieldNames.AccionPrecioAlOtorgarse; } }
        /// <summary>
        /// The Jubilacion overrides keep the long names as property names, while the values they
        /// return use the short Jub prefix.
        /// </summary>
        public override string JubilacionTotalPagado { get { return DataBaseFieldNames.JubilacionTotalPagado; } }
        /// <summary>
        /// Property and constant both use the JubilacionTotalPacialidad spelling; the column it
        /// returns is JubTotalParcialidadSAT.
        /// </summary>
        public override string JubilacionTotalPacialidad { get { return DataBaseFieldNames.JubilacionTotalPacialidad; } }
        public override string JubilacionMontoDiario { get { return DataBaseFieldNames.JubilacionMontoDiario; } }
        public override string JubilacionIngresoAcumulable { get { return DataBaseFieldNames.JubilacionIngresoAcumulable; } }
        public override string JubilacionIngresoNoAcumulable { get { return DataBaseFieldNames.JubilacionIngresoNoAcumulable; } }
        /// <summary>
        /// The Separacion overrides likewise return Sep-prefixed columns, so SeparacionTotalPagado
        /// gives SepTotalPagadoSAT.
        /// </summary>
        public override string SeparacionTotalPagado { get { return DataBaseFieldNames.SeparacionTotalPagado; } }
        public override string SeparacionNumAniosServicio { get { return DataBaseFieldNames.SeparacionNumAniosServicio; } }
        public override string SeparacionUltimoSueldoMensOrd { get { return DataBaseFieldNames.SeparacionUltimoSueldoMensOrd; } }
        public override string SeparacionIngresoAcumulable { get { return DataBaseFieldNames.SeparacionIngresoAcumulable; } }
        public override string SeparacionIngresoNoAcumulable { get { return DataBaseFieldNames.SeparacionIngresoNoAcumulable; } }
        /// <summary>
        /// TipoOtroPago and the OtroPago overrides return their own names with SAT, such as
        /// OtroPagoImporteSAT.
        /// </summary>
        public override string TipoOtroPago { get { return DataBaseFieldNames.TipoOtroPago; } }
        public override string OtroPagoClave { get { return DataBaseFieldNames.OtroPagoClave; } }
        public override string OtroPagoConcepto { get { return DataBaseFieldNames.OtroPagoConcepto; } }
        public override string OtroPagoImporte { get { return DataBaseFieldNames.OtroPagoImporte; } }
        public override string OtroPagoSubsidioCausado { get { return DataBaseFieldNames.OtroPagoSubsidioCausado; } }
        /// <summary>
        /// The Compensacion overrides follow the same rule, so CompensacionRemanenteSalFav returns
        /// CompensacionRemanenteSalFavSAT.
        /// </summary>
        public override string CompensacionSaldoAFavor { get { return DataBaseFieldNames.CompensacionSaldoAFavor; } }
        public override string CompensacionAnio { get { return DataBaseFieldNames.CompensacionAnio; } }
        public override string CompensacionRemanenteSalFav { get { return DataBaseFieldNames.CompensacionRemanenteSalFav; } }
        public override string ImporteMonetario { get { return DataBaseFieldNames.ImporteMonetario; } }
        /// <summary>
        /// Last of the 104 overrides; a constant with no override here is not seen by code that
        /// reads names through the base FieldNames type.
        /// </summary>
        public override string DeduccionImporte { get { return DataBaseFieldNames.DeduccionImporte; } }
    }
}
