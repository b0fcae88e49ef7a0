/*
 * Holds the details of one data processing agreement acceptance as values fixed by the constructor
 * and hands them back through the interface methods. Every getter ignores its InstanceID argument,
 * so the same answer comes back whatever ID is passed.
 */
namespace Privevex.Noah.ClientCore
{
	using System;
	using Privevex.Noah;
	using Privevex.Noah.ClientIF;

	public class AcceptDataProcessingAgreement : RemoteByRef, IAcceptDataProcessingAgreement
	{
		internal Int32 m_DocumentVersionAccepted;
		internal Int32 m_CountryLCIDAccepted;
		internal Int32 m_LanguageLCIDAccepted;
		internal String m_Title;
		internal String m_Name;
		internal String m_Company;
		internal String m_Email;

		public AcceptDataProcessingAgreement(
			Int32 DocumentVersionAccepted,
			Int32 CountryLCIDAccepted,
			Int32 LanguageLCIDAccepted,
			String Title,
			String Name,
			String Company,
			String Email)
		{
			m_DocumentVersionAccepted = DocumentVersionAccepted;
			m_CountryLCIDAccepted = CountryLCIDAccepted;
			m_LanguageLCIDAccepted = LanguageLCIDAccepted;
			m_Title = Title;
			m_Name = Name;
			m_Company = Company;
			m_Email = Email;
		}

		public Int32 DocumentVersionAccepted(int InstanceID)
		{
			return m_DocumentVersionAccepted;
		}

		public Int32 CountryLCIDAccepted(int InstanceID)
		{
			return m_CountryLCIDAccepted;
		}

		public Int32 LanguageLCIDAccepted(int InstanceID)
		{
			return m_LanguageLCIDAccepted;
		}

		public String Title(int InstanceID)
		{
			return m_Title;
		}

		public String Name(int InstanceID)
		{
			return m_Name;
		}

		public String Company(int InstanceID)
		{
			return m_Company;
		}

		public String Email(int InstanceID)
		{
			return m_Email;
		}

		/// <summary>
		/// Returns null because no field of this class holds a server URL, so callers must handle a
		/// missing value.
		/// </summary>
		public String NoahServerBaseUrl(int InstanceID)
		{
			return null;
		}

		/// <summary>
		/// Returns false for every AcceptType and writes no field, so a call here records nothing.
		/// </summary>
		public bool Accept(int InstanceID, AcceptType Type)
		{
			return false;
		}
	}
}
