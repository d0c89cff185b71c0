/*
 * Spinner that formats and parses its own text: doubles are displayed through the AutoCAD unitless
 * number formatter, and typed text is read back as a double.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;
using System.Globalization;
using Autodesk.AutoCAD.Ribbon;

namespace Autodesk.AutoCADM.Ribbon
{
    internal class RibbonFormattedSpinner : RibbonSpinner
    {
        protected override string ConvertToString(object value, CultureInfo info)
        {
            // Null shows as an empty box, and non-double values fall back to ToString.
            if (value == null)
            {
                return "";
            }

            if (value is double)
            {
                return Autodesk.AutoCAD.Internal.TextIPEUtils.NoUnitsNumberToString((double)value);
            }
            return value.ToString();
        }

        protected override object ConvertFromString(string stringValue, CultureInfo info)
            {
                double value;
                // NumberStyles.Number accepts a sign, group separators and a decimal point for the
                // given culture, but no exponent. For example, "1,234.5" under en-US gives 1234.5.
                // Unparsable text returns null.
                if (double.TryParse(stringValue, NumberStyles.Number, info, out value))
                {
                    return value;
                }
                else
                {
                    return null; 
                }
            }

    }
}
