/*
 * Holds a manufacturer code and name, set directly or from a data object; the accessors ignore
 * InstanceID.
 */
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

        /// <summary>
        /// The cast throws InvalidCastException unless o is a data-object Manufacture.
        /// </summary>
        public void Initialize(Object o) { var m = (NoahDataObjects.Manufacture)o; Initialize(m.Code, m.Name); }

        public void Initialize(Int32 code, String name) { m_Code = code; m_Name = name; }

        public Int32 Code(Int32 InstanceID) { return m_Code; }

        public String Name(Int32 InstanceID) { return m_Name; }
    }
}
