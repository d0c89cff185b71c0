/*
 * Holds the two display-mode choices as a bindable collection built lazily on first Instance
 * access. Index 0 is paired with the IDS_NOTEIPE_RENDERED_TEXT resource string and index 1 with
 * IDS_NOTEIPE_PLAIN_TEXT. The private constructor leaves Instance as the only way to obtain it.
 */
using System;
using Autodesk.Windows;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.ObjectModel;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows.Data;
using AcadException = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Display Mode 
	/// </summary>
	public class DisplayModeCollection : ObservableCollection<AmTextObj>
	{
		public static DisplayModeCollection Instance
		{
			get
			{
				if (null == m_oInstance)
				{
					m_oInstance = new DisplayModeCollection();
					m_oInstance.Add(new AmTextObj(0, Autodesk.AutoCADM.Ribbon.Properties.Resources.IDS_NOTEIPE_RENDERED_TEXT));
					m_oInstance.Add(new AmTextObj(1, Autodesk.AutoCADM.Ribbon.Properties.Resources.IDS_NOTEIPE_PLAIN_TEXT));
				}

				return m_oInstance;
			}
		}
		private DisplayModeCollection()
			: base()
		{
		}
		
		private static DisplayModeCollection m_oInstance;
	}
}
