/*
 * Supplies WPF converters and data classes for ribbon bindings. One converter routes color values
 * through the UI color collection and caches three special color items. A set of fixed hatch
 * patterns is merged into the standard hatch lists. AcmHatchPatterns is a lazily created singleton
 * that holds seven AcmHatchPattern entries keyed by name, and the image converter, the
 * current-pattern converter and the merged pattern list all read from it. Each pattern picks its
 * spacing from MEASUREMENT and its image folder from COLORTHEME when it is asked.
 * HatchCurrentPatternConverter maps six bound hatch values to one displayed name, giving an
 * entry's name when the bound pattern is USER and its scale, angle and double flag match that
 * entry.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;

using AcRx = Autodesk.AutoCAD.Runtime;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.Colors;

#pragma warning disable 0618

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Converter of system variables representing colors.
	/// This converter adds extra colors to DataItemCollection.
	/// </summary>
	class AddNewColorConverter : IValueConverter
	{
		/// <summary>
		/// Each cache starts null and is filled on first access by its property below. If no item
		/// matches, the cache stays null and the search runs again on the next access.
		/// </summary>
		static INamedValue mExtraColorItem;
		static INamedValue mByLayerColorItem;
		static INamedValue mByBlockColorItem;

		/// <summary>
		/// Both directions pass the value through the same helper, so the collection is updated
		/// whichever side of the binding changes.
		/// </summary>
		public object Convert(
			object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return AddColorIfNotContain(value);
		}

		public object ConvertBack(
			object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return AddColorIfNotContain(value);
		}

		/// <summary>
		/// Returns whatever the Colors collection's AddIfNotContain gives back. When the collection
		/// is null, the value passes through unchanged.
		/// </summary>
		private static object AddColorIfNotContain(object value)
		{
			var Colors = AcAp.UIBindings.Collections.Colors;
			if (Colors != null)
				value = Colors.AddIfNotContain(value);
			return value;
		}

		/// <summary>
		/// Scans the UI color collection for the first item whose color index is 257 and keeps it
		/// for later calls.
		/// </summary>
		public static INamedValue ExtraColorItem
		{
			get
			{
				if (mExtraColorItem == null)
				{
					var colors = AcAp.UIBindings.Collections.Colors;
					for (var i = 0; i < colors.Count; ++i)
					{
						var item = colors[i] as INamedValue;
						var col = item.Value as Autodesk.AutoCAD.Colors.Color;
						if (col.ColorIndex == 257)
						{
							mExtraColorItem = item;
							break;
						}
					}
				}
				return mExtraColorItem;
			}
		}

		/// <summary>
		/// Same scan as ExtraColorItem, keyed on color index 256.
		/// </summary>
		public static INamedValue ByLayerColorItem
		{
			get
			{
				if (mByLayerColorItem == null)
				{
					var colors = AcAp.UIBindings.Collections.Colors;
					for (var i = 0; i < colors.Count; ++i)
					{
						var item = colors[i] as INamedValue;
						var col = item.Value as Autodesk.AutoCAD.Colors.Color;
						if (col.ColorIndex == 256)
						{
							mByLayerColorItem = item;
							break;
						}
					}
				}
				return mByLayerColorItem;
			}
		}

		/// <summary>
		/// Same scan again, keyed on color index 0.
		/// </summary>
		public static INamedValue ByBlockColorItem
		{
			get
			{
				if (mByBlockColorItem == null)
				{
					var colors = AcAp.UIBindings.Collections.Colors;
					for (var i = 0; i < colors.Count; ++i)
					{
						var item = colors[i] as INamedValue;
						var col = item.Value as Autodesk.AutoCAD.Colors.Color;
						if (col.ColorIndex == 0)
						{
							mByBlockColorItem = item;
							break;
						}
					}
				}
				return mByBlockColorItem;
			}
		}
	}
}

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Expects six bound values with the pattern name in values[0]. Any other input yields
	/// Binding.DoNothing, which leaves the target as it was.
	/// </summary>
	public class AcmHatchAllPatternImageConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || values.Length != 6)
				return Binding.DoNothing;

			int imageSize = 32;
			if (parameter is int)
				imageSize = (int)parameter;

			string patternname = values[0] as string;
			if (patternname == null)
				return Binding.DoNothing;
			
			// for acm patterns

			if (AcmHatchPatterns.Instance.AllAcmPatterns.Contains(patternname))
			{
				// Names from the fixed pattern set get that pattern's themed image instead of the
				// standard one.
				return DrawAcmPatternImage(values);
			}
			
			// for others

			var cvt = new Autodesk.AutoCAD.Ribbon.HatchAllPatternImageConverter();
			// All other names go to the standard converter with the same arguments, so its own
			// handling of the six values applies.
			return cvt.Convert(values, targetType, parameter, culture);
		}

		/// <summary>
		/// Returns null for a wrong-sized array, a name that is not a string, or a name outside the
		/// fixed set.
		/// </summary>
		private BitmapSource DrawAcmPatternImage(object[] values)
		{
			if (values == null || values.Length != 6)
				return null;

			string patternname = values[0] as string;
			if (patternname == null)
				return null;

			if (AcmHatchPatterns.Instance.AllAcmPatterns.Contains(patternname))
			{
				return AcmHatchPatterns.Instance.GetAcmPatternImage(patternname);
			}

			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Holds one fixed hatch pattern: its angle, two spacings chosen between by MEASUREMENT, the
	/// double-hatch flag and an image that depends on the theme.
	/// </summary>
	public class AcmHatchPattern : INotifyPropertyChanged
	{
		private string m_name;
		private double m_angle;
		private double m_spacing1;
		private double m_spacing2;
		private bool m_isDouble;
		private BitmapSource m_image;
		private string m_imageUri;

		public AcmHatchPattern(string name, double angle, double spacing1, double spacing2, bool isDouble)
		{
			// Every instance subscribes to the COLORTHEME variable, so its image follows theme
			// changes.
			var themeSysVar = AcAp.UIBindings.SystemVariables["COLORTHEME"];
			if (themeSysVar != null)
				themeSysVar.PropertyChanged += new PropertyChangedEventHandler(NotifyColorThemeChanged);

			Name = name;
			Angle = angle;
			Spacing1 = spacing1;
			Spacing2 = spacing2;
			IsDouble = isDouble;
			// The Light path is the base, and LoadImageWithTheme derives the Dark variant from it;
			// for example, AM_45_2 gives ./Resource/Images/Light/AM_45_2.tif.
			OrgImageUri = "./Resource/Images/Light/" + name + ".tif";

			LoadImageWithTheme();
		}

		void NotifyColorThemeChanged(Object sender, PropertyChangedEventArgs e)
		{
			LoadImageWithTheme();
			// The Image setter raises no notification, so the change is announced here after the
			// reload.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("Image"));
		}

		void LoadImageWithTheme()
		{
			var themeSysVar = AcAp.UIBindings.SystemVariables["COLORTHEME"];
			var imageFileName = OrgImageUri;
			// A COLORTHEME value of 0 swaps the folder to /Dark/. Any other value, or a missing
			// variable, keeps /Light/.
			if (themeSysVar != null && (short)themeSysVar.Value == 0)
			{
				imageFileName = imageFileName.Replace("/Light/", "/Dark/");
			}

			var img = new Autodesk.Windows.Media.AdaptiveBitmap();
			// The relative image path resolves against the AmRibbon assembly's resources through
			// this pack URI.
			img.BaseUri = new Uri("pack://application:,,,/AmRibbon;component/");
			img.UriSource = new Uri(imageFileName, UriKind.Relative);

			Image = img;
		}

		/// <summary>
		/// Name of the pattern.
		/// </summary>
		public string Name
		{
			set { m_name = value; }
			get { return m_name; }
		}

		public double Angle
		{
			set { m_angle = value; }
			get { return m_angle; }
		}

		public double Spacing
		{
			get
			{
				// Read on each access, so the result follows MEASUREMENT changes: 0 selects
				// Spacing1 and any other value Spacing2, so AM_45_2 gives 0.1 or 2.5.
				var measurement = (short)AcAp.UIBindings.SystemVariables["MEASUREMENT"].Value;
				if (measurement == 0)
				{
					return m_spacing1;
				}
				else
				{
					return m_spacing2;
				}
			}
		}

		public double Spacing1
		{
			set { m_spacing1 = value; }
			get { return m_spacing1; }
		}

		public double Spacing2
		{
			set { m_spacing2 = value; }
			get { return m_spacing2; }
		}

		public bool IsDouble
		{
			set { m_isDouble = value; }
			get { return m_isDouble; }
		}

		/// <summary>
		/// Image of the pattern.
		/// </summary>
		public BitmapSource Image
		{
			set { m_image = value; }
			get { return m_image; }
		}

		/// <summary>
		/// Gets the path of the pattern image.
		/// </summary>
		private string OrgImageUri
		{
			set { m_imageUri = value; }
			get { return m_imageUri; }
		}

		/// <summary>
		/// For AM_45_2 with MEASUREMENT 0, this yields ^R_-hatchedit, _p, _U, 45, 0.1 and _N, each
		/// followed by a newline.
		/// </summary>
		public string GetCommandString()
		{
			// Answers for -hatchedit are the angle, the spacing for the current MEASUREMENT and _Y
			// or _N for double hatching. Numbers are formatted with the invariant culture, which
			// the command line reads.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "^R_-hatchedit\n_p\n_U\n{0}\n{1}\n{2}\n" , Angle, Spacing, IsDouble ? "_Y" : "_N");
		}

		/// <summary>
		/// Scale and angle must each be within 0.00001 of this pattern's values, and the double
		/// flag must be equal. The current Spacing is used, so whether a pattern matches depends on
		/// MEASUREMENT.
		/// </summary>
		public bool IsPatternMatch(object[] values)
		{
			if (values == null || values.Length != 6)
				return false;

			// values[3] is SCALE
			// values[4] is ANGLE
			// values[5] is DOUBLE

			try {
				var scale = (double)values[3];
				if (Math.Abs(scale - Spacing) > 0.00001) {
					return false;
				}

				var angle = (double)values[4];
				if (Math.Abs(angle - Angle) > 0.00001) {
					return false;
				}

				var isdouble = (bool)values[5];
				if (isdouble != IsDouble) {
					return false;
				}
			}
			catch {
				// A slot holding another boxed type, such as an int, fails its unboxing cast and
				// counts as no match.
				return false;
			}

			return true;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}

	/// <summary>
	/// Lazily created registry of the fixed patterns, keyed by pattern name.
	/// </summary>
	public class AcmHatchPatterns
	{
		private static AcmHatchPatterns m_oInstance;
		Dictionary<string, AcmHatchPattern> m_acmPatterns = new Dictionary<string, AcmHatchPattern>();

		public static AcmHatchPatterns Instance
		{
			get
			{
				if (m_oInstance == null)
				{
					m_oInstance = new AcmHatchPatterns();
				}
				return m_oInstance;
			}
		}

		public AcmHatchPatterns()
		{
			m_acmPatterns.Add("AM_45_2", new AcmHatchPattern("AM_45_2", 45.0, 0.1, 2.5, false));
			m_acmPatterns.Add("AM_45_5", new AcmHatchPattern("AM_45_5", 45.0, 0.22, 5.0, false));
			m_acmPatterns.Add("AM_45_13", new AcmHatchPattern("AM_45_13", 45.0, 0.5, 13.0, false));
			m_acmPatterns.Add("AM_135_2", new AcmHatchPattern("AM_135_2", 135.0, 0.12, 2.7, false));
			m_acmPatterns.Add("AM_135_4", new AcmHatchPattern("AM_135_4", 135.0, 0.19, 4.7, false));
			m_acmPatterns.Add("AM_135_11", new AcmHatchPattern("AM_135_11", 135.0, 0.4, 11.0, false));
			m_acmPatterns.Add("AM_DBL", new AcmHatchPattern("AM_DBL", 45.0, 0.09, 2.3, true));
		}

		/// <summary>
		/// Builds a fresh list on each call. The fixed names are inserted after the first standard
		/// name, or at the start when there are no standard names.
		/// </summary>
		public ObservableCollection<string> AllPatterns
		{
			get
			{
				ObservableCollection<string> allAcmPatterns = new ObservableCollection<string>();

				foreach (HatchRibbonItem acmhatchpattern in HatchPatterns.Instance.AllPatterns)
				{
					allAcmPatterns.Add(acmhatchpattern.ToString());
				}

				int insertPoint = 0;
				if (allAcmPatterns.Count > 0)
					insertPoint = 1;

				// Example: standard names [A, B, C] and fixed names [X, Y] give [A, X, Y, B, C].
				foreach (string pattern in AllAcmPatterns)
				{
					allAcmPatterns.Insert(insertPoint, pattern);
					++insertPoint;
				}

				return allAcmPatterns;
			}
		}

		/// <summary>
		/// Copies the keys into a new collection on each call, so changes to the returned
		/// collection don't reach the registry.
		/// </summary>
		public ObservableCollection<string> AllAcmPatterns
		{
			get
			{
				ObservableCollection<string> allAcmPatterns = new ObservableCollection<string>();

				foreach (KeyValuePair<string, AcmHatchPattern> pair in m_acmPatterns)
				{
					allAcmPatterns.Add(pair.Key);
				}

				return allAcmPatterns;
			}
		}

		/// <summary>
		/// This lookup and the command lookup below both return null for names outside the
		/// registry.
		/// </summary>
		public BitmapSource GetAcmPatternImage(string pattern)
		{
			if (m_acmPatterns.ContainsKey(pattern))
			{
				return m_acmPatterns[pattern].Image;
			}

			return null;
		}

		public string GetAcmPatternCommand(string pattern)
		{
			if (m_acmPatterns.ContainsKey(pattern))
			{
				return m_acmPatterns[pattern].GetCommandString();
			}

			return null;
		}

		/// <summary>
		/// Returns the name of the first registry entry whose scale, angle and double flag match
		/// the bound values. It returns null unless the bound pattern is USER and all three values
		/// are present.
		/// </summary>
		public string GetACMPatternName(object[] values)
		{
			if (values == null || values.Length != 6)
				return null;

			// values[1] is PATTERN
			// values[3] is SCALE
			// values[4] is ANGLE
			// values[5] is ISDOUBLE

			string patternname = values[1] as string;
			if (patternname != "USER")
				return null;

			if (values[3] == null || values[4] == null || values[5] == null)
				return null;

			foreach (KeyValuePair<string, AcmHatchPattern> pair in m_acmPatterns)
			{
				AcmHatchPattern pattern = pair.Value;
				if (pattern.IsPatternMatch(values))
				{
					return pattern.Name;
				}
			}

			return null;
		}
	}

	public class HatchCurrentPatternConverter : IMultiValueConverter
	{
		/// <summary>
		/// Returns the name of the current hatch or gradient pattern.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || values.Length != 6)
				return Binding.DoNothing;

			// values[0] is ISGRADIENT
			// values[1] is PATTERN
			// values[2] is GradientPatternName

			if (values[0] == null)
				return null;

			// ISGRADIENT is compared as a 16-bit integer, so only 1 counts as a gradient. The
			// gradient name comes first, then a fixed-pattern match, then the raw PATTERN value.
			Boolean isGradient = System.Convert.ToInt16(values[0]) == 1;
			string pattern = values[1] as string;
			string gradient = values[2] as string;
			if (isGradient)
			{
				return gradient;
			}

			var acmName = AcmHatchPatterns.Instance.GetACMPatternName(values);
			if (acmName != null)
			{
				return acmName;
			}

			return pattern;
		}

		/// <summary>
		/// Returns an array of values for which the reverse binding from the state of the ribbon to the state of the system variable.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			var rt = new object[6];
			// Every slot starts as Binding.DoNothing, so only the variables set below are written
			// back.
			rt[0] = rt[1] = rt[2] = rt[3] = rt[4] = rt[5] = Binding.DoNothing;

			if (value == null)
				return rt;

			// value is string and current hatch or gradient patterns

			var patname = value as string;
			if (patname == null)
				return rt;

			// A gradient name sets ISGRADIENT to 1 and fills the gradient slot. Any other name
			// sets ISGRADIENT to 0 and fills PATTERN, and scale, angle and double stay untouched.
			if (HatchPatterns.Instance.GradientPatterns.Contains(patname))
			{
				rt[0] = (short)1;
				rt[2] = patname;
			}
			else
			{
				rt[0] = (short)0;
				rt[1] = patname;
			}

			return rt;
		}
	}
}  // end of Autodesk.AutoCADM.Ribbon
