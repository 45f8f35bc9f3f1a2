// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.BackgroundTask.CLS_BackgroundCallBack (the later name of
// PROCNASA's): wraps a LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack and hands every step on to it. The two
// convert into each other (the wrapper into the wrapped one and back), as CLS_PagosERP_BAL hands its PROCNASA callback
// to CLS_PagosERP_DAL, which declares an EVRERA one.
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.EVRERA.BackgroundTask
{
    public class CLS_BackgroundCallBack
    {
        public CLS_BackgroundCallBack() : this(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack())
        {
        }

        public CLS_BackgroundCallBack(LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack Inner)
        {
            if (Inner == null) throw new ArgumentNullException("Inner");
            this.Inner = Inner;
        }

        /// <summary>The PROCNASA callback that receives the steps.</summary>
        public LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack Inner { get; private set; }

        public void FireEvent(CLS_BackgroundResponseInfo Response)
        {
            Inner.FireEvent(Response);
        }

        public static implicit operator LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack(CLS_BackgroundCallBack CallBack)
        {
            return CallBack == null ? null : CallBack.Inner;
        }

        public static implicit operator CLS_BackgroundCallBack(LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack CallBack)
        {
            return CallBack == null ? null : new CLS_BackgroundCallBack(CallBack);
        }
    }
}
