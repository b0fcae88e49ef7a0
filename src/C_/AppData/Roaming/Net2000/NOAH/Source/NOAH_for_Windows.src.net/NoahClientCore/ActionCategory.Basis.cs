using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    public class ActionCategory : RemoteByRef, Privevex.Noah.ClientIF.IActionCategory, IFactory
    {
        internal int m_Code;
        internal string m_Description;
        internal int m_Ear;
        internal string m_IconPath;
        internal string m_Name;

        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionCategory()
        {
        }
        #endregion
        #region IFactory + initialize
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(object o)
        {

        }
        #endregion


        #region Properties
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Code(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Description(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Ear(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string IconPath(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Name(int InstanceID)
        {
            return null;
        }
        #endregion
    }
}
