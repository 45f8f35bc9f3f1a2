// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL: the
// business layer of the import log book (gBitacora). A satellite's log (AuditaNET's CLS_Bitacora_BAL) can derive from it
// and set gBitacoraDAL to its own DAL (CLS_Bitacora_DAL), as the other satellite business classes do.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_BitacoraBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        public CLS_BitacoraBAL()
        {
            gBitacoraDAL = new CLS_BitacoraDAL();
        }

        public CLS_BitacoraDAL gBitacoraDAL { get; set; }

        public string ConnectionString
        {
            get { return gBitacoraDAL.ConnectionString; }
            set { gBitacoraDAL.ConnectionString = value; }
        }

        /// <summary>Writes a log entry; answers its id.</summary>
        public virtual int Save(CLS_BitacoraInfo BitacoraInfo)
        {
            return gBitacoraDAL.Insert(BitacoraInfo);
        }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return B.Structure(AssemblyName, gBitacoraDAL.BookName, "Bitácora de importación", TemplateVersion,
                B.Fields(null, 'E', gBitacoraDAL.FieldName, typeof(CLS_BitacoraInfo)));
        }

        public virtual void AltergBitacora()
        {
            gBitacoraDAL.AltergBitacora();
        }

        /// <summary>The subset that shows the log book; Mode is the host's eBitacoraMode (the log of the satellite or of
        /// the company), kept in the subset's code.</summary>
        public virtual void GetOrCreateBitacoraSubset(int Mode)
        {
            string book = gBitacoraDAL.BookName;
            B.Subset(string.Format("e{0}_{1}", book, Mode), "Bitácora de importación", CLS_SubsetInfo.eSubSetSourceType.eBook, new CLS_Book().GetBookId(book));
        }
    }
}
