using CtxPKMComInteropLib;

namespace UpdaterServiceUtility.Models
{
    public class ADPInfo : NamedPipeMessage
    {
        public CEB_CONFIG cebConfig;
    }
}
