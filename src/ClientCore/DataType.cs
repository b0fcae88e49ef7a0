using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    public class DataType : RemoteByRef, Privevex.Noah.ClientIF.IDataType, IFactory
    {
        internal short m_Code;
        internal string m_Name;
        internal short[] m_DataFmts;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(object o)
        {
            var d = (NoahDataObjects.DataType)o;
            m_Code = d.Code;
            m_Name = d.Name;
            m_DataFmts = d.DataFmts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Code(int InstanceID)
        {
            return m_Code;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Name(int InstanceID)
        {
            return m_Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short[] DataFmts(int InstanceID)
        {
            return m_DataFmts;
        }
    }
}
