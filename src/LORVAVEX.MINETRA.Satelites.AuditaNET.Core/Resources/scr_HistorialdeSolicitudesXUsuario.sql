-- HistorialdeSolicitudesXUsuario: solicitudes de descarga masiva al SAT (<SATWSSOLICITUD>) por usuario.
SELECT S.USUARIO AS Usuario, S.NUM_DOC AS Id, S.FechaSolicitud, S.FechaInicial, S.FechaFinal,
       S.RFCSolicitante, S.RFCEmisor, S.RFCReceptor, S.TipoSolicitud, S.IdSolicitud, S.CodEstatus, S.Mensaje,
       S.EstatusAuditaNET, S.NumeroCFDIs
FROM <SATWSSOLICITUD> S
WHERE S.NUM_DOC > 0
ORDER BY S.USUARIO, S.FechaSolicitud DESC
