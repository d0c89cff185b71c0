/*
 * A singleton contextual ribbon tab for structure editing, shown only while a structure view is
 * active. The instance is created lazily once "AcMgObjService" is registered, and its constructor
 * sets up the base-class palette-set and display handlers. InitializePanels subscribes to the CUI
 * LoadRibbon event and UninitializePanels unsubscribes. On each ribbon load the tab re-evaluates
 * CanShow, and its close command deactivates the structure view.
 */
using System;
using System.Windows.Input;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

namespace Autodesk.AutoCADM.Ribbon.ContextualTab
{
    public class StructureEditRibbonContextualTab : RibbonContextualTab
    {
        private StructureEditRibbonContextualTab()
		{
            SetRibbonPaletteSetCreateEventHandle();
            SetContextualTabDisplayEventHandler();
        }
        private CloseCommandHandler m_oCloseCmdHdlr = new CloseCommandHandler();

        private static StructureEditRibbonContextualTab m_oInstance;
        public static new StructureEditRibbonContextualTab Instance
        {
            get
            {

                // Callers must handle null: the instance is built only after the service is
                // registered, and the private constructor keeps it single.
                if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
                    return null;
                if (m_oInstance == null)
                    m_oInstance = new StructureEditRibbonContextualTab();
                return m_oInstance;
            }
        }

        protected override bool InitializePanels()
        {
            if (m_oTab == null)
                return false;

            CuiEventManager oCuiEventMgr = CuiEventManager.Instance();
            if (oCuiEventMgr != null)
            {
                // The handler is re-attached on every successful initialization, so a matching
                // uninitialize is needed to avoid duplicate calls.
                oCuiEventMgr.LoadRibbon += new LoadRibbonEventHandler(StructEditRibbonContextualTab_LoadRibbon);
            }

            return true;
        }

        protected override bool UninitializePanels()
        {
            if (m_oTab == null)
                return true;

            CuiEventManager oCuiEventMgr = CuiEventManager.Instance();
            if (oCuiEventMgr != null)
            {
                // Removal works with a fresh delegate because delegate equality compares target
                // and method.
                oCuiEventMgr.LoadRibbon -= new LoadRibbonEventHandler(StructEditRibbonContextualTab_LoadRibbon);
            }

            return true;
        }


        public override bool CanShow
        {
            get
            {
                // Visibility follows the structure tool's view state, and the tab is hidden when
                // no tool instance exists.
                Interop.Ribbon.Structure oTool = Interop.Ribbon.Structure.Instance();

                if (oTool == null)
                    return false;

                return oTool.IsViewActivated();
            }
        }

        public override void UpdateTab()
        {
        }
        public override void UpdatePanel(string strPanelID)
        {
        }
        public override void UpdateItem(string strItemID)
        {
        }

        public override string TabID
        {
            get
            {
                return "ID_StructureEditTab";
            }
        }

        public ICommand CloseCommand
        {
            get { return m_oCloseCmdHdlr; }
        }

        void StructEditRibbonContextualTab_LoadRibbon(object sender, CuiLoadEventArgs e)
        {
            RibbonTabCollection tabCollection = RibbonServices.GetRibbonTabCollection();
            // A null or empty tab collection means the ribbon is not built yet, so the handler
            // does nothing.
            bool bCreated = tabCollection != null && tabCollection.Count > 0;

            if (bCreated)
            {
                // If the tab is already initialized it is hidden first, then shown again only when
                // CanShow holds, so it stays hidden after a reload without an active view.
                if (m_bInit)
                {
                    this.Show(false);
                }

                if (CanShow)
                {
                    this.Show(true);
                }
            }

        }

        internal class CloseCommandHandler : ICommand
        {
            #region ICommand Members

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                // Closing is always allowed, so CanExecuteChanged carries no state change from
                // this class.
                return true;
            }

            public void Execute(object parameter)
            {
                // Nothing happens when the structure tool is unavailable.
                Interop.Ribbon.Structure oTool = Interop.Ribbon.Structure.Instance();
                if (oTool != null)
                    oTool.DeactivateView();
            }
            #endregion

            private void RaiseCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                    CanExecuteChanged(this, new EventArgs());
            }
        }
    }
}
