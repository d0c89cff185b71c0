// Stand-in for the host program's ribbon services: the ribbon palette set and its events, the
// command button and the built-in hatch pattern image converter.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; set; }

        public static event EventHandler RibbonPaletteSetCreated;

        /// <summary>Creates the palette set around the given ribbon and raises RibbonPaletteSetCreated.</summary>
        public static void CreateRibbonPaletteSet(RibbonControl oRibbonControl)
        {
            RibbonPaletteSet = new RibbonPaletteSet(oRibbonControl);
            if (RibbonPaletteSetCreated != null)
            {
                RibbonPaletteSetCreated(null, EventArgs.Empty);
            }
        }
    }

    public class ContextualTabEventArgs : EventArgs
    {
        public ContextualTabEventArgs(Collection<Autodesk.Windows.RibbonTab> oDisplayedTabs, Collection<Autodesk.Windows.RibbonTab> oHiddenTabs)
        {
            DisplayedTabs = oDisplayedTabs;
            HiddenTabs = oHiddenTabs;
        }
        public Collection<Autodesk.Windows.RibbonTab> DisplayedTabs { get; private set; }
        public Collection<Autodesk.Windows.RibbonTab> HiddenTabs { get; private set; }
    }

    public class RibbonPaletteSet
    {
        public RibbonPaletteSet(RibbonControl oRibbonControl)
        {
            RibbonControl = oRibbonControl;
        }

        public RibbonControl RibbonControl { get; private set; }

        public event EventHandler<ContextualTabEventArgs> ContextualTabDisplayed;

        /// <summary>The ribbon shows and hides contextual tabs by its own rules, then reports them.</summary>
        public void DisplayContextualTabs(Collection<Autodesk.Windows.RibbonTab> oDisplayedTabs, Collection<Autodesk.Windows.RibbonTab> oHiddenTabs)
        {
            foreach (Autodesk.Windows.RibbonTab oTab in oDisplayedTabs) oTab.IsVisible = true;
            foreach (Autodesk.Windows.RibbonTab oTab in oHiddenTabs) oTab.IsVisible = false;
            if (ContextualTabDisplayed != null)
            {
                ContextualTabDisplayed(this, new ContextualTabEventArgs(oDisplayedTabs, oHiddenTabs));
            }
        }
    }

    public class RibbonCommandButton : RibbonButton, ICommand
    {
        public RibbonCommandButton()
        {
            CommandHandler = this;
        }

        public object CommandHandlerBinding { get; set; }
        public ICommand CommandHandler { get; set; }
        public string Macro { get; set; }
        public string MenuMacroId { get; set; }

        public override void CopyFrom(Autodesk.Windows.RibbonItem source)
        {
            base.CopyFrom(source);
            RibbonCommandButton oButton = source as RibbonCommandButton;
            if (oButton != null)
            {
                CommandHandlerBinding = oButton.CommandHandlerBinding;
                Macro = oButton.Macro;
                MenuMacroId = oButton.MenuMacroId;
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>Runs the button's macro in the active document.</summary>
        public void Execute(object parameter)
        {
            Autodesk.AutoCAD.Internal.Utils.Do_Cmd(Macro, false, true, false, false);
        }
    }

    /// <summary>The host's pattern renderer is not rebuilt: this converter draws nothing.</summary>
    public class HatchAllPatternImageConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
