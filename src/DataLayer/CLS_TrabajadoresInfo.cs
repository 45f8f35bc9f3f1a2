using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Trabajador del catálogo de trabajadores (tabla TRABAJA), como lo lee el reporte GetAllEmployees.
    /// </summary>
    public class CLS_TrabajadoresInfo
    {
        public const string TableName = "TRABAJA";

        public class FieldNames
        {
            public const string IdConfiguracion = "IdConfiguracion";
            public const string TrabajadorId = "TrabajadorId";
            public const string Usuario = "Usuario";
            public const string NumeroEmpleado = "NumeroEmpleado";
            public const string RFC = "RFC";
            public const string CURP = "CURP";
            public const string Nombre = "Nombre";
            public const string IdTipoContratoSATCXC = "IdTipoContratoSATCXC";
            public const string IdTipoJornadaSATCXC = "IdTipoJornadaSATCXC";
            public const string IdTipoRegimenSATCXC = "IdTipoRegimenSATCXC";
            public const string IdPuestoSATCXC = "IdPuestoSATCXC";
            public const string Cuentabancaria = "Cuentabancaria";
            public const string Departamento = "Departamento";
            public const string Domicilio = "Domicilio";
            public const string EntidadFederativa = "EntidadFederativa";
            public const string Pais = "Pais";
            public const string Banco = "Banco";
            public const string FechaNacimiento = "FechaNacimiento";
            public const string FechaAltaLaboral = "FechaAltaLaboral";
            public const string Email = "Email";
            public const string Telefono = "Telefono";
            public const string EstadoId = "EstadoId";
            public const string EsSindicalizado = "EsSindicalizado";
            public const string RiesgoPuestoId = "RiesgoPuestoId";
            public const string PorTercero = "PorTercero";
            public const string RfcTercero = "RfcTercero";
            public const string NombreTercero = "NombreTercero";
            public const string RegimenContratacionId = "RegimenContratacionId";
        }

        public int IdConfiguracion { get; set; }
        public int TrabajadorId { get; set; }
        public string Usuario { get; set; }
        public string NumeroEmpleado { get; set; }
        public string RFC { get; set; }
        public string CURP { get; set; }
        public string Nombre { get; set; }
        public int IdTipoContratoSATCXC { get; set; }
        public int IdTipoJornadaSATCXC { get; set; }
        public int IdTipoRegimenSATCXC { get; set; }
        public int IdPuestoSATCXC { get; set; }
        public string Cuentabancaria { get; set; }
        public string Departamento { get; set; }
        public string Domicilio { get; set; }
        public string EntidadFederativa { get; set; }
        public string Pais { get; set; }
        public string Banco { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public DateTime FechaAltaLaboral { get; set; }
        public string Email { get; set; }
        public string Telefono { get; set; }
        public int EstadoId { get; set; }
        public bool EsSindicalizado { get; set; }
        public int RiesgoPuestoId { get; set; }
        public bool PorTercero { get; set; }
        public string RfcTercero { get; set; }
        public string NombreTercero { get; set; }
        public int RegimenContratacionId { get; set; }
    }
}
