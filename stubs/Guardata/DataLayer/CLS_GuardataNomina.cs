// Helper of the replacements for the maker's Guardata.Core data and business layers (stubs/Guardata): not a type of the
// maker's libraries; internal. The payroll receipt (recibo de nómina) of a CFDI as book rows: one header row (the receipt)
// and one movement row per percepción, deducción, otro pago and incapacidad (TipoMovimiento P / D / O / I), with the
// receipt book's column names (CLS_ReciboInfo.FieldNames, plus a suffix for a satellite's book) and the values of the
// CFDLib payroll 1.1 / 1.2 complement and of the CFDI.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using Nomina11 = CFDLib.Entities;
using Nomina12 = CFDLib.Entities.Complementos.Nomina12;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    internal sealed class CLS_GuardataNomina
    {
        private readonly CLS_ReciboInfo.FieldNames f;
        private readonly string suffix;

        private CLS_GuardataNomina(CLS_ReciboInfo.FieldNames FieldNames, string Suffix)
        {
            f = FieldNames ?? new CLS_ReciboInfo.FieldNames();
            suffix = Suffix ?? string.Empty;
        }

        internal string Version { get; private set; }
        internal string ClaveNomina { get; private set; }
        internal List<KeyValuePair<string, object>> Header { get; } = new List<KeyValuePair<string, object>>();
        internal List<List<KeyValuePair<string, object>>> Movimientos { get; } = new List<List<KeyValuePair<string, object>>>();

        #region Building

        /// <summary>The receipt of the payroll complement of a CFDI (1.2 when present, else 1.1); null when it has none.</summary>
        internal static CLS_GuardataNomina FromComprobante(cfdv3_2.Comprobante Comprobante, string UUID, CLS_ReciboInfo.FieldNames FieldNames, string Suffix)
        {
            var any = Comprobante == null || Comprobante.Complemento == null ? null : Comprobante.Complemento.Any;
            Nomina12.NominaEntity n12 = Nomina12.NominaEntity.FromComplemento(any).FirstOrDefault();
            if (n12 != null) return From12(n12, Comprobante, UUID, FieldNames, Suffix);
            Nomina11.NominaEntity n11 = Nomina11.NominaEntity.FromComplemento(any);
            return n11 == null ? null : From11(n11, Comprobante, UUID, FieldNames, Suffix);
        }

        internal static CLS_GuardataNomina From11(Nomina11.NominaEntity n, cfdv3_2.Comprobante c, string UUID, CLS_ReciboInfo.FieldNames FieldNames, string Suffix)
        {
            var r = new CLS_GuardataNomina(FieldNames, Suffix) { Version = string.IsNullOrEmpty(n.Version) ? "1.1" : n.Version };
            decimal percepciones = n.PercepcionesEntity == null ? 0 : n.PercepcionesEntity.TotalGravado + n.PercepcionesEntity.TotalExento;
            decimal deducciones = n.DeduccionesEntity == null ? 0 : n.DeduccionesEntity.TotalGravado + n.DeduccionesEntity.TotalExento;
            r.Comprobante(c, UUID, n.NumEmpleado, n.FechaInicialPago, n.FechaFinalPago, percepciones, percepciones - deducciones);
            r.Add(r.f.Version, r.Version); r.Add(r.f.RegistroPatronal, n.RegistroPatronal); r.Add(r.f.NumEmpleado, n.NumEmpleado);
            r.Add(r.f.CURP, n.Curp); r.Add(r.f.TipoRegimen, n.TipoRegimen); r.Add(r.f.NumSeguridadSocial, n.NumSeguridadSocial);
            r.Add(r.f.FechaPago, n.FechaPago); r.Add(r.f.FechaInicialPago, n.FechaInicialPago); r.Add(r.f.FechaFinalPago, n.FechaFinalPago);
            r.Add(r.f.NumDiasPagados, n.NumDiasPagados); r.Add(r.f.Departamento, n.Departamento); r.Add(r.f.CLABE, n.Clabe);
            r.Add(r.f.Banco, n.Banco); r.Add(r.f.FechaInicioRelLaboral, n.FechaInicioRelLaboral); r.Add(r.f.Antiguedad, n.Antiguedad);
            r.Add(r.f.Puesto, n.Puesto); r.Add(r.f.TipoContrato, n.TipoContrato); r.Add(r.f.TipoJornada, n.TipoJornada);
            r.Add(r.f.PeriodicidadPago, n.PeriodicidadPago); r.Add(r.f.SalarioBaseCotApor, n.SalarioBaseCotApoor);
            r.Add(r.f.RiesgoPuesto, n.RiesgoPuesto); r.Add(r.f.SalarioDiarioIntegrado, n.SalarioDiarioIntegrado);
            if (n.PercepcionesEntity != null)
                foreach (var p in n.PercepcionesEntity.Percepcion)
                    r.Movimiento("Percepcion", p.TipoPercepcion, p.Clave, p.Concepto, p.ImporteGravado, p.ImporteExento);
            if (n.DeduccionesEntity != null)
                foreach (var d in n.DeduccionesEntity.Deduccion)
                    r.Movimiento("Deduccion", d.TipoDeduccion, d.Clave, d.Concepto, d.ImporteGravado, d.ImporteExento);
            return r;
        }

        internal static CLS_GuardataNomina From12(Nomina12.NominaEntity n, cfdv3_2.Comprobante c, string UUID, CLS_ReciboInfo.FieldNames FieldNames, string Suffix)
        {
            var r = new CLS_GuardataNomina(FieldNames, Suffix) { Version = string.IsNullOrEmpty(n.Version) ? "1.2" : n.Version };
            var e = n.Emisor;
            var rc = n.Receptor;
            r.Comprobante(c, UUID, rc == null ? null : rc.NumEmpleado, n.FechaInicialPago, n.FechaFinalPago,
                n.TotalPercepciones + n.TotalOtrosPagos, n.TotalPercepciones - n.TotalDeducciones + n.TotalOtrosPagos);
            r.Add(r.f.Version, r.Version); r.Add(r.f.TipoNomina, n.TipoNomina); r.Add(r.f.FechaPago, n.FechaPago);
            r.Add(r.f.FechaInicialPago, n.FechaInicialPago); r.Add(r.f.FechaFinalPago, n.FechaFinalPago); r.Add(r.f.NumDiasPagados, n.NumDiasPagados);
            if (e != null)
            {
                r.Add(r.f.EmisorCurp, e.Curp); r.Add(r.f.RegistroPatronal, e.RegistroPatronal); r.Add(r.f.RfcPatronOrigen, e.RfcPatronOrigen);
                if (e.EntidadSNCF != null) { r.Add(r.f.OrigenRecurso, e.EntidadSNCF.OrigenRecurso); r.Add(r.f.MontoRecursoPropio, e.EntidadSNCF.MontoRecursoPropio); }
            }
            if (rc != null)
            {
                r.Add(r.f.CURP, rc.Curp); r.Add(r.f.NumSeguridadSocial, rc.NumSeguridadSocial); r.Add(r.f.FechaInicioRelLaboral, rc.FechaInicioRelLaboral);
                r.Add(r.f.Antiguedad, rc.Antigüedad); r.Add(r.f.TipoContrato, rc.TipoContrato); r.Add(r.f.Sindicalizado, rc.Sindicalizado);
                r.Add(r.f.TipoJornada, rc.TipoJornada); r.Add(r.f.TipoRegimen, rc.TipoRegimen); r.Add(r.f.NumEmpleado, rc.NumEmpleado);
                r.Add(r.f.Departamento, rc.Departamento); r.Add(r.f.Puesto, rc.Puesto); r.Add(r.f.RiesgoPuesto, rc.RiesgoPuesto);
                r.Add(r.f.PeriodicidadPago, rc.PeriodicidadPago); r.Add(r.f.Banco, rc.Banco); r.Add(r.f.CuentaBancaria, rc.CuentaBancaria);
                r.Add(r.f.SalarioBaseCotApor, rc.SalarioBaseCotApor); r.Add(r.f.SalarioDiarioIntegrado, rc.SalarioDiarioIntegrado);
                r.Add(r.f.ClaveEntFed, rc.ClaveEntFed);
                var sub = rc.SubContratacion == null ? null : rc.SubContratacion.FirstOrDefault();
                if (sub != null) { r.Add(r.f.SubRFCLabora, sub.RfcLabora); r.Add(r.f.SubPorcentajeTiempo, sub.PorcentajeTiempo); }
            }
            if (n.Percepciones != null)
                foreach (var p in n.Percepciones.Percepcion)
                {
                    var m = r.Movimiento("Percepcion", p.TipoPercepcion, p.Clave, p.Concepto, p.ImporteGravado, p.ImporteExento);
                    var h = p.HorasExtra == null ? null : p.HorasExtra.FirstOrDefault();
                    if (h != null)
                    {
                        r.Add(m, r.f.DiasHorasExtra, h.Dias); r.Add(m, r.f.TipoHorasExtra, h.TipoHoras);
                        r.Add(m, r.f.HorasExtra, h.HorasExtra); r.Add(m, r.f.ImportePagadoHorasExtra, h.ImportePagado);
                    }
                }
            if (n.Deducciones != null)
                foreach (var d in n.Deducciones.Deduccion)
                    r.Add(r.Movimiento("Deduccion", d.TipoDeduccion, d.Clave, d.Concepto, d.Importe, 0m), r.f.DeduccionImporte, d.Importe);
            if (n.OtrosPagos != null)
                foreach (var o in n.OtrosPagos)
                {
                    var m = r.Movimiento("OtroPago", o.TipoOtroPago, o.Clave, o.Concepto, 0m, o.Importe);
                    r.Add(m, r.f.TipoOtroPago, o.TipoOtroPago); r.Add(m, r.f.OtroPagoClave, o.Clave);
                    r.Add(m, r.f.OtroPagoConcepto, o.Concepto); r.Add(m, r.f.OtroPagoImporte, o.Importe);
                    if (o.SubsidioAlEmpleo != null) r.Add(m, r.f.OtroPagoSubsidioCausado, o.SubsidioAlEmpleo.SubsidioCausado);
                    if (o.CompensacionSaldosAFavor != null)
                    {
                        r.Add(m, r.f.CompensacionSaldoAFavor, o.CompensacionSaldosAFavor.SaldoAFavor);
                        r.Add(m, r.f.CompensacionAnio, o.CompensacionSaldosAFavor.Año);
                        r.Add(m, r.f.CompensacionRemanenteSalFav, o.CompensacionSaldosAFavor.RemanenteSalFav);
                    }
                }
            if (n.Incapacidades != null)
                foreach (var i in n.Incapacidades)
                {
                    var m = r.Movimiento("Incapacidad", i.TipoIncapacidad, i.TipoIncapacidad, "Incapacidad", 0m, 0m);
                    r.Add(m, r.f.DiasIncapacidad, i.DiasIncapacidad); r.Add(m, r.f.TipoIncapacidad, i.TipoIncapacidad);
                    r.Add(m, r.f.DescuentoIncapacidad, i.ImporteMonetario); r.Add(m, r.f.ImporteMonetario, i.ImporteMonetario);
                }
            return r;
        }

        /// <summary>The CFDI's values of the receipt and its key (ClaveNomina: receiver RFC, employee number, period, UUID, concept).</summary>
        private void Comprobante(cfdv3_2.Comprobante c, string UUID, string NumEmpleado, DateTime Inicial, DateTime Final, decimal Subtotal, decimal Total)
        {
            c = c ?? new cfdv3_2.Comprobante();
            string rfc = c.Receptor == null ? null : c.Receptor.rfc;
            string concepto = c.Conceptos != null && c.Conceptos.Count > 0 ? c.Conceptos[0].descripcion : null;
            ClaveNomina = string.Format("{0}{1}{2}{3}{4}{5}", rfc, NumEmpleado, Inicial.ToString("yyyyMMdd"), Final.ToString("yyyyMMdd"),
                (UUID ?? string.Empty).Replace("-", ""), (concepto ?? string.Empty).Replace(" ", ""));
            Add(f.ClaveNomina, ClaveNomina); Add(f.Series_Folios, c.serie + c.folio); Add(f.Serie, c.serie); Add(f.Folio, c.folio);
            Add(f.Moneda, c.Moneda); Add(f.TipodeCambio, c.TipoCambio); Add(f.MetodoPago, c.metodoDePago);
            Add(f.CondicionesDePago, c.condicionesDePago); Add(f.FormaPago, c.formaDePago); Add(f.RFC, rfc);
            Add(f.RazonSocial, c.Receptor == null ? null : c.Receptor.nombre); Add(f.ConceptoPago, concepto);
            Add(f.Subtotal, Subtotal); Add(f.Total, Total); Add(f.ErrorMessage, "Importado OK"); Add(f.IsInGuardata, 1);
            var d = c.Receptor == null ? null : c.Receptor.Domicilio;
            if (d != null)
            {
                Add(f.Calle, d.calle); Add(f.NoExterior, d.noExterior); Add(f.NoInterior, d.noInterior); Add(f.Colonia, d.colonia);
                Add(f.Localidad, d.localidad); Add(f.Municipio, d.municipio); Add(f.Estado, d.estado); Add(f.Pais, d.pais);
                Add(f.CodigoPostal, d.codigoPostal);
            }
        }

        private List<KeyValuePair<string, object>> Movimiento(string Tipo, string TipoSAT, string Clave, string Concepto, decimal Gravado, decimal Exento)
        {
            var m = new List<KeyValuePair<string, object>>();
            Add(m, f.TipoMovimiento, Tipo); Add(m, f.TipoPercepcion_Deduccion, TipoSAT); Add(m, f.Clave, Clave);
            Add(m, f.Concepto, Concepto); Add(m, f.ImporteGravado, Gravado); Add(m, f.ImporteExento, Exento);
            Movimientos.Add(m);
            return m;
        }

        private void Add(string Field, object Value)
        {
            Add(Header, Field, Value);
        }

        private void Add(List<KeyValuePair<string, object>> Row, string Field, object Value)
        {
            if (Value is DateTime && ((DateTime)Value).Year < 1753) Value = null;
            Row.Add(new KeyValuePair<string, object>(Field + suffix, Value));
        }

        #endregion

        /// <summary>The receipt as one table: a row per movement (header values repeated), or the header alone.</summary>
        internal DataTable ToTable()
        {
            var table = new DataTable();
            var rows = Movimientos.Count == 0 ? new List<List<KeyValuePair<string, object>>> { new List<KeyValuePair<string, object>>() } : Movimientos;
            foreach (var pair in Header.Concat(rows.SelectMany(r => r)))
                if (!table.Columns.Contains(pair.Key)) table.Columns.Add(pair.Key, typeof(object));
            foreach (var row in rows)
            {
                DataRow dataRow = table.NewRow();
                foreach (var pair in Header.Concat(row))
                    dataRow[pair.Key] = pair.Value ?? DBNull.Value;
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
