// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration:
// the configuration of the host's client program (SMTP account, administrator e-mail, option run at start, background
// image). The one configuration is kept in CLS_HostRegistry under "ClientConfiguration"; GetConfig answers a copy and
// Save writes it back, as reading and writing the host's configuration record would.
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_ClientConfiguration
    {
        private const string RegistryName = "ClientConfiguration";

        private static CLS_EstuderConfigurationInfo Stored()
        {
            return CLS_HostRegistry.GetOrAdd(RegistryName, () => new CLS_EstuderConfigurationInfo());
        }

        /// <summary>A copy of the client configuration.</summary>
        public CLS_EstuderConfigurationInfo GetConfig()
        {
            CLS_EstuderConfigurationInfo copy = new CLS_EstuderConfigurationInfo();
            CLS_eBookStore.CopyInto(Stored(), copy);
            return copy;
        }

        /// <summary>Keeps the given values as the client configuration.</summary>
        public void Save(CLS_EstuderConfigurationInfo config)
        {
            CLS_eBookStore.CopyInto(config, Stored());
        }

        /// <summary>The menu option the client runs at start (0: none).</summary>
        public int GetOptionType()
        {
            return Stored().OptionTypeId;
        }

        /// <summary>Makes the image file at this path the client's background image.</summary>
        public void InstallBackgroundImage(string FilePath)
        {
            Stored().BackgroundImage = FilePath;
        }
    }
}
