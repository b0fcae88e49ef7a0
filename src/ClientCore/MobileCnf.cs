/*
 * Carries a mobile connection configuration captured by the constructor and returns it through the
 * IMobileCnf methods, each of which ignores its InstanceID argument. Only the constructor writes
 * the fields here, but code with internal access, and any code for the three public address
 * fields, could still change them afterwards. A second group of methods returns fixed values
 * (null, false, zero or a new array) and reads no field, so those settings cannot be supplied
 * through this class.
 */
namespace Privevex.Noah.ClientCore
{
	using Privevex.Noah;
	using Privevex.Noah.ClientIF;

	public class MobileCnf : RemoteByRef, IMobileCnf
	{
		internal bool m_IsProvisioned;
		internal bool m_InternetEnabled;
        internal bool m_LANEnabled;
        internal string m_HostName;
        internal NCAppAccessLevel m_DefaultAccessLevel;
		internal NCGeoLocation m_GeoLocation;
		internal string m_EMail;
        internal bool m_UpdateCnf;
        internal bool m_UseProxy;
        internal string m_ProxyHost;
        /// <summary>
        /// Stored as given with no range check, so zero or a negative number passes through
        /// unchanged.
        /// </summary>
        internal int m_ProxyPort;
        // Mobile Local system internal hostname of IIS gateway NOAH the one with addr:port=192.168.137.1:80
        public string m_NoahMobileLocalHostAddr;
        // WEBAPI subsystem Authorization WEBAPI server (the one with addr:port=0.0.0.0:8808)(used because external port is separated)
        public string m_LocalWEBAPIAuthorizationAddr;
        // WEBAPI subsystem Resource WEBAPI server (the one with addr:port=0.0.0.0:11580)(used because external port is separated)
        public string m_LocalWEBAPIResourceAddr;
        /// <summary>
        /// Backs ServiceAppsEnabled; unlike the other fields its name is lower-case, so look for it
        /// by this exact spelling.
        /// </summary>
        internal bool m_serviceAppsEnabled;

        /// <summary>
        /// Parameter order differs from the getter order: proxyHost, proxyPort and useProxy follow
        /// EMail and come before updateCnf, so callers passing arguments by position must follow
        /// this list exactly.
        /// </summary>
        public MobileCnf(bool IsProvisioned, bool InternetEnabled, bool LANEnabled, string HostName, NCAppAccessLevel DefaultAccessLevel,
            NCGeoLocation GeoLocation, string EMail, string proxyHost, int proxyPort, bool useProxy, bool updateCnf, 
            string noahMobileLocalHostAddr, string localWEBAPIAuthorizationAddr, string localWEBAPIResourceAddr, bool serviceAppsEnabled)
		{
			m_IsProvisioned = IsProvisioned;
			m_InternetEnabled = InternetEnabled;
            m_LANEnabled = LANEnabled;
            m_HostName = HostName;
			m_DefaultAccessLevel = DefaultAccessLevel;
			m_GeoLocation = GeoLocation;
			m_EMail = EMail;
			m_UpdateCnf = updateCnf;
            m_UseProxy = useProxy;
            m_ProxyHost = proxyHost;
            m_ProxyPort = proxyPort;
            m_NoahMobileLocalHostAddr = noahMobileLocalHostAddr;
            m_LocalWEBAPIAuthorizationAddr = localWEBAPIAuthorizationAddr;
            m_LocalWEBAPIResourceAddr = localWEBAPIResourceAddr;
            m_serviceAppsEnabled = serviceAppsEnabled;
		}

        /// <summary>
        /// The three proxy values are kept independently: UseProxy being false does not clear
        /// ProxyHost or ProxyPort, which still return whatever the constructor received.
        /// </summary>
        public bool UseProxy(int instanceId)
        {
            return m_UseProxy;
        }

        public string ProxyHost(int instanceId)
        {
            return m_ProxyHost;
        }

        public int ProxyPort(int instanceId)
        {
            return m_ProxyPort;
        }

        public bool IsProvisioned(int InstanceID)
        {
            return m_IsProvisioned;
        }

        public bool InternetEnabled(int InstanceID)
        {
            return m_InternetEnabled;
        }

		public bool LANEnabled(int InstanceID)
		{
			return m_LANEnabled;
		}

		public string HostName(int InstanceID)
        {
            return m_HostName;
        }

        public NCAppAccessLevel DefaultAccessLevel(int InstanceID)
        {
            return m_DefaultAccessLevel;
        }

        public NCGeoLocation GeoLocation(int InstanceID)
        {
            return m_GeoLocation;
        }

        public string EMail(int InstanceID)
        {
            return m_EMail;
        }

        public bool UpdateCnf(int InstanceID)
        {
            return m_UpdateCnf;
        }

        /// <summary>
        /// Returned exactly as passed to the constructor, with no parsing or checking of the
        /// address text.
        /// </summary>
        public string NoahMobileLocalHostAddr(int InstanceID)
        {
            return m_NoahMobileLocalHostAddr;
        }

        public string LocalWEBAPIAuthorizationAddr(int InstanceID)
        {
            return m_LocalWEBAPIAuthorizationAddr;
        }

        public string LocalWEBAPIResourceAddr(int InstanceID)
        {
            return m_LocalWEBAPIResourceAddr;
        }
        public bool ServiceAppsEnabled(int InstanceID)
        {
            return m_serviceAppsEnabled;
        }

        /// <summary>
        /// From here down each method returns a constant and reads no field, so the constructor's
        /// arguments never affect these results.
        /// </summary>
        public string ClientID(int InstanceID) { return null; }

        public string ClhostID(int InstanceID) { return null; }

        public string Logpath(int InstanceID) { return null; }

        public bool TCPTraceLog(int InstanceID) { return false; }

        public string TCPTraceLogPath(int InstanceID) { return null; }

        /// <summary>
        /// Allocates a new three-element array on every call, so callers never share one instance;
        /// each slot holds the default value of NCNetDef, so entries should be checked before use.
        /// </summary>
        public NCNetDef[] NetDef(int InstanceID) { return new NCNetDef[3]; }

        /// <summary>
        /// BackupMode and SecMode both report zero, so any mode selection built on them always sees
        /// the same value.
        /// </summary>
        public int BackupMode(int InstanceID) { return 0; }

        public string Hostprocfile(int InstanceID) { return null; }

        public string Hostprocpath(int InstanceID) { return null; }

        public int SecMode(int InstanceID) { return 0; }

        /// <summary>
        /// Zero is returned here too, so code using it as a timeout gets no delay value from this
        /// configuration.
        /// </summary>
        public int ResendAfterTimeout(int InstanceID) { return 0; }

        public string CacheDir(int InstanceID) { return null; }

        public bool PreLoadHistory(int InstanceID) { return false; }

        public bool AdvancePayloadData(int InstanceID) { return false; }

        public bool WriteFullMsgLog(int InstanceID) { return false; }

    }
}
