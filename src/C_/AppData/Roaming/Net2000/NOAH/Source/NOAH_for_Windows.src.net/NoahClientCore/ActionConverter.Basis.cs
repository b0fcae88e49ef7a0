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
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ClassPath(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataType(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short FromDataFmt(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ToDataFmt(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValidateFlag(int InstanceID)
        {
            return true;
        }
    }
}
