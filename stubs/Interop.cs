// Stand-in for the host program's mechanical interop layer: the editors and tools behind the
// plug-in's tabs and buttons. Their state is set by the example and the tests, and every Update or
// Save call the plug-in makes is kept in Calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.AutoCADM.Interop.Ribbon
{
    public abstract class InteropObject
    {
        List<string> m_oCalls = new List<string>();

        /// <summary>The calls the plug-in made, by method name, in order.</summary>
        public List<string> Calls { get { return m_oCalls; } }

        protected void Record([CallerMemberName] string strName = "")
        {
            m_oCalls.Add(strName);
        }
    }

    /// <summary>A tool of the host that may be absent: Instance() gives the one the host set as Current.</summary>
    public abstract class HostTool<T> where T : class
    {
        public static T Current { get; set; }

        public static T Instance()
        {
            return Current;
        }
    }

    public class AmChamferTab : InteropObject
    {
        static AmChamferTab m_oInstance = new AmChamferTab();
        public static AmChamferTab Instance { get { return m_oInstance; } }

        public void UpdateUI() { Record(); }
        public void UpdateChamferSize1() { Record(); }
        public void UpdateChamferSize2() { Record(); }
        public void UpdateChamferSize1List() { Record(); }
        public void UpdateChamferSize2List() { Record(); }
        public void UpdateSpecifySizeButtonState() { Record(); }
    }

    public class AmFilletTab : InteropObject
    {
        static AmFilletTab m_oInstance = new AmFilletTab();
        public static AmFilletTab Instance { get { return m_oInstance; } }

        public void UpdateUI() { Record(); }
        public void UpdateFilletSize() { Record(); }
        public void UpdateFilletSizeList() { Record(); }
        public void UpdateSpecifySizeButtonState() { Record(); }
    }

    public class AmDimensionEditor : InteropObject
    {
        static AmDimensionEditor m_oInstance = new AmDimensionEditor();
        public static AmDimensionEditor Instance { get { return m_oInstance; } }

        public bool OptionsMode { get; set; }
        public bool IPEMode { get; set; }
        public bool SSelectedMode { get; set; }
        public bool FromOpt { get; set; }
        public bool IsChangesFromFitTol { get; set; }
        public bool IsFitTolPrimaryPrecisionEnabled { get; set; }
        public bool IsFitTolAlternatePrecisionEnabled { get; set; }
        public bool IsShaftComboBoxEnabled { get; set; }

        public bool IsOptionsMode() { return OptionsMode; }
        public bool IsIPEMode() { return IPEMode; }
        public bool IsSSelectedMode() { return SSelectedMode; }
        public bool IsFromOpt() { return FromOpt; }

        public bool SetDimSingleSelectedMode()
        {
            SSelectedMode = true;
            return true;
        }

        public void OnPropertyChanged(string strName) { Calls.Add("OnPropertyChanged " + strName); }
        public void SaveRecentCharToReg() { Record(); }
        public void UpdateUI() { Record(); }
        public void UpdatePredTextList() { Record(); }
        public void UpdateUnitTextList() { Record(); }
        public void UpdateFitTolRepList() { Record(); }
        public void UpdateSpecialSymbol() { Record(); }
    }

    public class AmNoteIPETab : InteropObject
    {
        static AmNoteIPETab m_oInstance = new AmNoteIPETab();
        public static AmNoteIPETab Instance { get { return m_oInstance; } }

        public double StandardTextHeight { get; set; }
        public double NoteScale { get; set; }
        public bool ScaleFactorFlag { get; set; }

        public void SaveChanges() { Record(); }
        public void OnIPEChanged() { Record(); }
        public void UpdateUI() { Record(); }
        public void UpdateUIComponents(int nCompGroupId) { Calls.Add("UpdateUIComponents " + nCompGroupId); }
    }

    public class ContentEdit : HostTool<ContentEdit>
    {
        public ContentEdit()
        {
            ContentName = "";
            TemplateName = "";
            IsStandardContent = true;
            ViewNames = new List<string>();
            UnsavedView = -1;
        }

        public bool Editing { get; set; }
        public bool TestingContent { get; set; }
        public bool EnhancedContentEdit { get; set; }
        public string ContentName { get; set; }
        public string TemplateName { get; set; }
        public bool IsStandardContent { get; set; }
        public List<string> ViewNames { get; private set; }
        /// <summary>Index of the unsaved view in ViewNames, or -1.</summary>
        public int UnsavedView { get; set; }
        public int CurrentView { get; set; }

        public bool CanShowEditorContextualTab() { return Editing; }
        public bool CanShowTestContentContextualTab() { return TestingContent; }
        public bool IsEnhancedContentEdit() { return EnhancedContentEdit; }
    }

    public class Structure : HostTool<Structure>
    {
        public bool ViewActivated { get; set; }
        public bool DesignNavigationMode { get; set; }

        public bool IsViewActivated() { return ViewActivated; }
        public void DeactivateView() { ViewActivated = false; }
        public bool InDesignNavigationMode() { return DesignNavigationMode; }
    }

    public class StructureCatalog : HostTool<StructureCatalog>
    {
        public bool Displayed { get; set; }
        public bool IsDisplayed() { return Displayed; }
    }

    public class MechanicalBrowser : HostTool<MechanicalBrowser>
    {
        public bool Displayed { get; set; }
        public bool IsDisplayed() { return Displayed; }
    }

    public class ConstructionLineMode : HostTool<ConstructionLineMode>
    {
        public bool RayMode { get; set; }
        public bool IsRayMode() { return RayMode; }
    }
}

