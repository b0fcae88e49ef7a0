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
            var c = (NoahDataObjects.ActionCategory)o;
            m_Code = c.Code;
            m_Description = c.Description;
            m_Ear = c.Ear;
            m_IconPath = c.IconPath;
            m_Name = c.Name;
        }
        #endregion


        #region Properties
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Code(int InstanceID)
        {
            return m_Code;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Description(int InstanceID)
        {
            return m_Description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Ear(int InstanceID)
        {
            return m_Ear;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string IconPath(int InstanceID)
        {
            return m_IconPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Name(int InstanceID)
        {
            return m_Name;
        }
        #endregion
    }
}
