/*
 * WPF value converters for the notes ribbon. Two of them map an integer option to a themed image
 * by building a resource key from the value and the binding parameter. AmHeightToScaleConverter
 * converts between a text height and a scale factor, using the standard text height and note scale
 * held by the AmNoteIPETab singleton. AmHeightFocusConverter passes values through unchanged. Both
 * height converters move keyboard focus to the drawing view and share ScaleFactorFlag on that
 * singleton: a scale edit sets it and a direct height edit clears it. The last converter turns a
 * count into a bool, and converters with no reverse path return null from ConvertBack.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

using AcWin = Autodesk.Windows;

namespace Autodesk.AutoCADM.Ribbon
{
    internal class LeaderJustificationToImagesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)              
        {
            // Values outside 0..11 return null, so the binding shows no image. The value must be a
            // boxed int, or the cast throws.
            int nValue = (int)value;
            if (nValue < 0 || nValue > 11)
            {
                return null ;
            }
            // The key is the prefix, then the index, an underscore, and the parameter twice around
            // a slash. For example, value 3 with parameter "X" gives
            // ...$RC_AMNOTE_LEADERJUSTIFICATION3_X/X.
            string strKey = "res:///acadm.dll/$10/$RC_AMNOTE_LEADERJUSTIFICATION";
            strKey += nValue.ToString() + "_";
            strKey += (string)parameter;
            strKey += "/";
            strKey += (string)parameter;

            return Windows.ObservableThemedSource.Instance.Images[strKey];
        }
        public object ConvertBack(Object values, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    internal class FlowAlignmentToImagesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int nValue = (int)value;
            // Only indexes 0..2 are accepted. The key is built the same way as the leader
            // justification key, so value 1 with parameter "X" gives ...FLOWALIGNMENT1_X/X.
            if (nValue < 0 || nValue > 2)
            {
                return null;
            }
            string strKey = "res:///acadm.dll/$10/$RC_AMNOTE_FLOWALIGNMENT";
            strKey += nValue.ToString() + "_";
            strKey += (string)parameter;
            strKey += "/";
            strKey += (string)parameter;

            return Windows.ObservableThemedSource.Instance.Images[strKey];
        }
        public object ConvertBack(Object values, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    internal class AmHeightToScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double nHeight;
            // Only string input is accepted; a non-string value or unparsable text returns null.
            if (value is string)
            {
                if (!double.TryParse((string)value, out nHeight))
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            double nStandardTextHeight = Interop.Ribbon.AmNoteIPETab.Instance.StandardTextHeight;   // standard height should use the text style when entering

            // A zero standard height would divide by zero, so null is returned instead.
            if (nStandardTextHeight == 0)
            {
                return null;
            }
            double nNoteScale = Interop.Ribbon.AmNoteIPETab.Instance.NoteScale;
            // The scale is the height divided by the standard height times the note scale. For
            // example, "5" with standard height 2.5 and note scale 1 gives 2.0.
            double nScale = nHeight / (nStandardTextHeight * nNoteScale);
            return nScale;
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {

            // Focus returns to the drawing view as soon as the spinner commits, before the value
            // is checked.
            Autodesk.AutoCAD.Internal.Utils.SetFocusToDwgView();

            double nScale;
            if (value is double)
            {
                nScale = (double)value;
            }
            else
            {
                return null;
            }

            double nStandardTextHeight = Interop.Ribbon.AmNoteIPETab.Instance.StandardTextHeight;   // standard height should use the text style when entering
            if (nStandardTextHeight == 0)
            {
                return null;
            }
            double nNoteScale = Interop.Ribbon.AmNoteIPETab.Instance.NoteScale;
            // This is the inverse of Convert: scale 2.0 with standard height 2.5 and note scale 1
            // gives 5, returned as the string "5".
            double nHeight = nScale * nStandardTextHeight * nNoteScale;
            // Marks the height as coming from a scale edit. AmHeightFocusConverter clears the same
            // flag when the height is edited directly.
            Interop.Ribbon.AmNoteIPETab.Instance.ScaleFactorFlag = true;
            return nHeight.ToString();
        }
    }

    internal class AmHeightFocusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value passes through unchanged; only ConvertBack has side effects.
            return value; 
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Autodesk.AutoCAD.Internal.Utils.SetFocusToDwgView();
            Interop.Ribbon.AmNoteIPETab.Instance.ScaleFactorFlag = false;
            return value;
        }
    }

    internal class DimStyleCountToVisibilityConverter : IValueConverter
        {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a bool that is true only when the count exceeds the parameter. Count 3 with
            // "1" gives true, and count 1 with "1" gives false. A parameter that is not an integer
            // gives false.
            int countOfDimStyles = (int) value;
            int returnIfLesserThan;
            bool result = int.TryParse((string)parameter, out returnIfLesserThan);
            if (!result)
            {
                return false;
            }
            if (countOfDimStyles > returnIfLesserThan)
            {
                return true;
            }
            return false;
        }
        public object ConvertBack(Object values, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
