using System;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    public class FastView : RemoteByRef, IFastView
    {
        internal NoahDataObjects.FastView m_FastView;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FastView(NoahDataObjects.FastView fastView)
        {
            m_FastView = fastView;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NoahDataObjects.FastView ToDataObject(int InstanceID, IFastView f)
        {
            return f == null ? null : new NoahDataObjects.FastView
            {
                CreateDate = f.CreateDate(InstanceID), LastModifiedDate = f.LastModifiedDate(InstanceID), Version = f.Version(InstanceID),
                Format = (int)f.Format(InstanceID), Data = f.Data(InstanceID)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime CreateDate(int InstanceID)
        {
            return m_FastView.CreateDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime LastModifiedDate(int InstanceID)
        {
            return m_FastView.LastModifiedDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Version(int InstanceID)
        {
            return m_FastView.Version;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FastViewDataFormat Format(int InstanceID)
        {
            return (FastViewDataFormat)m_FastView.Format;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Data(int InstanceID)
        {
            return m_FastView.Data;
        }
    }
}
