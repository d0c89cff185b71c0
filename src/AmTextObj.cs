namespace Autodesk.AutoCADM.Ribbon
{
    /// <summary>
    /// A value and its display text; a combo shows the text.
    /// </summary>
    public class AmTextObj
    {
        private int m_nValue;
        private string m_strText;

        public AmTextObj(int nValue, string strText)
        {
            m_nValue = nValue;
            m_strText = strText;
        }

        public int Value
        {
            get { return m_nValue; }
        }

        public string Text
        {
            get { return m_strText; }
        }

        public override string ToString()
        {
            return m_strText;
        }
    }
}
