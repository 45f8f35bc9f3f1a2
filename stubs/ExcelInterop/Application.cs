// Stand-in for Office's Microsoft.Office.Interop.Excel.Application (COM interop, not served): a small replacement
// that opens workbooks through ClosedXML instead of a running Excel.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>Closes the workbooks still open: there is no Excel process to end.</summary>
        public void Quit()
        {
            workbooks.Close();
        }
    }
}