namespace Autodesk.AutoCADM.Interop.ManagedWrapper
{
    using Autodesk.AutoCADM.Interop.Ribbon;

    /// <summary>Walks the previews of the content being edited, one per view.</summary>
    public class mgAcmContentPreviewEnumerator
    {
        public enum ThumbnailCaptureFlags
        {
            Content
        }

        ContentEdit m_oContent;
        int m_nIndex = -1;

        mgAcmContentPreviewEnumerator(ContentEdit oContent)
        {
            m_oContent = oContent ?? new ContentEdit();
        }

        public static mgAcmContentPreviewEnumerator EnumeratePreviewThumbnails(ThumbnailCaptureFlags eFlags)
        {
            return new mgAcmContentPreviewEnumerator(ContentEdit.Instance());
        }

        public bool isStandardContent { get { return m_oContent.IsStandardContent; } }
        public string ContentName { get { return m_oContent.ContentName; } }
        public string TemplateName { get { return m_oContent.TemplateName; } }
        public int CurrentView { get { return m_oContent.CurrentView; } }
        public int Index { get { return m_nIndex; } }
        public string PreviewName { get { return m_oContent.ViewNames[m_nIndex]; } }
        public bool IsUnsavedView { get { return m_nIndex == m_oContent.UnsavedView; } }

        public bool MoveNext()
        {
            if (m_nIndex + 1 >= m_oContent.ViewNames.Count) return false;
            m_nIndex++;
            return true;
        }

        public void reset()
        {
            m_nIndex = -1;
        }
    }
}

namespace Autodesk.AutoCADM.Windows
{
    using System.Windows.Media;

    /// <summary>The host's themed images, looked up by resource key; the host's art is not here.</summary>
    public class ThemedImages
    {
        Dictionary<string, ImageSource> m_oImages = new Dictionary<string, ImageSource>();

        public ImageSource this[string strKey]
        {
            get
            {
                ImageSource oImage;
                return m_oImages.TryGetValue(strKey, out oImage) ? oImage : null;
            }
            set { m_oImages[strKey] = value; }
        }
    }

    public class ObservableThemedSource : INotifyPropertyChanged
    {
        static ObservableThemedSource m_oInstance = new ObservableThemedSource();
        ThemedImages m_oImages = new ThemedImages();

        public static ObservableThemedSource Instance { get { return m_oInstance; } }

        public ThemedImages Images { get { return m_oImages; } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The host changed its colour theme: bound images are to be looked up again.</summary>
        public void RaiseThemeChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Images"));
            }
        }
    }
}
