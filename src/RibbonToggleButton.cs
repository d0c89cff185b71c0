/*
 * Abstract base for ribbon toggle buttons that take their name, text and tooltip from the menu
 * macro named by the derived class's MenuMacroID. Construction runs InitFromMenuMacro, puts in
 * front of Name a localized prefix loaded once by the static constructor, and then starts keeping
 * Text and the tooltip title in step. While the button is initialized it listens to the
 * application's Idle event. It raises a change for IsPressed whenever the getter returns something
 * other than the stored field, so derived classes can report outside state by overriding the
 * getter.
 */
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using System;
using System.ComponentModel;
using System.Windows;

namespace Autodesk.AutoCADM.Ribbon
{
    public abstract class RibbonToggleButton : Autodesk.Windows.RibbonToggleButton
    {
        /// <summary>
        /// Loaded from the AmRibbon string resources; it stays empty if the dictionary is null.
        /// </summary>
        static string m_strNamePrefix = "";
        protected bool m_bPressed = false;
        protected bool mInProgressTextChg = false; // to avoid the reentrance while tooltip title and button text sync up each time

        public RibbonToggleButton()
        {
            Init();
            // Subscribed after Init, so the Text set during initialization does not start a sync.
            PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
        }

        static RibbonToggleButton()
        {
            if (string.IsNullOrEmpty(m_strNamePrefix))
            {
                Uri resourceLocator = new Uri("/AmRibbon;component/Resource/Strings.xaml", UriKind.Relative);
                ResourceDictionary resxMyResources = (ResourceDictionary)Application.LoadComponent(resourceLocator);
                if (resxMyResources != null)
                {
                    m_strNamePrefix = (string)resxMyResources["RibbonToggleButtonNamePrefix"];
                }
            }
        }
        public virtual bool IsPressed
        {
            get { return m_bPressed; }
            set { m_bPressed = value; }
        }
        protected virtual string MenuMacroID
        {
            get { return ""; }
        }

        protected override void OnInitialized(Object sender, EventArgs e)
        {
            // Idle polling lasts only while the button is initialized; OnUninitialized removes the
            // handler.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnApplicationIdle;
            base.OnInitialized(sender, e);
        }

        protected override void OnUninitialized(object sender, EventArgs e)
        {
            base.OnUninitialized(sender, e);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnApplicationIdle;
        }

        protected void OnApplicationIdle(object sender, EventArgs e)
        {
            // The field is read before the getter runs. The base getter returns that same field,
            // so nothing fires; an override that refreshes the field from outside state makes the
            // two differ once per change.
            bool bPrevious = m_bPressed;
            if (bPrevious != this.IsPressed)
            {
                NotifyPropertyChanged("IsPressed");
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Empty text is filled from the tooltip title, and any other text is copied into the
            // title. The flag stops the resulting property change from re-entering this branch.
            if (!mInProgressTextChg && e.PropertyName == "Text")
            {
                RibbonToolTip tooltip = this.ToolTip as RibbonToolTip;
                if (tooltip == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(Text))
                {
                    mInProgressTextChg = true;
                    Text = tooltip.Title;
                    mInProgressTextChg = false;

                }
                else if (Text != tooltip.Title)
                {
                    mInProgressTextChg = true;
                    tooltip.Title = Text;
                    mInProgressTextChg = false;
                }
            }
        }

        protected virtual void InitFromMenuMacro()
        {
            // MenuMacroID is virtual and is read during the base constructor, so an override must
            // not depend on the derived constructor body having run.
            if (!string.IsNullOrEmpty(MenuMacroID))
            {
                RibbonMenuMacro menuMacro = RibbonServices.GetMenuMacro(MenuMacroID);
                if (menuMacro == null)
                {
                    return;
                }

                // Name and Text take the macro name only when they are empty.
                if (string.IsNullOrEmpty(Name))
                {
                    Name = menuMacro.Name;
                }
                if (string.IsNullOrEmpty(Text))
                {
                    Text = menuMacro.Name;
                }

                CommandToolTipData oToolTipData = menuMacro.ToolTipData;
                if (oToolTipData == null)
                {
                    return;
                }
                string strTitle = string.Empty;
                // A title already present in the tooltip data is kept. Only an empty one is
                // filled, from Name, or else from Text with carriage returns turned into spaces.
                if (!string.IsNullOrEmpty(Name)) //Somehow name = the toooltip title in other ribbon controls; thus just reuse the existing logic to avoid any missing
                {
                    strTitle = Name;
                }
                else if (!string.IsNullOrEmpty(Text))
                {
                    strTitle = Text.Replace('\r', ' '); // adjust the Text to the formatted string
                }

                if (string.IsNullOrEmpty(oToolTipData.Title))
                {
                    oToolTipData.Title = strTitle;
                }
                // The tooltip is rebuilt from the data even when its title was already set.
                ToolTip = ToolTipUtil.CreateToolTip(oToolTipData);
            }
        }

        private void Init()
        {
            InitFromMenuMacro();

            if (!string.IsNullOrEmpty(Name))
            {
                // The prefix and a space go in front of any non-empty name, including one just
                // taken from the macro. For example, "X" becomes the prefix followed by " X".
                Name = m_strNamePrefix + " " + Name;
            }
        }
    }
}
