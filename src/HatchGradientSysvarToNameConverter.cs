/*
 * Maps a one-based gradient index from a system variable to a gradient pattern name and back,
 * using the standard gradient pattern list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Converter of system variables representing hatches.
	/// This system variable is used for adding gradient patterns.
	/// </summary>
	class HatchGradientSysvarToNameConverter : IValueConverter
	{
		public object Convert(
			object value,
			Type targetType,
			object parameter,
			System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return value;

			if (value == DependencyProperty.UnsetValue)
				return DependencyProperty.UnsetValue;

			var idx = value as short?;
			if (idx == null)
				return DependencyProperty.UnsetValue;

			var gradientIndex = (short)idx;
			// Only 1 to 9 are accepted; for example, 3 selects GradientPatterns[2]. Null passes
			// through, while values that are not shorts or are out of range give UnsetValue.
			if (gradientIndex < 1 || gradientIndex > 9)
				return DependencyProperty.UnsetValue;

			--gradientIndex;
			var p = Autodesk.AutoCAD.Windows.Data.HatchPatterns.Instance.GradientPatterns;
			return p[gradientIndex];
		}

		public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			System.Globalization.CultureInfo culture)
		{
			var tmp = value as string;
			if (tmp == null)
				return null;

			var p = Autodesk.AutoCAD.Windows.Data.HatchPatterns.Instance.GradientPatterns;
			// An unknown name gives an IndexOf of -1, so 0 is returned.
			var gradientIndex = p.IndexOf(tmp) + 1;

			return (short)gradientIndex;
		}
	}
}
