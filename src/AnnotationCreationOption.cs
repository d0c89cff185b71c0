using System;
using Autodesk.Windows;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Windows;
using Autodesk.AutoCAD.ApplicationServices.Core;
using System.Windows.Data;
using System.Collections.Generic;

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Annotation Arrow Head Graphic Converter
	/// </summary>
	internal class ArrowHeadImageIndexToImageConverter : System.Windows.Data.IValueConverter
	{
		/// <summary>
		/// Keys are the indexes a bound value may carry: 0 to 59 with no entry for 32, plus 1000.
		/// Every path sits under the Light folder so Convert can derive the Dark path with one
		/// string replace, and a new entry must follow that /Light/ layout or it will not switch
		/// themes.
		/// </summary>
		protected static Dictionary<int, string> sArrowHeads = new Dictionary<int, string>
		{
			// - filePath 앞에 "./Resource/Images/Light/" 가 공통으로 들어감
			{0, "./Resource/Images/Light/None.tif"},
			{1, "./Resource/Images/Light/Open.tif"},
			{2, "./Resource/Images/Light/Open15.tif"},
			{3, "./Resource/Images/Light/Open30.tif"},
			{4, "./Resource/Images/Light/Open60.tif"},
			{5, "./Resource/Images/Light/Open90.tif"},

			{6, "./Resource/Images/Light/Empty.tif"},
			{7, "./Resource/Images/Light/Empty15.tif"},
			{8, "./Resource/Images/Light/Empty30.tif"},
			{9, "./Resource/Images/Light/Empty60.tif"},
			{10, "./Resource/Images/Light/Empty90.tif"},

			{11, "./Resource/Images/Light/Closed.tif"},
			{12, "./Resource/Images/Light/Closed15.tif"},
			{13, "./Resource/Images/Light/Closed30.tif"},
			{14, "./Resource/Images/Light/Closed60.tif"},
			{15, "./Resource/Images/Light/Closed90.tif"},

			{16, "./Resource/Images/Light/Filled.tif"},
			{17, "./Resource/Images/Light/Filled15.tif"},
			{18, "./Resource/Images/Light/Filled30.tif"},
			{19, "./Resource/Images/Light/Filled60.tif"},
			{20, "./Resource/Images/Light/Filled90.tif"},

			{21, "./Resource/Images/Light/BoxBlank.tif"},
			{22, "./Resource/Images/Light/BoxFilled.tif"},

			{23, "./Resource/Images/Light/DatumBlank45.tif"},
			{24, "./Resource/Images/Light/DatumFilled45.tif"},
			{25, "./Resource/Images/Light/DatumBlank60.tif"},
			{26, "./Resource/Images/Light/DatumFilled60.tif"},

			{27, "./Resource/Images/Light/Dot.tif"},
			{28, "./Resource/Images/Light/DotBlank.tif"},
			{29, "./Resource/Images/Light/Oblique.tif"},
			{30, "./Resource/Images/Light/Origin.tif"},
			{31, "./Resource/Images/Light/ByStandard.tif"},

			// 32 -> nothing (creates huge gap in the dynamic enum - see acdbabbs.h)
			{33, "./Resource/Images/Light/DotSmall.tif"},
			{34, "./Resource/Images/Light/DotBlankSmall.tif"},
			{35, "./Resource/Images/Light/FilledHalf.tif"},
			{36, "./Resource/Images/Light/EmptyHalf.tif"},
			{37, "./Resource/Images/Light/AcadArchTick.tif"},
			{38, "./Resource/Images/Light/AcadBoxBlank.tif"},
			{39, "./Resource/Images/Light/AcadBoxFilled.tif"},
			{40, "./Resource/Images/Light/AcadClosed.tif"},
			{41, "./Resource/Images/Light/AcadClosedBlank.tif"},
			{42, "./Resource/Images/Light/AcadClosedFilled.tif"},
			{43, "./Resource/Images/Light/AcadDatumBlank.tif"},
			{44, "./Resource/Images/Light/AcadDatumFilled.tif"},
			{45, "./Resource/Images/Light/AcadDot.tif"},
			{46, "./Resource/Images/Light/AcadDotBlank.tif"},
			{47, "./Resource/Images/Light/AcadDotSmall.tif"},
			{48, "./Resource/Images/Light/AcadIntegral.tif"},
			{49, "./Resource/Images/Light/AcadNone.tif"},
			{50, "./Resource/Images/Light/AcadOblique.tif"},
			{51, "./Resource/Images/Light/AcadOpen.tif"},
			{52, "./Resource/Images/Light/AcadOpen30.tif"},
			{53, "./Resource/Images/Light/AcadOpen90.tif"},
			{54, "./Resource/Images/Light/AcadOrigin.tif"},
			{55, "./Resource/Images/Light/AcadOrigin2.tif"},
			{56, "./Resource/Images/Light/AcadSmall.tif"},
			{57, "./Resource/Images/Light/UserArrowDialog.tif"},
			{58, "./Resource/Images/Light/Varies.tif"},
			{59, "./Resource/Images/Light/Filled20.tif"},
			{1000, "./Resource/Images/Light/UserArrowType.tif"},
		};
	
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The bound value must be a boxed int; a null value or any other boxed type makes this
			// unboxing throw instead of returning null.
			int index = (int)value;
			string filePath;

			// An index with no table entry, such as 32 or 60, yields null, so the control shows no
			// image.
			if (!sArrowHeads.TryGetValue(index, out filePath))
			{
				return null;
			}

			// 라이트/다크 테마에 따른 이미지 경로 설정
			var colorTheme = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["COLORTHEME"];

			// COLORTHEME 0 : 다크 테마.
			if (null != colorTheme && (short)colorTheme.Value == 0)
			{
				// 테마에 따른 이미지 경로 설정.
				filePath = filePath.Replace("/Light/", "/Dark/");
			}

			// The theme is read only when a conversion runs; this converter keeps no subscription,
			// so the image changes only when the binding converts again. For index 2 under
			// COLORTHEME 0, the relative path ./Resource/Images/Dark/Open15.tif is resolved
			// against the pack base URI inside the AmRibbon assembly.
			var bitmap = new Autodesk.Windows.Media.AdaptiveBitmap();
			bitmap.BaseUri = new System.Uri("pack://application:,,,/AmRibbon;component/");
			bitmap.UriSource = new System.Uri(filePath, System.UriKind.Relative);

			return bitmap;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Not used in this ComboBox
			return null;
		}
	}

	/// <summary>
	/// Annotation의 Horizontal Justification의 Converter
	/// </summary>
	internal class TextJustificationToImagesConverter : IValueConverter
	{
		/// <summary>
		/// Text Justification index에 해당하는 이미지를 Return 한다.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			int iTextJustificationIndex = (int)value;

			// Only indexes 0, 1 and 2 have images; any value outside that range returns null.
			if (iTextJustificationIndex < 0 || iTextJustificationIndex > 2)
			{
				return null;
			}

			string value_temp = "res:///acadm.dll/$10/$RC_AMNOTE_TEXTJUSTIFICATION";
			value_temp = value_temp + iTextJustificationIndex.ToString() + "_";
			value_temp += (string)parameter;
			value_temp += "/";
			value_temp += (string)parameter;
			return ObservableThemedSource.Instance.Images[value_temp];
		}

		public object ConvertBack(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
