// Part of the client core's public contract: what the client core tells about the server and its files.
using System;

namespace Privevex.Noah.ClientIF
{
    [Serializable]
    public class NoahVersion
    {
        public int Major;
        public int Minor;
        public int Build;
        public int Private;

        public NoahVersion(int Major, int Minor, int Build, int Private)
        {
            this.Major = Major;
            this.Minor = Minor;
            this.Build = Build;
            this.Private = Private;
        }
    }

    [Serializable]
    public class LicenseInfo
    {
        public bool Licensed;
        public string LicenseKey;
        public DateTime ExpiryDate;
    }

    [Serializable]
    public class DatabaseBlobs
    {
        public string[] Name;
        public long[] Size;
    }

    public interface IFileTransferProgress
    {
        void Progress(int InstanceID, long BytesTransferred, long TotalBytes);
    }
}
