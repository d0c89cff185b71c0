/*
 * Defines the contextual ribbon tab ID_AMCHAM2D_Tab, created once and only while the
 * AcMgObjService service is registered. Whether it shows depends on two system variables.
 * Refreshing is delegated to the interop AmChamferTab singleton, after which WPF command states
 * are requeried. Initializing a tab that is already set up only refreshes it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCADM.Ribbon.ContextualTab
{
	public class ChamferRibbonContextualTab : RibbonContextualTab
	{
		private static ChamferRibbonContextualTab m_oInstance;

		private ChamferRibbonContextualTab() : base()
		{
			// The constructor is private and runs only from Instance, so these base-class handlers
			// are registered for the single instance.
			SetRibbonPaletteSetCreateEventHandle();
			SetContextualTabDisplayEventHandler();
		}

		public override void UpdateTab()
		{
			UpdateUI();
			// Requerying makes WPF re-evaluate CanExecute on bound commands after the refresh.
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		public override bool CanShow
		{
			get
			{
				short cham2dactive = -1;
				short chamdisplaytab = -1;
				try
				{
					// A missing variable or a value that is not a short throws, and the catch
					// treats that as hidden. The tab shows only when both variables are 1.
					cham2dactive = (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["*AMCHAM2DACTIVE"].Value;
					chamdisplaytab = (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["AMCHAM2DTAB"].Value;
				}
				catch
				{
					return false;
				}

				return (cham2dactive == 1 && chamdisplaytab == 1);
			}
		}

		public override void UpdatePanel(string strPanelID)
		{
		}

		public override void UpdateItem(string strItemID)
		{
		}

		protected override bool Initialize()
		{
			// A tab that is already initialized is only refreshed, not rebuilt.
			if (m_bInit)
			{
				UpdateTab();
				return true;
			}

			if (!base.Initialize())
				return false;

			return true;
		}

		protected override bool InitializePanels()
		{
			// Panels are refreshed only once the tab object exists.
			if (m_oTab != null)
			{
				UpdateTab();
			}

			return true;
		}

		protected override bool UninitializePanels()
		{
			return true;
		}

		public bool IsInitialized()
		{
			return m_bInit;
		}

		public void UpdateUI()
		{
			// This method and the size methods below forward to the interop tab singleton.
			Autodesk.AutoCADM.Interop.Ribbon.AmChamferTab.Instance.UpdateUI();
		}

		public void UpdateChamferSize1()
		{
			Autodesk.AutoCADM.Interop.Ribbon.AmChamferTab.Instance.UpdateChamferSize1();
		}

		public void UpdateChamferSize2()
		{
			Autodesk.AutoCADM.Interop.Ribbon.AmChamferTab.Instance.UpdateChamferSize2();
		}

		public void UpdateChamferSize1List()
		{
			Autodesk.AutoCADM.Interop.Ribbon.AmChamferTab.Instance.UpdateChamferSize1List();
		}

		public void UpdateChamferSize2List()
		{
			Autodesk.AutoCADM.Interop.Ribbon.AmChamferTab.Instance.UpdateChamferSize2List();
		}

		public static ChamferRibbonContextualTab Instance
		{
			get
			{
				// Without the service, no instance is created and callers get null.
				if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
				{
					return null;
				}

				if (m_oInstance == null)
				{
					m_oInstance = new ChamferRibbonContextualTab();
				}

				return m_oInstance;
			}
		}

		public override string TabID
		{
			get { return "ID_AMCHAM2D_Tab"; }
		}
	}
}
