/*
 * Binds a ribbon toggle's checked state and runs a command macro when the user flips it: OnMacro
 * on checking and OffMacro on unchecking, each skipped when empty.
 */
using System;
using System.Windows.Data;

namespace Autodesk.AutoCADM.Ribbon
{
    public class RibbonCommandToggleButtonConverter : IValueConverter
    {
        public string OnMacro { get; set; }
        public string OffMacro { get; set; }

        /// <summary>
        /// Derived converters can override this to compute the checked state from a non-bool
        /// source. The default expects a boxed bool.
        /// </summary>
        protected virtual bool IsChecked(object value)
        {
            return (bool)value;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return IsChecked(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool newChecked = (bool)value;

            if (newChecked && !string.IsNullOrEmpty(this.OnMacro))
            {
                // The macro is sent echoed, as a menu macro and asynchronously, cancelling any
                // running command. The value is returned unchanged so the binding still updates.
                RibbonServices.SendStringToExecute(this.OnMacro, true, true, false, true, false);
            }
            else if (!newChecked && !string.IsNullOrEmpty(this.OffMacro))
            {
                RibbonServices.SendStringToExecute(this.OffMacro, true, true, false, true, false);
            }

            return value;
        }
    }
}
