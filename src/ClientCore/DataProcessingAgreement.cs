/*
 * Holds one data processing agreement document with its version number and country and language
 * locale IDs, set by the constructor and read back through per-value methods.
 */
namespace Privevex.Noah.ClientCore
{
	using System;
	using Privevex.Noah;
	using Privevex.Noah.ClientIF;

	public class DataProcessingAgreement : RemoteByRef, IDataProcessingAgreement
	{
		/// <summary>
		/// The fields are internal, so other code in this assembly can change them after
		/// construction.
		/// </summary>
		internal Int32 m_DocumentVersionNumber;
		internal Int32 m_CountryLCID;
		internal Int32 m_LanguageLCID;
		internal byte[] m_TheDocument;

		public DataProcessingAgreement(
			Int32 DocumentVersionNumber,
			Int32 CountryLCID,
			Int32 LanguageLCID,
			byte[] TheDocument)
		{
			m_DocumentVersionNumber = DocumentVersionNumber;
			m_CountryLCID = CountryLCID;
			m_LanguageLCID = LanguageLCID;
			m_TheDocument = TheDocument;
		}

		public Int32 DocumentVersionNumber(int InstanceID)
		{
			return m_DocumentVersionNumber;
		}

		public Int32 CountryLCID(int InstanceID)
		{
			return m_CountryLCID;
		}

		public Int32 LanguageLCID(int InstanceID)
		{
			return m_LanguageLCID;
		}

		/// <summary>
		/// Returns the stored byte array itself, so changing its contents alters this object's
		/// document.
		/// </summary>
		public byte[] TheDocument(int InstanceID)
		{
			return m_TheDocument;
		}
	}
}
