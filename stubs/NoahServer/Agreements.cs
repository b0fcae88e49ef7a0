// Stand-in for the NOAH server's data processing agreement part (the documents and their acceptance).
using System;
using System.Linq;
using System.Text;

namespace NoahDataObjects
{
    [Serializable]
    public class DataProcessingAgreement
    {
        public int CountryLCID;
        public int LanguageLCID;
        public int DocumentVersion;
        public byte[] Document;
    }

    [Serializable]
    public class AcceptDataProcessingAgreement
    {
        public int DocumentVersionAccepted;
        public int CountryLCIDAccepted;
        public int LanguageLCIDAccepted;
        public string Title;
        public string Name;
        public string Company;
        public string Email;
        public int UserID;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        NoahDataObjects.DataProcessingAgreement GetAgreement(int CountryLCID, int LanguageLCID);
        NoahDataObjects.DataProcessingAgreement GetAcceptedAgreement();
        bool AcceptAgreement(int Cookie, NoahDataObjects.AcceptDataProcessingAgreement Agreement);
        bool RevokeAgreement(int Cookie);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private NoahDataObjects.AcceptDataProcessingAgreement m_AcceptedAgreement;

        // Agreements rows: country LCID | language LCID | document version | document text
        public NoahDataObjects.DataProcessingAgreement GetAgreement(int CountryLCID, int LanguageLCID)
        {
            string[] r = Section("Agreements").FirstOrDefault(a => int.Parse(a[0]) == CountryLCID && int.Parse(a[1]) == LanguageLCID);
            return r == null ? null : new NoahDataObjects.DataProcessingAgreement
            {
                CountryLCID = CountryLCID, LanguageLCID = LanguageLCID, DocumentVersion = int.Parse(r[2]), Document = Encoding.UTF8.GetBytes(r[3])
            };
        }

        public NoahDataObjects.DataProcessingAgreement GetAcceptedAgreement()
        {
            NoahDataObjects.AcceptDataProcessingAgreement a;
            lock (Sync)
                a = m_AcceptedAgreement;
            NoahDataObjects.DataProcessingAgreement d = a == null ? null : GetAgreement(a.CountryLCIDAccepted, a.LanguageLCIDAccepted);
            if (d != null)
                d.DocumentVersion = a.DocumentVersionAccepted;
            return d;
        }

        // Acceptance is by the user logged on at the connection, of a document version the server has.
        public bool AcceptAgreement(int Cookie, NoahDataObjects.AcceptDataProcessingAgreement Agreement)
        {
            NoahDataObjects.DataProcessingAgreement d = GetAgreement(Agreement.CountryLCIDAccepted, Agreement.LanguageLCIDAccepted);
            lock (Sync)
            {
                Agreement.UserID = m_Clients[Cookie].UserID;
                if (Agreement.UserID == 0 || d == null || d.DocumentVersion != Agreement.DocumentVersionAccepted)
                    return false;
                m_AcceptedAgreement = Agreement;
                return true;
            }
        }

        public bool RevokeAgreement(int Cookie)
        {
            lock (Sync)
            {
                bool revoked = m_Clients[Cookie].UserID != 0 && m_AcceptedAgreement != null;
                if (revoked)
                    m_AcceptedAgreement = null;
                return revoked;
            }
        }
    }
}
