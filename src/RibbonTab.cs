using System.ComponentModel;

namespace Autodesk.AutoCADM.Ribbon
{
    /// <summary>
    /// Base of the plug-in's ribbon tabs: binds to one tab of the host's ribbon and keeps its
    /// panels initialized while bound.
    /// </summary>
    public abstract class RibbonTab : INotifyPropertyChanged
    {
        protected bool m_bInit = false;
        protected Autodesk.Windows.RibbonTab m_oTab = null;

        public RibbonTab()
        { }

        public abstract string TabID { get; }
        public abstract void UpdateTab();
        public abstract void UpdatePanel(string strPanelID);
        public abstract void UpdateItem(string strItemID);
        protected abstract bool InitializePanels();
        protected abstract bool UninitializePanels();

        protected virtual bool Initialize()
        {
            if (m_bInit) return true;
            return Initialize(RibbonServices.FindRibbonTab(TabID));
        }

        /// <summary>
        /// Binds to the given tab; the tab counts as initialized only when its panels are.
        /// </summary>
        protected bool Initialize(Autodesk.Windows.RibbonTab oTab)
        {
            if (oTab == null) return false;

            m_oTab = oTab;
            m_bInit = InitializePanels();
            return m_bInit;
        }

        /// <summary>
        /// The panels are released while the tab is still bound; then the binding is dropped.
        /// </summary>
        protected void Uninitialize()
        {
            UninitializePanels();
            m_oTab = null;
            m_bInit = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string strPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
    }
}
