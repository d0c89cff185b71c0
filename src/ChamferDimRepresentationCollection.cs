/*
 * Supplies the chamfer dimension representation images as a bindable list whose pictures follow
 * the light/dark theme. Each ChamferDimRepresentationItem stores its index and Light-folder path
 * and loads an AdaptiveBitmap for the current COLORTHEME value. When that system variable changes,
 * the item reloads the bitmap and raises PropertyChanged for Image.
 * ChamferDimRepresentationCollection is a lazily built single instance holding twelve such items.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.Windows.Media;

namespace Autodesk.AutoCADM.Ribbon
{
	public class ChamferDimRepresentationItem : System.ComponentModel.INotifyPropertyChanged
	{
		public ChamferDimRepresentationItem(int index, string imageUri)
		{
			// 라이트/다크 바인딩.
			var colorTheme = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["COLORTHEME"];
			// If the COLORTHEME binding is missing, the item still loads its image once but never
			// follows later theme changes.
			if (null != colorTheme)
				colorTheme.PropertyChanged += NotifyColorThemeChanged;

			Index = index;
			// Index and the original path are stored before LoadImageWithTheme runs because that
			// method reads OrgImageUri; loading first would call Replace on a null string and
			// throw.
			OrgImageUri = imageUri;

			// 라이트/다크에 따른 이미지 로드.
			LoadImageWithTheme();
		}

		private void NotifyColorThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			LoadImageWithTheme();

			// The Image setter raises no notification, so this handler raises it after reloading
			// to let bindings pick up the new bitmap.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("Image"));
		}

		public void LoadImageWithTheme()
		{
			var colorTheme = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["COLORTHEME"];

			// Each load starts from the stored Light path, so switching back to the light theme
			// restores the Light path, which a replace on the previous Dark path could not.
			string uri = OrgImageUri;

			// COLORTHEME 0 : 다크 테마.
			if (null != colorTheme && (short)colorTheme.Value == 0)
			{
				// 테마에 따른 이미지 경로 설정.
				uri = uri.Replace("/Light/", "/Dark/");
			}

			var bitmap = new AdaptiveBitmap();
			bitmap.BaseUri = new System.Uri("pack://application:,,,/AmRibbon;component/");
			bitmap.UriSource = new System.Uri(uri, System.UriKind.Relative);

			Image = bitmap;
		}

		public System.Windows.Media.Imaging.BitmapSource Image
		{
			get { return m_image; }
			set { m_image = value; }
		}
		public int Index
		{
			get { return m_index; }
			set { m_index = value; }
		}

		/// <summary>
		/// 라이트 리소스의 순수 경로.
		/// </summary>
		private string OrgImageUri
		{
			get { return m_imageUri; }
			set { m_imageUri = value; }
		}



		private System.Windows.Media.Imaging.BitmapSource m_image;
		private int m_index;

		/// <summary>
		/// 라이트 리소스의 순수 경로.
		/// </summary>
		private string m_imageUri;

		/// <summary>
		/// 이미지에 대한 정보 변경시 발생하는 이벤트
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

	}

	/// <summary>
	/// Chamfer Command의 길이 방식 Image를 관리하는 Collection입니다.
	/// </summary>
	public class ChamferDimRepresentationCollection : ObservableCollection<ChamferDimRepresentationItem>
	{
		public static ChamferDimRepresentationCollection Instance
		{
			get
			{
				// Built on first access and reused afterwards. Item index n is paired with image
				// amcham2d_dim_(n+1), so index 0 uses amcham2d_dim_1 and index 11 uses
				// amcham2d_dim_12.
				if (null == m_oInstance)
				{
					m_oInstance = new ChamferDimRepresentationCollection();
					m_oInstance.Add(new ChamferDimRepresentationItem(0, "./Resource/Images/Light/amcham2d_dim_1.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(1, "./Resource/Images/Light/amcham2d_dim_2.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(2, "./Resource/Images/Light/amcham2d_dim_3.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(3, "./Resource/Images/Light/amcham2d_dim_4.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(4, "./Resource/Images/Light/amcham2d_dim_5.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(5, "./Resource/Images/Light/amcham2d_dim_6.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(6, "./Resource/Images/Light/amcham2d_dim_7.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(7, "./Resource/Images/Light/amcham2d_dim_8.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(8, "./Resource/Images/Light/amcham2d_dim_9.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(9, "./Resource/Images/Light/amcham2d_dim_10.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(10, "./Resource/Images/Light/amcham2d_dim_11.tif"));
					m_oInstance.Add(new ChamferDimRepresentationItem(11, "./Resource/Images/Light/amcham2d_dim_12.tif"));
				}

				return m_oInstance;
			}
		}

		/// <summary>
		/// Private so that Instance is the only way to obtain the collection.
		/// </summary>
		private ChamferDimRepresentationCollection()
			: base()
		{
		}

		private static ChamferDimRepresentationCollection m_oInstance;
	}
}
