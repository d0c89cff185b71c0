// Stand-in for the host program: its runtime services and exception type.
using System.Collections;

namespace Autodesk.AutoCAD.Runtime
{
    public static class SystemObjects
    {
        static Hashtable m_oServiceDictionary = new Hashtable();

        /// <summary>Services registered by name; the host adds its object service here.</summary>
        public static Hashtable ServiceDictionary { get { return m_oServiceDictionary; } }
    }

    public class Exception : System.Exception
    {
        public Exception(string strMessage) : base(strMessage)
        {
        }
    }
}
