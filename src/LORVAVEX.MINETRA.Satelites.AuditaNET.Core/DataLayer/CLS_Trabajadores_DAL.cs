namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_Trabajadores_DAL
    {
        public string GetConsultaReporteTrabajadores()
        {
            string sql = $@"
SELECT
    TRB.IDCONFIGURACION AS '{CLS_TrabajadoresInfo.FieldNames.IdConfiguracion}',
    TRB.TrabajadorId AS '{CLS_TrabajadoresInfo.FieldNames.TrabajadorId}',
    TRB.Usuario AS '{CLS_TrabajadoresInfo.FieldNames.Usuario}',
    TRB.NumeroEmpleado AS '{CLS_TrabajadoresInfo.FieldNames.NumeroEmpleado}',
    TRB.RFC AS '{CLS_TrabajadoresInfo.FieldNames.RFC}',
    TRB.CURP AS '{CLS_TrabajadoresInfo.FieldNames.CURP}',
    TRB.Nombre AS '{CLS_TrabajadoresInfo.FieldNames.Nombre}',
    TRB.IdTipoContratoSATCXC AS '{CLS_TrabajadoresInfo.FieldNames.IdTipoContratoSATCXC}',
    TRB.IdTipoJornadaSATCXC AS '{CLS_TrabajadoresInfo.FieldNames.IdTipoJornadaSATCXC}',
    TRB.IdTipoRegimenSATCXC AS '{CLS_TrabajadoresInfo.FieldNames.IdTipoRegimenSATCXC}',
    TRB.IdPuestoSATCXC AS '{CLS_TrabajadoresInfo.FieldNames.IdPuestoSATCXC}',
    TRB.Cuentabancaria AS '{CLS_TrabajadoresInfo.FieldNames.Cuentabancaria}',
    TRB.Departamento AS '{CLS_TrabajadoresInfo.FieldNames.Departamento}',
    TRB.Domicilio AS '{CLS_TrabajadoresInfo.FieldNames.Domicilio}',
    TRB.EntidadFederativa AS '{CLS_TrabajadoresInfo.FieldNames.EntidadFederativa}',
    TRB.Pais AS '{CLS_TrabajadoresInfo.FieldNames.Pais}',
    TRB.Banco AS '{CLS_TrabajadoresInfo.FieldNames.Banco}',
    TRB.FechaNacimiento AS '{CLS_TrabajadoresInfo.FieldNames.FechaNacimiento}',
    TRB.FechaAltaLaboral AS '{CLS_TrabajadoresInfo.FieldNames.FechaAltaLaboral}',
    TRB.Email AS '{CLS_TrabajadoresInfo.FieldNames.Email}',
    TRB.Telefono AS '{CLS_TrabajadoresInfo.FieldNames.Telefono}',
    TRB.EstadoId AS '{CLS_TrabajadoresInfo.FieldNames.EstadoId}',
    TRB.EsSindicalizado AS '{CLS_TrabajadoresInfo.FieldNames.EsSindicalizado}',
    TRB.RiesgoPuestoId AS '{CLS_TrabajadoresInfo.FieldNames.RiesgoPuestoId}',
    TRB.PorTercero AS '{CLS_TrabajadoresInfo.FieldNames.PorTercero}',
    TRB.RfcTercero AS '{CLS_TrabajadoresInfo.FieldNames.RfcTercero}',
    TRB.NombreTercero AS '{CLS_TrabajadoresInfo.FieldNames.NombreTercero}',
    TRB.RegimenContratacionId AS '{CLS_TrabajadoresInfo.FieldNames.RegimenContratacionId}'
FROM
    {CLS_TrabajadoresInfo.TableName} TRB
ORDER BY
    TRB.Nombre";

            return sql;
        }

        public string GetConsultaReporteNominaXTrabajador()
        {
            string sql = $@"
SELECT 
    p.IdCFDI AS '{CLS_PagosInfo.FieldNames.IdCFDI}',
    s.Satcancelado AS '{CLS_PagosInfo.FieldNames.Satcancelado}',
    t.TipoNomina AS '{CLS_PagosInfo.FieldNames.TipoNomina}',
    s.UUID AS '{CLS_PagosInfo.FieldNames.UUID}',
    s.fechatimbrado AS '{CLS_PagosInfo.FieldNames.FechaTimbrado}',
    p.FechaPago AS '{CLS_PagosInfo.FieldNames.FechaPago}',
    p.FechaInicioPago AS '{CLS_PagosInfo.FieldNames.FechaInicioPago}',
    p.FechaFinalPago AS '{CLS_PagosInfo.FieldNames.FechaFinalPago}',
    p.Antiguedad AS '{CLS_PagosInfo.FieldNames.Antiguedad}',
    p.Fecha AS '{CLS_PagosInfo.FieldNames.Fecha}',
    p.NumeroPago AS '{CLS_PagosInfo.FieldNames.NumeroPago}',
    p.Cuenta AS '{CLS_PagosInfo.FieldNames.Cuenta}',
    p.UnidadPago AS '{CLS_PagosInfo.FieldNames.UnidadPago}',
    p.DiasPagados AS '{CLS_PagosInfo.FieldNames.DiasPagados}',
    p.HorasPagadas AS '{CLS_PagosInfo.FieldNames.HorasPagadas}',
    p.TipoPago AS '{CLS_PagosInfo.FieldNames.TipoPago}',
    p.NombreBanco AS '{CLS_PagosInfo.FieldNames.NombreBanco}',
    p.RFCBanco AS '{CLS_PagosInfo.FieldNames.RFCBanco}',
    p.ClabeBanco AS '{CLS_PagosInfo.FieldNames.ClabeBanco}',
    p.Departamento AS '{CLS_PagosInfo.FieldNames.Departamento}',
    p.TotalDeduccionesGravado AS '{CLS_PagosInfo.FieldNames.TotalDeduccionesGravado}',
    p.TotalDeduccionesExento AS '{CLS_PagosInfo.FieldNames.TotalDeduccionesExento}',
    p.TotalPercepcionesGravado AS '{CLS_PagosInfo.FieldNames.TotalPercepcionesGravado}',
    p.TotalPercepcionesExento AS '{CLS_PagosInfo.FieldNames.TotalPercepcionesExento}',
    p.OtrosPagosTimbradoNomina AS '{CLS_PagosInfo.FieldNames.OtrosPagosTimbradoNomina}',
    p.TotalSueldos AS '{CLS_PagosInfo.FieldNames.TotalSueldos}',
    p.SubsidioCausado AS '{CLS_PagosInfo.FieldNames.SubsidioCausado}',
    p.TotalSeparacionIndemnizacion AS '{CLS_PagosInfo.FieldNames.TotalSeparacionIndemnizacion}',
    p.MontoPagarIndeminazacion AS '{CLS_PagosInfo.FieldNames.MontoPagarIndeminazacion}',
    p.ServicioPensionAlim AS '{CLS_PagosInfo.FieldNames.ServicioPensionAlim}',
    p.Retenciones AS '{CLS_PagosInfo.FieldNames.Retenciones}',
    p.HorasExtras AS '{CLS_PagosInfo.FieldNames.HorasExtras}',
    p.CargasSociales AS '{CLS_PagosInfo.FieldNames.CargasSociales}',
    p.OtrosPagos AS '{CLS_PagosInfo.FieldNames.OtrosPagos}',
    p.TotalImporteGravado AS '{CLS_PagosInfo.FieldNames.TotalImporteGravado}',
    p.TotalImporteExento AS '{CLS_PagosInfo.FieldNames.TotalImporteExento}',
    t.Prenomina AS '{CLS_PagosInfo.FieldNames.Prenomina}'
FROM 
    [TRABAJA_COMPLEMENTO_NOMINA_PAGOS_PAGO] p 
INNER JOIN 
    [TRABAJA_COMPLEMENTO_NOMINA_PAGOS_SAT] s ON s.[ClaveInterna] = p.NomComprobanteNominaId 
INNER JOIN 
    [Nominagen$] t ON t.[idcfdi] = p.IdCFDI
WHERE 
    t.[tiponomina] = 'ORDINARIA' 
    AND t.RFCEMPLEADO = @RFC 
ORDER BY 
    s.fechatimbrado DESC";

            return sql;
        }
    }
}
