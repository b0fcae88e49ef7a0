// Stand-in for the NOAH server's diagnostics part: the echo that network tests and timings go through.
namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        byte[] Echo(int Cookie, byte[] Data);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        public byte[] Echo(int Cookie, byte[] Data)
        {
            return Data;
        }
    }
}
