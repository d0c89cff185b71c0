/*
 * Copies command-binding and tag settings from another RibbonCommandButton during CopyFrom and
 * chooses the command handler from them.
 */
using System.Windows;

namespace Autodesk.AutoCADM.Ribbon
{
    public class RibbonCommandButton : Autodesk.AutoCAD.Ribbon.RibbonCommandButton
    {
        public RibbonCommandButton()
            : base()
        {
        }
        // FireController에서는 Ribbon Button클릭하면 Item.copyFrom호출시 
        // System RibbonButton을 Copy하고 있기 때문에 Tag를 가지고 있을 수 없다..
        // Fire Controller는 System RibbonButton 처리이고 AmRibbon은 RibbonCommandButton처리 이므로 
        // 겹치는 Tag에 대한 처리시 RibbonCommandButton을 구별하여 적용해야 한다.
        public override void CopyFrom(Autodesk.Windows.RibbonItem source)
        {
            base.CopyFrom(source);

            RibbonCommandButton button = source as RibbonCommandButton;

            if (button != null)
            {
                // A source with a command handler binding and binding enabled leaves
                // CommandHandler null; otherwise this button handles its own commands. A source of
                // any other type gets only the base copy, and the flags keep their defaults of
                // false and true.
                if ((null != button.CommandHandlerBinding) && (button.isCommandBindingEnable == true))
                {
                    this.CommandHandler = null;
                }
                else
                {
                    this.CommandHandler = this;
                }

                isCommandBindingEnable = button.isCommandBindingEnable;
                isTagRibbonButton = button.isTagRibbonButton;

                if (isTagRibbonButton)
                {
                    // Registration uses the source's MenuMacroId, so the copy is registered under
                    // the same macro as the button it was copied from.
                    RibbonServices.SetRibbonCommandButton(this, button.MenuMacroId);
                }
            }
        }

        bool mbIsCommandBindingEnable = false;
        internal bool isCommandBindingEnable
        {
            get { return mbIsCommandBindingEnable; }
            set { mbIsCommandBindingEnable = value; }
        }

        bool mbIsTagRibbonButton = true;
        internal bool isTagRibbonButton
        {
            get { return mbIsTagRibbonButton; }
            set { mbIsTagRibbonButton = value; }
        }
    }
}
