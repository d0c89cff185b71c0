/*
 * Keeps the chamfer tab's ribbon combos and buttons in step with the chamfer system variables.
 * Each control subscribes in OnInitialized and removes the same handlers in OnUninitialized, and
 * every handler hands the actual refresh to the shared AmChamferTab instance. The first combo
 * reacts to CHAMMODE, CHAMFERA and CHAMFERC, and the second to CHAMMODE, CHAMFERB and CHAMFERD.
 * The two specify-size buttons refresh their state on every application idle, and the second combo
 * and second button also switch their tooltip by CHAMMODE.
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
	/// Chamfer의 첫번째 Size Combo
	/// </summary>
	public class FirstChamferSizeCombo : RibbonCombo
	{
		public FirstChamferSizeCombo()
			: base()
		{
		}

		protected override void OnInitialized(object sender, EventArgs e)
		{
			// Handlers are attached before base initialization. OnUninitialized must detach
			// exactly the same three variable/handler pairs, or a handler left on a system
			// variable would keep being called for an uninitialized combo.
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged += OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERA"].PropertyChanged += OnChamferSizeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERC"].PropertyChanged += OnChamferSizeChanged;

			base.OnInitialized(sender, e);
		}

		protected override void OnUninitialized(object sender, EventArgs e)
		{
			base.OnUninitialized(sender, e);

			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged -= OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERA"].PropertyChanged -= OnChamferSizeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERC"].PropertyChanged -= OnChamferSizeChanged;
		}

		/// <summary>
		/// A mode change refreshes the first size list and then the first size value; a size change
		/// alone refreshes only the value.
		/// </summary>
		private void OnChamferModeChanged(object sender, PropertyChangedEventArgs e)
		{
			AmChamferTab.Instance.UpdateChamferSize1List();
			AmChamferTab.Instance.UpdateChamferSize1();
		}

		private void OnChamferSizeChanged(object sender, PropertyChangedEventArgs e)
		{
			AmChamferTab.Instance.UpdateChamferSize1();
		}
	}

	/// <summary>
	/// Chamfer의 두번째 Size Combo
	/// </summary>
	public class SecondChamferSizeCombo : RibbonCombo
	{
		public SecondChamferSizeCombo()
			: base()
		{
		}

		protected override void OnInitialized(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged += OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERB"].PropertyChanged += OnChamferSizeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERD"].PropertyChanged += OnChamferSizeChanged;
			base.OnInitialized(sender, e);
			// Called after base initialization so the tooltip matches the CHAMMODE value in effect
			// when the combo appears, before any change event arrives.
			UpdateTooltip();
		}

		protected override void OnUninitialized(object sender, EventArgs e)
		{
			base.OnUninitialized(sender, e);

			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged -= OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERB"].PropertyChanged -= OnChamferSizeChanged;
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMFERD"].PropertyChanged -= OnChamferSizeChanged;
		}

		private void OnChamferModeChanged(object sender, PropertyChangedEventArgs e)
		{
			AmChamferTab.Instance.UpdateChamferSize2List();
			AmChamferTab.Instance.UpdateChamferSize2();
			UpdateTooltip();
		}

		private void OnChamferSizeChanged(object sender, PropertyChangedEventArgs e)
		{
			AmChamferTab.Instance.UpdateChamferSize2();
		}

		private void UpdateTooltip()
		{
			// CHAMMODE must hold a boxed short or the cast throws. A value of 0 selects the
			// two-distance tooltip; any other value, for example 1, selects the angle tooltip.
			if (0 == (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].Value)
			{
				// 2개의 Chamfer 거리 방식.
				ToolTip = AmToolTipService.SecondChamfer;
			}
			else
			{
				ToolTip = AmToolTipService.ChamferAngle;
			}
		}
	}

	/// <summary>
	/// Chamfer 첫번째 Specify Size Button
	/// </summary>
	public class FirstChamferSizeButton : RibbonButton
	{
		public FirstChamferSizeButton()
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
			// Runs on every idle pass while the button is initialized, so the button state is
			// refreshed without relying on a specific change event.
			AmChamferTab.Instance.UpdateSpecifySizeButtonState();
		}
	}

	/// <summary>
	/// Chamfer 두번째 Specify Size Button
	/// </summary>
	public class SecondChamferSizeButton : RibbonButton
	{
		public SecondChamferSizeButton()
			: base()
		{
		}

		protected override void OnInitialized(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged += OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnApplicationIdle;
			base.OnInitialized(sender, e);
			// The tooltip is set once here and afterwards only when CHAMMODE changes; the idle
			// handler refreshes only the button state.
			UpdateTooltip();
		}

		protected override void OnUninitialized(object sender, EventArgs e)
		{
			base.OnUninitialized(sender, e);

			Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].PropertyChanged -= OnChamferModeChanged;
			Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnApplicationIdle;
		}

		private void OnChamferModeChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateTooltip();
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			AmChamferTab.Instance.UpdateSpecifySizeButtonState();
		}
		private void UpdateTooltip()
		{
			// Same CHAMMODE test as the second combo, picking the pick-variant tooltips: 0 gives
			// SecondChamferPick, and any other value gives ChamferAnglePick.
			if (0 == (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["CHAMMODE"].Value)
			{
				// 2개의 Chamfer 거리 방식.
				ToolTip = AmToolTipService.SecondChamferPick;
			}
			else
			{
				ToolTip = AmToolTipService.ChamferAnglePick;
			}
		}
	}
}
