using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    class PatientSetupSHA1Inf
    {
        internal int ModuleID;
        internal byte[] SHA1;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PatientSetupSHA1Inf(int moduleID, byte[] sha1)
        {
            ModuleID = moduleID;
            SHA1 = sha1;      
        }
    }
}
