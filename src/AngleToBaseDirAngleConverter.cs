/*
 * Converts an angle to one measured from the drawing's base direction and back, following ANGBASE
 * and ANGDIR. Convert refreshes the cached base and direction from its bound values, and
 * ConvertBack inverts using that cache. The reverse direction therefore uses the values from the
 * last Convert, or from the constructor if Convert has not run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.AutoCADM.Ribbon
{
	class AngleToBaseDirAngleConverter : IMultiValueConverter
	{
		double m_anglebase;
		bool m_bClockwise;

		public AngleToBaseDirAngleConverter()
		{
			// ANGBASE comes in radians. Caching it in degrees lets it be subtracted directly from
			// the degree-valued angle in Convert.
			m_anglebase = (double)AcAp.GetSystemVariable("ANGBASE") * 180.0 / Math.PI;
			m_bClockwise = System.Convert.ToBoolean(AcAp.GetSystemVariable("ANGDIR"));
		}

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// values[0] ANGLE
			// values[1] ANGBASE
			// values[2] ANGDIR

			if (values == null || values.Length != 3)
			{
				return null;
			}

			if (values[0] == null || values[1] == null || values[2] == null)
			{
				return null;
			}

			double angle = System.Convert.ToDouble(values[0]);
			// The bound values replace the cached ones, so ConvertBack inverts the latest mapping.
			// ANGBASE is bound in radians and kept in degrees, as in the constructor.
			m_anglebase = System.Convert.ToDouble(values[1]) * 180.0 / Math.PI;
			m_bClockwise = System.Convert.ToBoolean(values[2]);

			// Example: an angle of 30 with an ANGBASE of 90 degrees gives -60, which normalises to
			// 300. With ANGDIR set, it is mirrored to 60.
			double base_dir_angle = angle - m_anglebase;
			base_dir_angle %= 360.0;
			if (base_dir_angle < 0.0)
				base_dir_angle += 360.0;

			if (m_bClockwise)
				base_dir_angle = 360.0 - base_dir_angle;

			// The second normalisation turns 360 - 0 into 0.
			base_dir_angle %= 360.0;
			if (base_dir_angle < 0.0)
				base_dir_angle += 360.0;

			return base_dir_angle;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			object[] rt = new object[3];

			// Only ANGLE is written back, so ANGBASE and ANGDIR stay unchanged.
			rt[1] = rt[2] = Binding.DoNothing;

			double base_dir_angle = System.Convert.ToDouble(value);
			// Reverses Convert: 60 clockwise becomes 300, adding 90 gives 390, and mod 360 gives
			// 30.
			if (m_bClockwise)
				base_dir_angle = 360.0 - base_dir_angle;

			base_dir_angle += m_anglebase;
			base_dir_angle %= 360.0;

			if (base_dir_angle < 0.0)
				base_dir_angle += 360.0;

			rt[0] = base_dir_angle;

			return rt;
		}
	}

}  // end of Autodesk.AutoCADM.Ribbon
