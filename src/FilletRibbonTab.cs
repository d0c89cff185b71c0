/*
 * Keeps the fillet ribbon controls in step with the application. FilletSizeCombo listens to the
 * FILLETRAD system variable and asks the shared AmFilletTab to refresh the fillet size on each
 * change. FilletSizeButton asks it to refresh the specify-size button state on every application
 * idle. Both attach their handlers in OnInitialized before base initialization and detach them in
 * OnUninitialized after it.
 */
using System;
using System.ComponentModel;
using Autodesk.Windows;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCADM.Ribbon
{
	/// <summary>
	/// Fillet의 Modify Size Combo
	/// </summary>
	public class FilletSizeCombo : RibbonCombo
	{
		public FilletSizeCombo()
			: base()
		{
		}

		protected override void OnInitialized(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["FILLETRAD"].PropertyChanged += OnFilletSizeChanged;
			base.OnInitialized(sender, e);
		}

		protected override void OnUninitialized(object sender, EventArgs e)
		{
			base.OnUninitialized(sender, e);

			// The handler must be removed from the same FILLETRAD binding it was added to;
			// otherwise the variable keeps a reference to this combo and calls it after
			// uninitialization.
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["FILLETRAD"].PropertyChanged -= OnFilletSizeChanged;
		}

		private void OnFilletSizeChanged(object sender, PropertyChangedEventArgs e)
		{
			AmFilletTab.Instance.UpdateFilletSize();
		}
	}

	/// <summary>
	/// Fillet Specify Size Button
	/// </summary>
	public class FilletSizeButton : RibbonButton
	{
		public FilletSizeButton()
			: base()
		{
		}

		protected override void OnInitialized(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnApplicationIdle;
			base.OnInitialized(sender, e);
		}

		protected override void OnUninitialized(object sender, EventArgs e)
		{
			base.OnUninitialized(sender, e);

			Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnApplicationIdle;
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			AmFilletTab.Instance.UpdateSpecifySizeButtonState();
		}
	}
}
