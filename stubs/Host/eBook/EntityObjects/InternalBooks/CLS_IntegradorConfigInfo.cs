// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_IntegradorConfigInfo:
// an integrator (a screen over a book with its subsets), kept by CLS_IntegradorConfigBAL under its Clave.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_IntegradorConfigInfo
    {
        public int Id { get; set; }
        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public int BookId { get; set; }
        public bool UsarAgenda { get; set; }
        public int ScheduleId { get; set; }
    }
}
