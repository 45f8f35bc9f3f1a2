namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Trabajador del catálogo de trabajadores (tabla TRABAJA), como lo lee el reporte GetAllEmployees.
    /// </summary>
    public class CLS_TrabajadoresInfo
    {
        /// <summary>
        /// Physical table name used as is. It is not resolved through a book like the other DALs.
        /// </summary>
        public const string TableName = "TRABAJA";

        /// <summary>
        /// Column names of TRABAJA. Each value must match the physical column exactly, because the
        /// constant is the only link between the code and the column.
        /// </summary>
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
    }
}
