// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_FileAttachInfo: a file
// attached to a host row (ProgramSec = the kind of row, IdSec = its id), kept by CLS_FileAttach.
using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_FileAttachInfo
    {
        public int Id { get; set; }
        public string ProgramSec { get; set; }
        public int IdSec { get; set; }
        public DateTime AttachDate { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public byte[] FileData { get; set; }
    }
}
