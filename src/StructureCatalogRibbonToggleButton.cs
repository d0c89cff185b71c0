/*
 * Toggle button bound to the menu macro amid_amscatalog, whose pressed state follows whether the
 * StructureCatalog singleton reports itself displayed.
 */
using Autodesk.AutoCADM.Interop.Ribbon;

namespace Autodesk.AutoCADM.Ribbon
{
    public class StructureCatalogRibbonToggleButton : RibbonToggleButton
    {
        public StructureCatalogRibbonToggleButton()
            : base()
        { }

        public override bool IsPressed
        {
            get
            {
                // Without a catalog instance the button reads as not pressed. Otherwise the setter
                // stores IsDisplayed in the base field, which the base idle check compares against
                // to raise IsPressed changes.
                StructureCatalog scatalog = StructureCatalog.Instance();
                if (scatalog == null)
                {
                    return false;
                }
                IsPressed = scatalog.IsDisplayed();
                return base.IsPressed;
            }
            set
            {
                base.IsPressed = value;
            }
        }

        protected override string MenuMacroID
        {
            get { return "amid_amscatalog"; }
        }

    }
}
