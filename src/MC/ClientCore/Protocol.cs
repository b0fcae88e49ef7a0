using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;
using Privevex.Noah.CommonUtil;

namespace Privevex.Noah.ClientCore
{
    public class Protocol : RemoteByRef, Privevex.Noah.ClientIF.IProtocol, IFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Protocol() : base()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Protocol(short ProtocolCode, List<IDataDescr> Types)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(Object o)
        {
        }
        #region IProtocol Members
        internal List<IDataDescr> m_DataTypes;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<IDataDescr> DataTypes(int InstanceID)
        {
            return null;
        }
        
        internal short m_Code;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Code(int InstanceID)
        {
            return 0;
        }
        #endregion
    }
}
