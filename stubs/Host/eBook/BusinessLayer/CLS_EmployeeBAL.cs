// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_EmployeeBAL: the host's
// default employee book "eEmployee" (with the columns src reads from it), its default subset "eSubconjuntoEmployee"
// (kept through Estuder's CLS_SubSet) and its default integrator "eIntegradorEmployee".
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_EmployeeBAL
    {
        internal const string BookName = "eEmployee";
        internal const string SubsetCode = "eSubconjuntoEmployee";
        internal const string IntegradorCode = "eIntegradorEmployee";

        public CLS_BookStructure GetEmployeeBookStructure(string AssemblyName)
        {
            return CLS_BookStructure.DefaultBook(AssemblyName, BookName, "Trabajadores",
                "RFC", "Nombre", "NumEmpleado", "NumSeguridadSocial", "Curp", "RazonSocial", "RFCEmpresa",
                "RegistroPatronal", "Departamento", "Puesto", "Sindicalizado", "TipoContrato", "FechaInicioRelLaboral",
                "PeriodicidadPago", "SalarioBaseCotApor", "SalarioDiarioIntegrado", "CuentaBancaria", "CLAVE_EMPRESA",
                "CLAVE_SUCURSAL", "CLAVE_DEPARTAMENTO", "CLAVE_PUESTO", "CLAVE_CENTROC", "EstatusMigracionEspirit");
        }

        /// <summary>Keeps the subset over the employee book unless it is kept already (nothing while the book is not installed).</summary>
        public void GetOrCreateDefaultSubset()
        {
            CLS_SubSet subSetBAL = new CLS_SubSet();
            if (subSetBAL.GetSubSetConfiguration(SubsetCode) != null)
                return;
            int bookId = new CLS_Book().GetId(BookName);
            if (bookId <= 0)
                return;
            CLS_SubsetInfo subset = new CLS_SubsetInfo
            {
                Code = SubsetCode,
                Title = "Trabajadores",
                SourceType = CLS_SubsetInfo.eSubSetSourceType.eBook,
                SourceId = bookId,
                DisplayExcelButton = true
            };
            subset.Id = subSetBAL.Save(subset);
        }

        /// <summary>The integrator over the employee book with its subset, made when missing; null while the book is not installed.</summary>
        public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador()
        {
            CLS_IntegradorConfigBAL integradorBAL = new CLS_IntegradorConfigBAL();
            CLS_IntegradorConfigInfo integrador = integradorBAL.GetEntityObject(IntegradorCode);
            if (integrador != null && integrador.Id > 0)
                return integrador;
            int bookId = new CLS_Book().GetId(BookName);
            if (bookId <= 0)
                return null;

            integrador = new CLS_IntegradorConfigInfo
            {
                Clave = IntegradorCode,
                Nombre = "Integrador Empleados",
                Descripcion = "Integrador default del sistema para ver los empleados.",
                BookId = bookId
            };
            integrador.Id = integradorBAL.Save(integrador);

            GetOrCreateDefaultSubset();
            CLS_SubsetInfo subset = new CLS_SubSet().GetSubSetConfiguration(SubsetCode);
            if (subset != null)
                new CLS_SubConjuntosIntegradorBAL().Save(new CLS_SubConjuntosIntegradorInfo
                {
                    IntegradorId = integrador.Id,
                    SubconjuntoId = subset.Id,
                    SubconjuntoName = subset.Title
                });
            return integrador;
        }
    }
}
