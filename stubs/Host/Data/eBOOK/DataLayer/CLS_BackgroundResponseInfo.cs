// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_BackgroundResponseInfo:
// one step that a background job reports to the host through CLS_BackgroundCallBack.FireEvent.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_BackgroundResponseInfo
    {
        /// <summary>The kind of step (BEGIN, SHOWSPLASH, FINISHED ...).</summary>
        public string StepCustom { get; set; }
        public string MssgGral { get; set; }
        public string MssgDet { get; set; }
        public string MssgError { get; set; }
        public string StrValue { get; set; }
        public int IntValue { get; set; }
        public bool BoolValue { get; set; }
        /// <summary>An object handed to the host with the step (a DataRow in src/).</summary>
        public object Obj { get; set; }
    }
}
