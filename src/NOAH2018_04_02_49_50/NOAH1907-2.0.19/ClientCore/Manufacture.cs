using Privevex.Noah.ClientIF;
using System;
using System.Windows;

namespace Privevex.Noah.ClientCore
{
	public class Manufacture : RemoteByRef, Privevex.Noah.ClientIF.IManufacture, IFactory
    {
		internal Int32 m_Code;
		internal String m_Name;

        public Manufacture() { }

        public void Initialize(Object o) { }

        public void Initialize(Int32 code, String name) { }

        public Int32 Code(Int32 InstanceID) { return 0; }

        public String Name(Int32 InstanceID) { return null; }
    }
}
