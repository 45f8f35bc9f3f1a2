// Stand-in for the type t_Ubicacion (an address, as in the SAT CFDI 3.2 schema) that src/ finds in
// LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer: the type of cfdv3_2 ComprobanteReceptor.Domicilio.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class t_Ubicacion
    {
        public string calle { get; set; }
        public string noExterior { get; set; }
        public string noInterior { get; set; }
        public string colonia { get; set; }
        public string localidad { get; set; }
        public string referencia { get; set; }
        public string municipio { get; set; }
        public string estado { get; set; }
        public string pais { get; set; }
        public string codigoPostal { get; set; }
    }
}
