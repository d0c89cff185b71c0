/*
 * Base class for contextual ribbon tabs that are shown and hidden either by code or by the ribbon,
 * and that can disable or hide the other tabs while active. Show(bool) and the
 * ContextualTabDisplayed handler both initialize the tab and then call TabActivated. TabActivated
 * dispatches on TabActivateAction to the disable/enable or hide/show helpers. On removal the order
 * is reversed, and the tab is uninitialized last. The two static dictionaries are shared by every
 * instance: m_oDisabledTabs counts outstanding disable requests per tab, while m_oHiddenTabs
 * records each tab this code hid. Derived classes supply CanShow and TabActivateAction and call
 * the event-setup methods to follow ribbon-driven display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Ribbon;

namespace Autodesk.AutoCADM.Ribbon
{
    public abstract class RibbonContextualTab : RibbonTab
    {
        protected enum TabActivateOption
        {
            eNone,
            eDisableInactiveTabs,
            eHideInactiveTabs,
            eDisableInactiveMainTabs,
            eHideInactiveMainTabs
        }
        /// <summary>
        /// Keys are the tabs this code disabled, and values are the number of outstanding disable
        /// requests. A tab that was already disabled by something else is never added, so it is
        /// never re-enabled here.
        /// </summary>
        static Dictionary<Autodesk.Windows.RibbonTab, int> m_oDisabledTabs = new Dictionary<Autodesk.Windows.RibbonTab, int>(); 
        /// <summary>
        /// Holds the tabs this code made invisible. An entry is added with a count of 1 only when
        /// the tab was visible, and later hide calls do not raise the count.
        /// </summary>
        static Dictionary<Autodesk.Windows.RibbonTab, int> m_oHiddenTabs = new Dictionary<Autodesk.Windows.RibbonTab, int>();
        /// <summary>
        /// When true, Show ignores both show and hide requests.
        /// </summary>
        private bool m_bLockShow = false;
        /// <summary>
        /// Holds the id of the tab that was active when HideInactiveTabs hid it, so
        /// ShowInactiveTabs can reactivate it. The value is shared across instances.
        /// </summary>
        private static string m_ActiveTabID = null;

        public RibbonContextualTab()
        { }

        protected override bool Initialize()
        {
            // An initialized tab is kept as it is. Otherwise the tab is looked up by TabID, and
            // FindRibbonContextualTab returns null for a non-contextual tab with that id.
            if (m_bInit) return true;
            Autodesk.Windows.RibbonTab oTab = RibbonServices.FindRibbonContextualTab(TabID);
            return Initialize(oTab);
        }

        public bool LockShow
        { 
            set { m_bLockShow = value; } 
            get { return m_bLockShow; }
        }

        public virtual bool CanShow
        {
            // Defaults to false, so the parameterless Show hides the tab unless a derived class
            // overrides this.
            get { return false; }
        }

        public void Show()
        {
            Show(CanShow);
        }

        public virtual void Show(bool bShow)
        {
            if (LockShow)
            {
                return;
            }

            if (bShow)
            {
                // Other tabs are suppressed before this tab is displayed. If initialization fails,
                // nothing is shown or suppressed.
                if (Initialize())
                {
                    TabActivated(bShow);
                    RibbonServices.ShowRibbonContextualTab(m_oTab);
                }
            }
            else if (m_bInit)
            {
                // Hiding is skipped when the tab was never initialized, so an unmatched hide
                // releases no counters. Here the tab is hidden first, then the other tabs are
                // restored, then the tab is uninitialized.
                RibbonServices.HideRibbonContextualTab(m_oTab);
                TabActivated(bShow);
                Uninitialize();
            }
        }

        public void EnablePanel(string panelId, bool bEnabled)
        {
            // Does nothing before the tab is initialized or when no panel has that id.
            if (m_oTab != null)
            {
                RibbonPanel panel = m_oTab.FindPanel(panelId);
                if (panel != null)
                {
                    panel.IsEnabled = bEnabled;
                }
            }
        }

        public void EnableAllPanels(bool bEnabled)
        {
            if (m_oTab != null)
            {
                foreach (RibbonPanel panel in m_oTab.Panels)
                {
                    panel.IsEnabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// option to disable the inactive tabs when this tab is shown/active
        /// </summary>
        protected virtual TabActivateOption TabActivateAction
        {
            get { return TabActivateOption.eNone; }
        }
        /// <summary>
        /// when this contextual tab is active, it can optionally disable or hide other tabs
        /// </summary>
        protected void TabActivated(bool bActivate)
        {
            // The two Main options pass false, so contextual tabs are left alone and only regular
            // tabs are affected. On deactivation, both variants of an action use the same restore
            // helper, which relies on the dictionaries to know which tabs to restore.
            switch (TabActivateAction)
            {
                case TabActivateOption.eDisableInactiveTabs:
                    if (bActivate)
                    {
                        DisableInactiveTabs(true);
                    }
                    else
                    {
                        EnableInactiveTabs();
                    }
                    break;
                case TabActivateOption.eHideInactiveTabs:
                    if (bActivate)
                    {
                        HideInactiveTabs(true);
                    }
                    else
                    {
                        ShowInactiveTabs();
                    }
                    break;
                case TabActivateOption.eDisableInactiveMainTabs:
                    if (bActivate)
                    {
                        DisableInactiveTabs(false);
                    }
                    else
                    {
                        EnableInactiveTabs();
                    }
                    break;
                case TabActivateOption.eHideInactiveMainTabs:
                    if (bActivate)
                    {
                        HideInactiveTabs(false);
                    }
                    else
                    {
                        ShowInactiveTabs();
                    }
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Runs while the current profile is being saved. When there is an active document, CanShow
        /// is true, exactly one document is open and document activation is enabled, it makes the
        /// hidden tabs visible again. ShowInactiveTabs also removes this handler.
        /// </summary>
        protected void RibbonContextualTab_CurrentProfileSavingProcessHideTabs(object sender, Autodesk.AutoCAD.ApplicationServices.ProfileEventArgs e)
        {
            Document oDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (oDoc != null && CanShow &&
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Count == 1 &&
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivationEnabled)
            {
                ShowInactiveTabs();
            }
        }


        private void DisableInactiveTabs(bool bProcessContextualTab)
        {
            RibbonTabCollection oTabs = RibbonServices.GetRibbonTabCollection();
            if (oTabs == null) return;

            foreach (Autodesk.Windows.RibbonTab oTab in oTabs)
            {
                // This tab itself is skipped, matched by local id with the menu group ignored.
                if (oTab == null || RibbonServices.CompareQualifiedIDs(oTab.Id, TabID, true)) continue;
                if (!oTab.IsContextualTab || bProcessContextualTab)
                {
                    // A tracked tab gains one more request. An untracked tab is added only if its
                    // panels are currently enabled.
                    if (m_oDisabledTabs.ContainsKey(oTab))
                    {
                        m_oDisabledTabs[oTab] += 1;	// Increase the counter
                    }
                    else if (oTab.IsPanelEnabled)
                    {
                        m_oDisabledTabs[oTab] = 1;	// Add the tab and set counter to 1
                    }

                    // Only tracked tabs are disabled, so a tab that was already disabled stays out
                    // of the dictionary.
                    if (m_oDisabledTabs.ContainsKey(oTab) && oTab.IsPanelEnabled)
                    {
                        oTab.IsPanelEnabled = false;
                    }
                }
            }
        }

        private void EnableInactiveTabs()
        {
            Collection<Autodesk.Windows.RibbonTab> oEnabled = new Collection<Autodesk.Windows.RibbonTab>();
            Collection<Autodesk.Windows.RibbonTab> oStatusChanged = new Collection<Autodesk.Windows.RibbonTab>();
            Collection<Autodesk.Windows.RibbonTab> oRemoved = new Collection<Autodesk.Windows.RibbonTab>();

            // The dictionary cannot change while it is being enumerated, so entries are first
            // sorted into lists and changed afterwards. For example, a tab disabled by two
            // activations has count 2: the first call lowers it to 1 and the tab stays disabled,
            // and the second call re-enables and removes it.
            foreach (KeyValuePair<Autodesk.Windows.RibbonTab, int> p in m_oDisabledTabs)
            {
                Autodesk.Windows.RibbonTab oTab = p.Key;
                int nCount = p.Value;
                // Entries with a null key or a non-positive count are dropped without touching the
                // tab.
                if (oTab == null || nCount <= 0)
                {
                    oRemoved.Add(oTab);
                }
                else if (nCount == 1)
                {
                    oEnabled.Add(oTab);
                }
                else
                {
                    oStatusChanged.Add(oTab);
                }
            }

            foreach (Autodesk.Windows.RibbonTab oTab in oEnabled)
            {
                if (oTab != null && !oTab.IsPanelEnabled)
                {
                    oTab.IsPanelEnabled = true;
                }
                m_oDisabledTabs.Remove(oTab);
            }
            oEnabled.Clear();

            foreach (Autodesk.Windows.RibbonTab oTab in oStatusChanged)
            {
                m_oDisabledTabs[oTab] -= 1;
            }
            oStatusChanged.Clear();

            foreach (Autodesk.Windows.RibbonTab oTab in oRemoved)
            {
                m_oDisabledTabs.Remove(oTab);
            }
            oRemoved.Clear();
        }

        private void HideInactiveTabs(bool bProcessContextualTab)
        {
            RibbonTabCollection oTabs = RibbonServices.GetRibbonTabCollection();
            if (oTabs == null) return;

            // Each call adds a profile-saving subscription, and each ShowInactiveTabs call removes
            // one.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.UserConfigurationManager.CurrentProfileSaving += new ProfileEventHandler(RibbonContextualTab_CurrentProfileSavingProcessHideTabs);
            string strActiveTabID = null;
            foreach (Autodesk.Windows.RibbonTab oTab in oTabs)
            {
                if (oTab == null || RibbonServices.CompareQualifiedIDs(oTab.Id, TabID, true)) continue;
                if (!oTab.IsContextualTab || bProcessContextualTab)
                {
                    // Only tabs not yet tracked are recorded. Of those, the first active one
                    // becomes the tab to reactivate later.
                    if (!m_oHiddenTabs.ContainsKey(oTab))
                    {
                        if (oTab.IsActive && strActiveTabID == null)
                        {
                            strActiveTabID = oTab.Id;
                        }
                        if (oTab.IsVisible)
                        {
                            m_oHiddenTabs[oTab] = 1;	// Add the tab and set counter to 1
                        }
                    }

                    if (m_oHiddenTabs.ContainsKey(oTab) && oTab.IsVisible)
                    {
                        oTab.IsVisible = false;
                    }
                }
            }
            // A call that finds no active untracked tab keeps the id remembered earlier.
            if (strActiveTabID != null)
            {
                m_ActiveTabID = strActiveTabID;
            }
        }

        private void ShowInactiveTabs()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.UserConfigurationManager.CurrentProfileSaving -= new ProfileEventHandler(RibbonContextualTab_CurrentProfileSavingProcessHideTabs);

            Collection<Autodesk.Windows.RibbonTab> oVisible = new Collection<Autodesk.Windows.RibbonTab>();
            Collection<Autodesk.Windows.RibbonTab> oStatusChanged = new Collection<Autodesk.Windows.RibbonTab>();
            Collection<Autodesk.Windows.RibbonTab> oRemoved = new Collection<Autodesk.Windows.RibbonTab>();

            // Uses the same three-way split as EnableInactiveTabs. HideInactiveTabs always enters
            // a count of 1, so a recorded tab is restored on the first call.
            foreach (KeyValuePair<Autodesk.Windows.RibbonTab, int> p in m_oHiddenTabs)
            {
                Autodesk.Windows.RibbonTab oTab = p.Key;
                int nCount = p.Value;
                if (oTab == null || nCount <= 0)
                {
                    oRemoved.Add(oTab);
                }
                else if (nCount == 1)
                {
                    oVisible.Add(oTab);
                }
                else
                {
                    oStatusChanged.Add(oTab);
                }
            }

            foreach (Autodesk.Windows.RibbonTab oTab in oVisible)
            {
                if (oTab != null && !oTab.IsVisible)
                {
                    oTab.IsVisible = true;
                    // Only the tab that was active before hiding is made active again, and the
                    // remembered id is then cleared.
                    if (oTab.Id == m_ActiveTabID)
                    {
                        oTab.IsActive = true;
                        m_ActiveTabID = null;
                    }
                }
                // The entry is removed even if the tab had already become visible again.
                m_oHiddenTabs.Remove(oTab);
            }
            oVisible.Clear();

            foreach (Autodesk.Windows.RibbonTab oTab in oStatusChanged)
            {
                m_oHiddenTabs[oTab] -= 1;
            }
            oStatusChanged.Clear();

            foreach (Autodesk.Windows.RibbonTab oTab in oRemoved)
            {
                m_oHiddenTabs.Remove(oTab);
            }
            oRemoved.Clear();
        }

        protected void SetRibbonPaletteSetCreateEventHandle()
        {
            // Deferred setup: when the palette set is created, the handler subscribes to
            // ContextualTabDisplayed.
            Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSetCreated += new System.EventHandler(RibbonServices_RibbonPaletteSetCreated);
        }

        void RibbonServices_RibbonPaletteSetCreated(object sender, EventArgs e)
        {
            SetContextualTabDisplayEventHandler();
        }

        protected void SetContextualTabDisplayEventHandler()
        {
            // Without a palette set no subscription is made; SetRibbonPaletteSetCreateEventHandle
            // covers that case.
            if (Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet != null)
            {
                Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.ContextualTabDisplayed += new EventHandler<Autodesk.AutoCAD.Ribbon.ContextualTabEventArgs>(RibbonPaletteSet_ContextualTabDisplayed);
            }
        }

        void RibbonPaletteSet_ContextualTabDisplayed(object sender, Autodesk.AutoCAD.Ribbon.ContextualTabEventArgs e)
        {
            if (e == null) return;
            // The hidden list is checked only when this tab was not found among the displayed
            // tabs.
            if (!ProcessContextualTabDisplayed(e.DisplayedTabs, true))
            {
                ProcessContextualTabDisplayed(e.HiddenTabs, false);
            }
        }

        private bool ProcessContextualTabDisplayed(Collection<Autodesk.Windows.RibbonTab> oTabs, bool bShow)
        {
            if (oTabs == null) return false;

            foreach (Autodesk.Windows.RibbonTab oTab in oTabs)
            {
                // The ribbon has already shown or hidden the tab, so only initialization and the
                // effect on other tabs are handled here. True is returned as soon as the tab
                // matches, whether or not initialization succeeded.
                if (RibbonServices.CompareQualifiedIDs(oTab.Id, TabID, true))
                {
                    if (bShow)
                    {
                        if (Initialize(oTab))
                        {
                            TabActivated(bShow);
                        }
                    }
                    else if (m_bInit)
                    {
                        TabActivated(bShow);
                        Uninitialize();
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
