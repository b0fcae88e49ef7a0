using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    public class ActionConverter : RemoteByRef, Privevex.Noah.ClientIF.IActionConverter, IFactory
    {
        internal Privevex.Noah.ClientIF.NoahVersionType m_VersionType;
        internal string m_ClassPath;
        internal short m_DataType;
        internal short m_FromDataFmt;
        internal short m_ToDataFmt;
        internal bool m_ValidateFlag;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionConverter(Privevex.Noah.ClientIF.NoahVersionType VersionType, string ClassPath, short DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            m_VersionType = VersionType;
            m_ClassPath = ClassPath;
            m_DataType = DataType;
            m_FromDataFmt = FromDataFmt;
            m_ToDataFmt = ToDataFmt;
            m_ValidateFlag = ValidateFlag;
        }


        #region IFactory
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(object o)
        {

        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Privevex.Noah.ClientIF.NoahVersionType VersionType(int InstanceID)
        {
            return m_VersionType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ClassPath(int InstanceID)
        {
            return m_ClassPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataType(int InstanceID)
        {
            return m_DataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short FromDataFmt(int InstanceID)
        {
            return m_FromDataFmt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ToDataFmt(int InstanceID)
        {
            return m_ToDataFmt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValidateFlag(int InstanceID)
        {
            return m_ValidateFlag;
        }
    }
}
