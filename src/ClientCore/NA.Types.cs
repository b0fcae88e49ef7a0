using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    public enum UserSetupStatusFlags
    {
        USSF_None = 0,
        USSF_AdminSetByUser = 1
    }

    public static class Noah4ClientObjectRegistryInformation
    {
        public const string ApplicationInterfacenameRegKey = @"SOFTWARE\Classes\Noah4.ApplicationInterface";
        public const string ApplicationInterfacename = "Noah4.ApplicationInterface";
    }

    public class InstanceObjectMap
    {
        public NCMsg SetMsg;
    }
}
