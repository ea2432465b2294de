using System.Runtime.CompilerServices;
using System.Text;

namespace Misc
{
    internal static class EncodingRegistration
    {
        /// <summary>
        /// Makes GB2312, which Converter, Log and BackupFile read and write, known to .NET before
        /// any class of the library runs.
        /// </summary>
#pragma warning disable CA2255 // the library itself needs the provider, whichever class runs first
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
#pragma warning restore CA2255
    }
}
