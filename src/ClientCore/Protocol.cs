/*
 * Holds a protocol's short code and its list of data descriptors, set either by the two-argument
 * constructor or by Initialize from a NoahDataObjects.Protocol; the IProtocol accessors return
 * them and ignore their InstanceID argument.
 */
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
            m_Code = ProtocolCode;
            m_DataTypes = Types;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(Object o)
        {
            var p = (NoahDataObjects.Protocol)o;
            m_Code = p.Code;
            m_DataTypes = new List<IDataDescr>();
            // Pairs DataTypes[i] with DataFmts[i] by index, so DataFmts must be at least as long
            // as DataTypes or the loop throws IndexOutOfRangeException.
            for (int i = 0; i < p.DataTypes.Length; i++)
                m_DataTypes.Add(new DataDescr(p.DataTypes[i], p.DataFmts[i]));
        }
        #region IProtocol Members
        internal List<IDataDescr> m_DataTypes;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<IDataDescr> DataTypes(int InstanceID)
        {
            // Returns the stored list itself, so a caller that changes it changes this protocol's
            // descriptors.
            return m_DataTypes;
        }
        
        internal short m_Code;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Code(int InstanceID)
        {
            return m_Code;
        }
        #endregion
    }
}
