// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionType: the
// host's catalogue of option types. An option type is kept in CLS_HostRegistry under its code; the first call with a
// code registers it with a fresh Id.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_OptionType
    {
        /// <summary>The Id of the option type with this code.</summary>
        public int GetId(string Code)
        {
            string code = (Code ?? string.Empty).Trim();
            return CLS_HostRegistry.GetOrAdd(code, () => new CLS_OptionTypeInfo { Id = CLS_HostRegistry.NextId(), Code = code }).Id;
        }
    }
}
