/*
 * Holds the data requirements a plugin declares: its version, the data type codes it reads, writes
 * and messages, the message manufacturers and types, and its patient-data access. The constructor
 * fills every field at once, and each property then reads or replaces one field. No checks or
 * cross-field rules apply, so nulls and empty arrays are kept exactly as given.
 */
namespace Privevex.Noah.ClientCore {
    using System;
    using Privevex.Noah.ClientIF;
    // Contains the data interface to be exposed to client applications

    [Serializable]
    public class AppDataRequirements : RemoteByRef, IAppDataRequirements
    {
        // this variable will hold the version as discovered in the plugin.
        private string m_Version;

        // hold the various requirements as set by the plugin.
        private int[] m_ReadDataTypeCodes;
        private int[] m_WriteDataTypeCodes;
        private int[] m_MessageDataTypeCodes;
        private int[] m_MessageManufacturers;
        private int[] m_MessageTypes;
        /// <summary>
        /// Reading patient data takes an access level, while writing and messaging patient data are
        /// only on or off.
        /// </summary>
        private NCAppAccessLevel m_ReadPatientData;
        private bool m_WritePatientData;
        private bool m_MessagePatientData;


        // parameterized constructor to initialize the expose variables.
		public AppDataRequirements(string version, int[] readDataTypeCodes, int[]  writeDataTypeCodes, int[] messageDataTypeCodes,
			int[] messageManufacturers, int[] messageTypes, NCAppAccessLevel readPatientData, bool writePatientData, bool messagePatientData)
		{
			// Array arguments are stored by reference, so later changes the caller makes to those
			// arrays show through the properties.
			m_Version = version;
			m_ReadDataTypeCodes = readDataTypeCodes;
			m_WriteDataTypeCodes = writeDataTypeCodes;
			m_MessageDataTypeCodes = messageDataTypeCodes;
            m_MessageManufacturers = messageManufacturers;
            m_MessageTypes = messageTypes;
			m_ReadPatientData = readPatientData;
			m_WritePatientData = writePatientData;
			m_MessagePatientData = messagePatientData;
		}

        // property getter/setters.
		public string Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}

		/// <summary>
		/// Like the other array properties, the getter hands out the stored array itself rather
		/// than a copy, so changing its elements changes this object's requirements.
		/// </summary>
		public int[] ReadDataTypeCodes
		{
			get
			{
				return m_ReadDataTypeCodes;
			}
			set
			{
				m_ReadDataTypeCodes = value;
			}
		}

		public int[] WriteDataTypeCodes
		{
			get
			{
				return m_WriteDataTypeCodes;
			}
			set
			{
				m_WriteDataTypeCodes = value;
			}
		}

		public int[] MessageDataTypeCodes
		{
			get
			{
				return m_MessageDataTypeCodes;
			}
			set
			{
				m_MessageDataTypeCodes = value;
			}
		}

        public int[] MessageManufacturers
        {
            get
            {
                return m_MessageManufacturers;
            }
            set
            {
                m_MessageManufacturers = value;
            }
        }

        public int[] MessageTypes
        {
            get
            {
                return m_MessageTypes;
            }
            set
            {
                m_MessageTypes = value;
            }
        }

        /// <summary>
        /// The setter accepts any NCAppAccessLevel value without checking it.
        /// </summary>
        public NCAppAccessLevel ReadPatientData
        {
			get
			{
				return m_ReadPatientData;
			}
			set
			{
				m_ReadPatientData = value;
			}
		}
		public bool WritePatientData
		{
			get
			{
				return m_WritePatientData;
			}
			set
			{
				m_WritePatientData = value;
			}
		}
		public bool MessagePatientData
		{
			get
			{
				return m_MessagePatientData;
			}
			set
			{
				m_MessagePatientData = value;
			}
		}
    }
}
