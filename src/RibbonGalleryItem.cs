/*
 * Gallery item types for the ribbon. A base command item sets the resize style, and a set of
 * subclasses, NoteGalleryItem through RectangleGalleryItem, add no members of their own. Each
 * subclass therefore differs from the base only by its type, and its constructor runs the base
 * constructor and nothing else.
 */
using Autodesk.Windows;
using Autodesk.AutoCAD.Windows;
using System.Windows.Controls;
using System.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCADM.Ribbon
{
    public class RibbonGalleryItem : Autodesk.Windows.RibbonCommandItem
    {
        public RibbonGalleryItem()
        {
            // Set once here; every subclass inherits it because the subclass constructors are
            // empty.
            ResizeStyle = RibbonItemResizeStyles.Any;
        }
    }
    public class NoteGalleryItem : RibbonGalleryItem
    {
        public NoteGalleryItem()
        {
        }
    }
    public class SurfTextGalleryItem : RibbonGalleryItem
    {
        public SurfTextGalleryItem()
        {
        }
    }

    public class WeldingGalleryItem : RibbonGalleryItem
    {
        public WeldingGalleryItem()
        {
        }
    }
    public class FCFGalleryItem : RibbonGalleryItem
    {
        public FCFGalleryItem()
        {
        }
    }
    public class EdgeGalleryItem : RibbonGalleryItem
    {
        public EdgeGalleryItem()
        {
        }
    }
    public class NoteLibraryGalleryItem : RibbonGalleryItem
    {
        public NoteLibraryGalleryItem()
        {
        }
    }
    public class NoteCommonSymbolGalleryItem : RibbonGalleryItem
    {
        public NoteCommonSymbolGalleryItem()
        {
        }
    }
    public class NoteVariableGalleryItem : RibbonGalleryItem
    {
        public NoteVariableGalleryItem()
        {
        }
    }
    public class RectangleGalleryItem : RibbonGalleryItem
    {
        public RectangleGalleryItem()
        {

        }
    }
} // Autodesk.AutoCADM.Ribbon
