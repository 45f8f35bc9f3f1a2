// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_PermissionBAL: the
// database permissions the AuditaNET program needs: a database role AuditaNET that may read the books and run the
// procedures and functions that the install creates in the schema dbo.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_PermissionBAL
    {
        public CLS_PermissionBAL()
        {
        }

        public void VerifyAuditaNetPermissions()
        {
            CLS_GuardataSql.Execute(
                "IF DATABASE_PRINCIPAL_ID('AuditaNET') IS NULL CREATE ROLE [AuditaNET];" + System.Environment.NewLine +
                "GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[dbo] TO [AuditaNET];", CLS_GuardataSql.DefaultConnection);
        }
    }
}
