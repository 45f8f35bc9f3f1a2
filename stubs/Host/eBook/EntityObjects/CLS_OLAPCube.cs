// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_OLAPCube (the cube
// business class): keeps cubes in CLS_HostRegistry under their Name.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_OLAPCube
    {
        /// <summary>The cube kept under the criteria's Name, or null when there is none.</summary>
        public List<CLS_OLAPCubeInfo> FindBy(CLS_OLAPCubeInfo Criteria)
        {
            CLS_OLAPCubeInfo found = Criteria == null ? null : CLS_eBookStore.Get<CLS_OLAPCubeInfo>(Criteria.Name);
            return found == null ? null : new List<CLS_OLAPCubeInfo> { found };
        }

        /// <summary>Keeps the cube under its Name and answers its Id.</summary>
        public int Save(CLS_OLAPCubeInfo Cube)
        {
            return CLS_eBookStore.Save(Cube.Name, Cube, c => c.Id, (c, id) => c.Id = id);
        }
    }
}
