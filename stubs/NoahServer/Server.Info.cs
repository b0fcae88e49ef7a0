// Stand-in for what the NOAH server tells of itself (licence information).
using System;

namespace NoahDataObjects
{
    [Serializable]
    public class LicenseInfo
    {
        public bool Licensed;
        public string LicenseKey;
        public DateTime ExpiryDate;
    }
}
