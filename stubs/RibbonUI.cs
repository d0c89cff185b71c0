// Stand-in for the host program's ribbon UI library: tabs, panels and items as plain objects,
// shown and hidden by the ribbon control, with public ways to raise the events the host raises.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Windows
{
    public enum RibbonItemResizeStyles
    {
        NoResize,
        Any
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }
    }

    public static class RibbonUtil
    {
        /// <summary>Splits "MENUGROUP.LocalId" at its first dot; an id without one has no menu group.</summary>
        public static void SplitId(string strQualifiedId, out string strMenuGroup, out string strLocalId)
        {
            int nDot = strQualifiedId.IndexOf('.');
            strMenuGroup = nDot < 0 ? "" : strQualifiedId.Substring(0, nDot);
            strLocalId = strQualifiedId.Substring(nDot + 1);
        }
    }

    public class RibbonItem : INotifyPropertyChanged
    {
        string m_strText;

        public RibbonItem()
        {
            IsVisible = true;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public object ToolTip { get; set; }
        public bool IsVisible { get; set; }

        public string Text
        {
            get { return m_strText; }
            set
            {
                m_strText = value;
                NotifyPropertyChanged("Text");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }

        public virtual void CopyFrom(RibbonItem source)
        {
            Id = source.Id;
            Name = source.Name;
            Text = source.Text;
            Tag = source.Tag;
            ToolTip = source.ToolTip;
            IsVisible = source.IsVisible;
        }

        protected virtual void OnInitialized(object sender, EventArgs e)
        {
        }

        protected virtual void OnUninitialized(object sender, EventArgs e)
        {
        }

        /// <summary>The ribbon has created this item's control.</summary>
        public void RaiseInitialized()
        {
            OnInitialized(this, EventArgs.Empty);
        }

        /// <summary>The ribbon has removed this item's control.</summary>
        public void RaiseUninitialized()
        {
            OnUninitialized(this, EventArgs.Empty);
        }
    }

    public class RibbonCommandItem : RibbonItem
    {
        public RibbonItemResizeStyles ResizeStyle { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
    }

    public class RibbonToggleButton : RibbonButton
    {
    }

    public class RibbonCombo : RibbonItem
    {
    }

    public class RibbonSpinner : RibbonItem
    {
        protected virtual string ConvertToString(object value, CultureInfo info)
        {
            return value == null ? "" : value.ToString();
        }

        protected virtual object ConvertFromString(string stringValue, CultureInfo info)
        {
            return stringValue;
        }
    }

    public class RibbonPanel
    {
        public RibbonPanel()
        {
            IsEnabled = true;
            IsVisible = true;
            Items = new Collection<RibbonItem>();
        }
        public string Id { get; set; }
        public string UID { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public Collection<RibbonItem> Items { get; private set; }
    }

    public class RibbonTab : INotifyPropertyChanged
    {
        bool m_bActive;

        public RibbonTab()
        {
            IsVisible = true;
            IsPanelEnabled = true;
            Panels = new Collection<RibbonPanel>();
        }

        public string Id { get; set; }
        public bool IsContextualTab { get; set; }
        public bool IsMergedContextualTab { get; set; }
        public bool IsVisible { get; set; }
        public bool IsPanelEnabled { get; set; }
        public Collection<RibbonPanel> Panels { get; private set; }

        /// <summary>A change raises PropertyChanged, and activation also raises Activated.</summary>
        public bool IsActive
        {
            get { return m_bActive; }
            set
            {
                if (m_bActive == value) return;
                m_bActive = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsActive"));
                }
                if (value && Activated != null)
                {
                    Activated(this, EventArgs.Empty);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Activated;

        public RibbonPanel FindPanel(string strId)
        {
            foreach (RibbonPanel oPanel in Panels)
            {
                if (oPanel.Id == strId) return oPanel;
            }
            return null;
        }

        public RibbonItem FindItem(string strId, bool bSearchSubItems)
        {
            foreach (RibbonPanel oPanel in Panels)
            {
                foreach (RibbonItem oItem in oPanel.Items)
                {
                    if (oItem.Id == strId) return oItem;
                }
            }
            return null;
        }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
    }

    public class RibbonControl
    {
        public RibbonControl()
        {
            Tabs = new RibbonTabCollection();
        }

        public RibbonTabCollection Tabs { get; private set; }

        /// <summary>Makes the tab visible; activating it deactivates the tab that was active.</summary>
        public void ShowContextualTab(RibbonTab oTab, bool bMerged, bool bActivate)
        {
            oTab.IsVisible = true;
            if (bActivate)
            {
                foreach (RibbonTab oOther in Tabs)
                {
                    if (oOther != oTab) oOther.IsActive = false;
                }
                oTab.IsActive = true;
            }
        }

        public void HideContextualTab(RibbonTab oTab)
        {
            oTab.IsActive = false;
            oTab.IsVisible = false;
        }
    }

    public class TaskDialog
    {
        public object Source { get; private set; }
        public object DialogId { get; private set; }
        public Dictionary<string, string> Parameters { get; private set; }
        /// <summary>The last dialog shown, so a run can show what the plug-in reported.</summary>
        public static TaskDialog LastShown { get; set; }

        public static TaskDialog CreateFromFile(object oSource, object oDialogId, Dictionary<string, string> oParameters)
        {
            return new TaskDialog { Source = oSource, DialogId = oDialogId, Parameters = oParameters };
        }

        public void Show(IntPtr hOwner)
        {
            // This stub only records the dialog and displays nothing, unlike the library's
            // TaskDialog, which shows a window.
            LastShown = this;
        }
    }
}

namespace Autodesk.Windows.Media
{
    /// <summary>The host's bitmap; relative UriSource values resolve against BaseUri. It draws nothing.</summary>
    public class AdaptiveBitmap : System.Windows.Media.Imaging.BitmapSource
    {
        public Uri BaseUri { get; set; }
        public Uri UriSource { get; set; }

        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new AdaptiveBitmap();
        }
    }
}
