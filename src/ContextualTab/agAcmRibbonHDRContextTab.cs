/*
 * Defines singleton ribbon contextual tabs for several AutoCAD editing modes: content editing,
 * test content, dimension editing (in-place and single selection), 2D fillet, and note in-place
 * editing. Each tab decides whether it may appear through CanShow, which asks an interop editor
 * object or reads system variables. The RibbonContextualTab base class drives the lifecycle by
 * calling Initialize, InitializePanels, UninitializePanels and Show. The content edit tab copies
 * the interop preview enumerator into bindable properties, and it turns a view picked in the
 * ribbon into a command string for the active document. The dimension, fillet and note tabs mostly
 * forward their updates to interop singletons.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;


using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using RibbonItem = Autodesk.Windows.RibbonItem;
using RibbonToggleButton = Autodesk.Windows.RibbonToggleButton;
using RibbonButton = Autodesk.Windows.RibbonButton;

using System.ComponentModel;
using System.Collections.ObjectModel;

using Autodesk.AutoCAD.Windows;

using Autodesk.AutoCADM.Ribbon;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using AmMgdInterop = Autodesk.AutoCADM.Interop;

namespace Autodesk.AutoCADM.Ribbon.ContextualTab
{
  /// <summary>
  /// Singleton tab for content editing whose view, content, template and layer names are exposed as
  /// notifying properties. A view switch runs in this order: a new SelectedViewName raises
  /// OnPropertyChanged, which queues the switch command and hooks Idle, and OnApplicationIdle later
  /// pulls the selection back to CurrentViewName.
  /// </summary>
  public class ContentEditRibbonContextualTab : RibbonContextualTab
  {
    /// <summary>
    /// The command name starts with "_.", which in AutoCAD asks for the global, built-in command.
    /// Callers append either " _S name\n" to switch to a view or "\n_N\n" for the N option.
    /// </summary>
    internal static string SwitchViewCmd { get { return "_.amCSwitchView"; } }

    /// <summary>
    /// Created lazily by Instance and kept for the rest of the session.
    /// </summary>
    private static ContentEditRibbonContextualTab m_oInstance = null;

    private CSwitchViewCommandHandler m_oSwitchViewCmdHdlr = new CSwitchViewCommandHandler();
    /// <summary>
    /// Bound list of saved view names; Instance recreates it whenever it is null.
    /// </summary>
    private ObservableCollection<string> mViewNameItems = null;

    private string mSelectedViewName = "";
    /// <summary>
    /// Placeholder names that stay in place until InitializeContent reads the real values from the
    /// preview enumerator.
    /// </summary>
    private string mCurrentViewName = "Unsaved";
    private string mCurrentContentName = "Unnamed";
    private string mCurrentTemplateName = "Unsaved";
    private string mCurrentLayerName = "";

    private string mTabId = null;
    /// <summary>
    /// Backing store for IsEnabledNewView, kept in inverted form: true means standard content,
    /// where New View is disabled unless enhanced mode overrides it.
    /// </summary>
    private bool mIsStandardContent = true;

    // constructor declared private to ensure singleton;
    private ContentEditRibbonContextualTab()
    {
      // Registers the base-class ribbon hooks before this instance subscribes to its own
      // PropertyChanged and to system variable changes.
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
      PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
      // This subscription lets CurrentLayerName follow CLAYER while the tab can show.
      Autodesk.AutoCAD.ApplicationServices.Application.SystemVariableChanged += new Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventHandler(OnAcadApplication_SystemVariableChanged);
    }

    /// <summary>
    /// Reacts only to user selection changes that differ from the current view. For a selected view
    /// "Front" it queues "_.amCSwitchView _S Front\n". The arguments to SendStringToExecute mean:
    /// do not activate the document, wrap up an inactive document, and do not echo the command.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedViewName")
      {
        if (SelectedViewName != CurrentViewName)
        {
          // Hooked before the command is queued, so the selection can be reconciled once AutoCAD
          // goes idle after the queued command.
          Autodesk.AutoCAD.ApplicationServices.Application.Idle += OnApplicationIdle;
          string cmd = SwitchViewCmd + " _S " + SelectedViewName + "\n";

          Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute(cmd, false, true, false);
        }
      }
    }

    /// <summary>
    /// Runs at idle after a switch request. If there is no document or the tab cannot show, it
    /// returns while still subscribed and tries again at the next idle. Otherwise it resets a
    /// selection that no longer matches the current view. Because the two names then match, this
    /// reset does not send another command.
    /// </summary>
    private void OnApplicationIdle(object sender, EventArgs e)
    {
      Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
      if (doc == null || !CanShow)
        return;

      if (SelectedViewName != CurrentViewName)
      {
        SelectedViewName = CurrentViewName;
      }

      // Unsubscribing here makes the handler run to completion only once for each switch request.
      Autodesk.AutoCAD.ApplicationServices.Application.Idle -= OnApplicationIdle;
    }

    /// <summary>
    /// Ignores changes while there is no active document or the tab is hidden; in those states the
    /// layer name is refreshed later by UpdateTab.
    /// </summary>
    protected void OnAcadApplication_SystemVariableChanged(object sender, Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventArgs e)
    {
      Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
      if (doc == null || !CanShow)
        return;

      // Keeps the current layer name in sync when the current layer changes
      if (e.Changed && string.CompareOrdinal(e.Name, "CLAYER") == 0)
      {
        SetCurrentLayerName();
      }
    }

    public ObservableCollection<string> ViewNameItems
    {
      get { return mViewNameItems; }
      set { mViewNameItems = value; }
    }

    /// <summary>
    /// Ignores null and unchanged values, so CurrentViewName raises a notification only on a real
    /// change.
    /// </summary>
    public string CurrentViewName
    {
      get { return mCurrentViewName; }
      internal set
      {
        if (value != null && value != mCurrentViewName)
        {
          mCurrentViewName = value;
          NotifyPropertyChanged("CurrentViewName");
        }
      }
    }

    /// <summary>
    /// Public setter for the ribbon binding. Any real change to a non-null value reaches
    /// OnPropertyChanged and may send a switch command.
    /// </summary>
    public string SelectedViewName
    {
      get { return mSelectedViewName; }
      set
      {
        if (value != null && value != mSelectedViewName)
        {
          mSelectedViewName = value;
          NotifyPropertyChanged("SelectedViewName");
        }
      }
    }

    /// <summary>
    /// Unlike the two view-name properties, ContentName, TemplateName and CurrentLayerName notify
    /// on every assignment, even when the value is unchanged.
    /// </summary>
    public string ContentName
    {
      get { return mCurrentContentName; }
      internal set
      {
        mCurrentContentName = value;
        NotifyPropertyChanged("ContentName");
      }
    }

    public string TemplateName
    {
      get { return mCurrentTemplateName; }
      internal set
      {
        mCurrentTemplateName = value;
        NotifyPropertyChanged("TemplateName");
      }
    }

    public string CurrentLayerName
    {
      get { return mCurrentLayerName; }
      internal set
      {
        mCurrentLayerName = value;
        NotifyPropertyChanged("CurrentLayerName");
      }
    }

    /// <summary>
    /// Enhanced content edit always enables New View. Otherwise the getter returns the inverse of
    /// mIsStandardContent. The setter therefore has no visible effect while enhanced mode is on.
    /// </summary>
    public bool IsEnabledNewView
    {
      get
      {
        AmMgdInterop.Ribbon.ContentEdit incontentedit = AmMgdInterop.Ribbon.ContentEdit.Instance();
        if (incontentedit != null && incontentedit.IsEnhancedContentEdit())
        {
          return true;
        }
        return !mIsStandardContent;
      }
      internal set
      {
        mIsStandardContent = !value;
        NotifyPropertyChanged("IsEnabledNewView");
      }
    }

    /// <summary>
    /// Hidden whenever the interop content edit object is unavailable; otherwise the interop object
    /// decides.
    /// </summary>
    public override bool CanShow
    {
      get
      {
        AmMgdInterop.Ribbon.ContentEdit incontentedit = AmMgdInterop.Ribbon.ContentEdit.Instance();
        if (incontentedit == null)
        {
          return false;
        }
        return incontentedit.CanShowEditorContextualTab();
      }
    }

    public bool IsEnhancedMode
    {
      get
      {
        AmMgdInterop.Ribbon.ContentEdit incontentedit = AmMgdInterop.Ribbon.ContentEdit.Instance();
        if (incontentedit == null)
        {
          return false;
        }
        return incontentedit.IsEnhancedContentEdit();
      }
    }

    /// <summary>
    /// Returns null outside the Acm profile, or when the "AcMgObjService" service is not
    /// registered, so callers must check for null. It also recreates the view list on each access
    /// if the list is null.
    /// </summary>
    public static ContentEditRibbonContextualTab Instance
    {
      get
      {
        if (!RibbonServices.InAcmProfile())
          return null;
        else
        {
          if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
            return null;
          else
          {
            if (m_oInstance == null)
              m_oInstance = new ContentEditRibbonContextualTab();

            if (m_oInstance != null && m_oInstance.mViewNameItems == null)
              m_oInstance.mViewNameItems = new ObservableCollection<string>();

            return m_oInstance;
          }
        }
      }
    }

    /// <summary>
    /// Returns false if the base class has not created m_oTab. The static mInitflag makes sure the
    /// one-shot panel handler is hooked only once until a ribbon reload clears the flag. The ID
    /// cached in mTabId keeps TabID stable until UninitializePanels runs.
    /// </summary>
    protected override bool InitializePanels()
    {
      if (m_oTab == null)
        return false;

      CuiEventManager cui_mgr = CuiEventManager.Instance();
      if (cui_mgr != null)
      {
        cui_mgr.LoadRibbon += new LoadRibbonEventHandler(ContentEditRibbonContextualTab_LoadRibbon);
      }

      InitializeContent();

      if (!mInitflag)
      {
        m_oTab.PropertyChanged += new PropertyChangedEventHandler(OnPanelPropertyChanged);
        mInitflag = true;
      }

      mTabId = TabID;

      return true;
    }
    /// <summary>
    /// Static, so it is shared by every instance. The LoadRibbon handler sets it back to false.
    /// </summary>
    protected static bool mInitflag = false;
    /// <summary>
    /// UIDs of the two parametric constraint panels that are hidden when the tab first becomes
    /// active.
    /// </summary>
    private static ObservableCollection<string> mUIDToHide = new ObservableCollection<string>
        {
          "ID_PanelParametricGeometricConstraints",
          "ID_PanelParametricDimensionalConstraints"
        };

    /// <summary>
    /// One-shot handler: on the first IsActive change that happens while the tab has panels, it
    /// hides the listed panels and then unsubscribes. While the tab has no panels it stays
    /// subscribed.
    /// </summary>
    private void OnPanelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsActive" && m_oTab.Panels.Count > 0)
      {
        foreach (RibbonPanel panel in m_oTab.Panels)
        {
          if (mUIDToHide.Contains(panel.UID) && panel.IsVisible)
          {
            panel.IsVisible = false;
          }
        }
        m_oTab.PropertyChanged -= OnPanelPropertyChanged;
      }
    }

    /// <summary>
    /// Clears the cached ID so the next TabID read recomputes it from IsEnhancedMode. Removing a
    /// newly constructed delegate works because delegates compare equal by target and method. The
    /// view list is left untouched on purpose (see UninitializeContent).
    /// </summary>
    protected override bool UninitializePanels()
    {
      if (m_oTab == null)
        return true;

      mTabId = null;

      CuiEventManager cui_mgr = CuiEventManager.Instance();
      if (cui_mgr != null)
      {
        cui_mgr.LoadRibbon -= new LoadRibbonEventHandler(ContentEditRibbonContextualTab_LoadRibbon);
      }

      UninitializeContent();
      return true;
    }

    /// <summary>
    /// While this tab is active, main tabs that are not active are hidden.
    /// </summary>
    protected override TabActivateOption TabActivateAction
    {
      get { return TabActivateOption.eHideInactiveMainTabs; }
    }

    /// <summary>
    /// Refreshes the layer name as well as the content, template and view data.
    /// </summary>
    public override void UpdateTab()
    {
      SetCurrentLayerName();
      InitializeContent();
    }
    public override void UpdatePanel(string strPanelID)
    {
    }
    public override void UpdateItem(string strItemID)
    {
    }

    /// <summary>
    /// Returns the ID cached at initialization when there is one. Otherwise it chooses between the
    /// enhanced tab ID and the standard tab ID.
    /// </summary>
    public override string TabID
    {
      get
      {
        if (!string.IsNullOrEmpty(mTabId))
          return mTabId;
        else if (IsEnhancedMode)
          return "ID_EnhancedContentEditTab";
        else
          return "ID_ContentEditTab";
      }
    }

    /// <summary>
    /// Runs when the CUI ribbon reloads. If the ribbon already has tabs, the tab is unregistered
    /// when already initialized and then shown again if allowed. Clearing mInitflag lets the
    /// panel-hiding handler attach to the new tab.
    /// </summary>
    void ContentEditRibbonContextualTab_LoadRibbon(object sender, CuiLoadEventArgs e)
    {
      RibbonTabCollection ribbon_tabs = RibbonServices.GetRibbonTabCollection();
      bool is_ribbon_ui_loaded = (ribbon_tabs != null && ribbon_tabs.Count > 0);
      mInitflag = false; // will reset this flag after init once
      if (is_ribbon_ui_loaded)
      {
        if (m_bInit) // in case init is called before this event
        {
          Show(false);  // conditional tab needs to be unregistered before init initializepane
        }
        if (CanShow)
          Show(true);   // will call init
      }
    }

    /// <summary>
    /// Reads the current content through the preview enumerator. Take views A (index 0), B (index
    /// 1) and an unsaved view (index 2), with CurrentView 1: the list becomes [A, B] and both names
    /// become B. An unsaved view is kept out of the list but can still become the current view.
    /// Duplicate names are skipped. If no index matches, both names stay empty.
    /// </summary>
    private void InitializeContent()
    {
      // Updates the view combo box with the content's view names	
      AmMgdInterop.ManagedWrapper.mgAcmContentPreviewEnumerator.ThumbnailCaptureFlags captureFlags = AmMgdInterop.ManagedWrapper.mgAcmContentPreviewEnumerator.ThumbnailCaptureFlags.Content;
      AmMgdInterop.ManagedWrapper.mgAcmContentPreviewEnumerator iter = AmMgdInterop.ManagedWrapper.mgAcmContentPreviewEnumerator.EnumeratePreviewThumbnails(captureFlags);

      IsEnabledNewView = !iter.isStandardContent;
      string currentContentName = iter.ContentName;
      string currentTemplateName = iter.TemplateName;
      int currentView = iter.CurrentView;

      // Sets the current template name
      if (currentTemplateName != TemplateName || currentTemplateName == "")
        TemplateName = currentTemplateName;

      // Sets the content's name
      if (currentContentName != ContentName || currentContentName == "")
        ContentName = currentContentName;
      // Rewinds the enumerator so the loop below starts from its first preview.
      iter.reset();

      // Sets the content's view list and selection
      String viewName;

      if (ViewNameItems != null)
      {
        ViewNameItems.Clear();
      }

      // CurrentViewName is cleared before SelectedViewName so that, when the selection is cleared,
      // the two names already match and OnPropertyChanged sends no switch command. The loop sets
      // them in the same order for the same reason.
      CurrentViewName = "";
      SelectedViewName = "";

      while (iter.MoveNext())
      {
        viewName = iter.PreviewName;
        if (iter.Index == currentView)
        {
          CurrentViewName = viewName;
          SelectedViewName = viewName;
        }
        if (!ViewNameItems.Contains(viewName) && !iter.IsUnsavedView)
          ViewNameItems.Add(viewName);
      }
    }

    private void UninitializeContent()
    {
      // We do not unload the view list as it can be used by other modules outside of Content Edit
    }

    /// <summary>
    /// Sets an empty layer name when there is no active document.
    /// </summary>
    internal void SetCurrentLayerName()
    {
      // Gets the current layer from the active document
      Document acDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
      if (acDoc == null)
      {
        CurrentLayerName = "";
        return;
      }
      CurrentLayerName = GetCLayerName(acDoc.Database);
    }

    /// <summary>
    /// Opens the record for the database's current layer (Clayer) read-only, inside an open-close
    /// transaction, and returns its name.
    /// </summary>
    private string GetCLayerName(Database sourceDB)
    {
      string layerName = null;

      using (Transaction tr = sourceDB.TransactionManager.StartOpenCloseTransaction())
      {
        LayerTableRecord ltr = tr.GetObject(sourceDB.Clayer, OpenMode.ForRead) as LayerTableRecord;
        layerName = ltr.Name;
        tr.Commit();
      }

      return layerName;
    }

    /// <summary>
    /// Exposes the single handler instance created with the tab, so a bound button always gets the
    /// same command object.
    /// </summary>
    public ICommand CSwitchViewCommand
    { get { return m_oSwitchViewCmdHdlr; } }

    /// Switch view command handler
    internal class CSwitchViewCommandHandler : ICommand
    {
      public event EventHandler CanExecuteChanged;
      /// <summary>
      /// Enabled exactly when the singleton tab can show. Execute ignores its parameter and queues
      /// "_.amCSwitchView\n_N\n" in the active document.
      /// </summary>
      public bool CanExecute(object parameter)
      {
        return ContentEditRibbonContextualTab.Instance.CanShow;
      }

      public void Execute(object parameter)
      {
        string cmd = SwitchViewCmd;
        cmd += "\n_N\n";
        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute(cmd, false, true, false);
      }

      /// <summary>
      /// CanExecuteChanged is raised only through this helper. Ribbon controls can still re-query
      /// state through CommandManager.
      /// </summary>
      private void RaiseCanExecuteChanged()
      {
        if (CanExecuteChanged != null)
        {
          CanExecuteChanged(this, new EventArgs());
        }
      }
    }

  }


  /// <summary>
  /// Simpler singleton tab for test content. It keeps no state of its own and only re-registers
  /// itself on ribbon reload; the interop object decides when it may show.
  /// </summary>
  public class TestContentRibbonContextualTab : RibbonContextualTab
  {
    static TestContentRibbonContextualTab m_oInstance = null;

    // constructor declared private to ensure singleton;
    private TestContentRibbonContextualTab()
    {
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
    }

    public static TestContentRibbonContextualTab Instance
    {
      get
      {
        if (!RibbonServices.InAcmProfile())
          return null;
        else
        {
          if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
            return null;
          else
          {
            if (m_oInstance == null)
              m_oInstance = new TestContentRibbonContextualTab();
            return m_oInstance;
          }
        }
      }
    }

    /// <summary>
    /// Subscribes to LoadRibbon so the tab can be shown again after a CUI reload; returns false if
    /// the base class has not created m_oTab.
    /// </summary>
    protected override bool InitializePanels()
    {
      if (m_oTab == null)
        return false;

      CuiEventManager cui_mgr = CuiEventManager.Instance();
      if (cui_mgr != null)
      {
        cui_mgr.LoadRibbon += new LoadRibbonEventHandler(TestContentRibbonContextualTab_LoadRibbon);
      }

      return true;
    }

    /// <summary>
    /// Unsubscribes from LoadRibbon; with no tab there is nothing to undo, so it reports success.
    /// </summary>
    protected override bool UninitializePanels()
    {
      if (m_oTab == null)
        return true;

      CuiEventManager cui_mgr = CuiEventManager.Instance();
      if (cui_mgr != null)
      {
        cui_mgr.LoadRibbon -= new LoadRibbonEventHandler(TestContentRibbonContextualTab_LoadRibbon);
      }

      return true;
    }

    public override bool CanShow
    {
      get
      {
        AmMgdInterop.Ribbon.ContentEdit incontentedit = AmMgdInterop.Ribbon.ContentEdit.Instance();
        if (incontentedit == null)
        {
          return false;
        }
        return incontentedit.CanShowTestContentContextualTab();
      }
    }

    public override void UpdateTab()
    {

    }

    public override void UpdatePanel(string strPanelID)
    {
    }
    public override void UpdateItem(string strItemID)
    {
    }

    /// <summary>
    /// A fixed ID, unlike the content edit tab, which chooses its ID by mode.
    /// </summary>
    public override string TabID { get { return "ID_TestContentTab"; } }

    protected override TabActivateOption TabActivateAction
    {
      // Activating this tab leaves the other ribbon tabs as they are.
      get { return TabActivateOption.eNone; }
    }

    /// <summary>
    /// Same re-show sequence as the content edit tab, but with no panel flag to reset.
    /// </summary>
    void TestContentRibbonContextualTab_LoadRibbon(object sender, CuiLoadEventArgs e)
    {
      RibbonTabCollection ribbon_tabs = RibbonServices.GetRibbonTabCollection();
      bool is_ribbon_ui_loaded = (ribbon_tabs != null && ribbon_tabs.Count > 0);

      if (is_ribbon_ui_loaded)
      {
        if (m_bInit) // in case init is called before this event
        {
          Show(false);  // conditional tab needs to be unregistered before init initializepane
        }
        if (CanShow)
          Show(true);   // will call init
      }
    }
  }

  /// <summary>
  /// Shared base for the in-place and single-selection dimension tabs. Nearly every update is
  /// forwarded to the AmDimensionEditor singleton. The shaft fit combo and its label are looked up
  /// once and cached until UninitializePanels.
  /// </summary>
  public abstract class DimensionRibbonContextualTab : RibbonContextualTab
  {

    RibbonItem m_shaftCombo = null;
    RibbonItem m_shaftLabel = null;
    protected bool m_bIPEActive = false;

    /// <summary>
    /// Refreshes the special characters and the predefined text, unit and fit-tolerance lists
    /// before UpdateUI, which also sets shaft visibility. The last call is the WPF CommandManager
    /// request to re-query CanExecute for ribbon commands.
    /// </summary>
    public override void UpdateTab()
    {
      UpdateSpecialChar();
      UpdatePredTextList();
      UpdateUnitTextList();
      UpdateFitTolRepList();
      UpdateUI();

      CommandManager.InvalidateRequerySuggested();
    }

    public override void UpdatePanel(string strPanelID)
    {

    }

    public override void UpdateItem(string strItemID)
    {

    }

    /// <summary>
    /// When the tab is already initialized, it only refreshes its contents instead of repeating
    /// base initialization.
    /// </summary>
    protected override bool Initialize()
    {
      if (m_bInit)
      {
        UpdateTab();
        return true;
      }
      return base.Initialize();
    }


    /// <summary>
    /// Hooks an Idle handler for as long as the tab exists, refreshes the tab, and re-applies shaft
    /// visibility every time the tab is activated.
    /// </summary>
    protected override bool InitializePanels()
    {
      if (m_oTab != null)
      {
        Autodesk.AutoCAD.ApplicationServices.Application.Idle += new EventHandler(OnForceUpdateProperties);
        UpdateTab();
        m_oTab.Activated += new EventHandler(OnTabActivated);
      }

      return true;
    }

    /// <summary>
    /// Saves the recent characters to the registry and clears the cached items, so the next tab
    /// instance looks them up again.
    /// </summary>
    protected override bool UninitializePanels()
    {
      if (m_oTab != null)
      {
        Autodesk.AutoCAD.ApplicationServices.Application.Idle -= new EventHandler(OnForceUpdateProperties);
        AmMgdInterop.Ribbon.AmDimensionEditor.Instance.SaveRecentCharToReg();
        m_oTab.Activated -= new EventHandler(OnTabActivated);
      }
      m_shaftCombo = null;
      m_shaftLabel = null;
      return true;
    }
    /// <summary>
    /// Runs at every idle. Only in options, in-place or single-selected mode, and only while
    /// IsChangesFromFitTol is set, does it raise change notices for whichever fit-tolerance
    /// precisions are enabled. It then clears the flag so each change is announced once.
    /// </summary>
    protected void OnForceUpdateProperties(object sender, EventArgs e)
    {
      if (AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsOptionsMode() || AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsIPEMode() || AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsSSelectedMode())
      {
        if (AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsChangesFromFitTol == true)
        {
          if (AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsFitTolPrimaryPrecisionEnabled)
          {
            AmMgdInterop.Ribbon.AmDimensionEditor.Instance.OnPropertyChanged("FitTolPrimaryPrecision");
          }
          if (AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsFitTolAlternatePrecisionEnabled)
          {
            AmMgdInterop.Ribbon.AmDimensionEditor.Instance.OnPropertyChanged("FitTolAlternatePrecision");
          }

          AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsChangesFromFitTol = false;
        }
      }
    }
    private void OnTabActivated(object sender, EventArgs e)
    {
      ShowItems();
    }
    /// <summary>
    /// Looks each item up by ID only while its cached value is still null. Both the combo and its
    /// label take their visibility from IsShaftComboBoxEnabled.
    /// </summary>
    protected void ShowItems()
    {
      if (m_oTab != null)
      {
        if (m_shaftCombo == null)
        {
          m_shaftCombo = m_oTab.FindItem("AmFitTolFitComboBox2", true);
        }
        if (m_shaftLabel == null)
        {
          m_shaftLabel = m_oTab.FindItem("AmDimIPEFitTol_FitComboLabel2", true);
        }
        if (m_shaftCombo != null)
        {
          m_shaftCombo.IsVisible = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsShaftComboBoxEnabled;
        }
        if (m_shaftLabel != null)
        {
          m_shaftLabel.IsVisible = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsShaftComboBoxEnabled;
        }
      }
    }

    /// <summary>
    /// Exposes the base-class init flag to callers outside the class hierarchy.
    /// </summary>
    public bool IsInitialized()
    {
      return m_bInit;
    }
    public void UpdateUI()
    {
      AmMgdInterop.Ribbon.AmDimensionEditor.Instance.UpdateUI();
      ShowItems();
    }

    public void UpdatePredTextList()
    {
      AmMgdInterop.Ribbon.AmDimensionEditor.Instance.UpdatePredTextList();
    }

    public void UpdateUnitTextList()
    {
      AmMgdInterop.Ribbon.AmDimensionEditor.Instance.UpdateUnitTextList();
    }

    public void UpdateFitTolRepList()
    {
      AmMgdInterop.Ribbon.AmDimensionEditor.Instance.UpdateFitTolRepList();
    }

    public void UpdateSpecialChar()
    {
      AmMgdInterop.Ribbon.AmDimensionEditor.Instance.UpdateSpecialSymbol();
    }
  }

  /// <summary>
  /// Dimension tab for in-place editing. Its Show override can toggle activation without going
  /// through the base class.
  /// </summary>
  public class DimensionIpeRibbonContextualTab : DimensionRibbonContextualTab
  {
    static DimensionIpeRibbonContextualTab m_oInstance = null;

    // constructor declared private to ensure singleton;
    private DimensionIpeRibbonContextualTab()
    {
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
    }

    public static DimensionIpeRibbonContextualTab Instance
    {
      get
      {
        if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
          return null;
        else
        {
          if (m_oInstance == null)
            m_oInstance = new DimensionIpeRibbonContextualTab();
          return m_oInstance;
        }
      }
    }

    /// <summary>
    /// When in-place editing was started from options and the tab is already initialized, it
    /// switches only through TabActivated. m_bIPEActive makes repeated calls with the same bShow do
    /// nothing. Activation refreshes the tab and deactivation saves the recent characters. In every
    /// other case base.Show runs.
    /// </summary>
    public override void Show(bool bShow)
    {
      bool isFromOpt = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsFromOpt();
      bool isIPE = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsIPEMode();
      if (isIPE && isFromOpt && m_bInit)
      {
        if (bShow)
        {
          if (!m_bIPEActive)
          {
            TabActivated(bShow);
            m_bIPEActive = true;
            UpdateTab();
          }
        }
        else
        {
          if (m_bIPEActive)
          {
            TabActivated(bShow);
            m_bIPEActive = false;
            AmMgdInterop.Ribbon.AmDimensionEditor.Instance.SaveRecentCharToReg();
          }
        }
      }
      else
        base.Show(bShow);
    }
    /// <summary>
    /// Shows when TEXTEDITOR is 1 during in-place editing, or whenever editing was started from
    /// options. The boxed value must be exactly a short to unbox. Any exception, such as a bad cast
    /// or missing variable, hides the tab.
    /// </summary>
    public override bool CanShow
    {
      get
      {
        try
        {
          short textEditoraccess = (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["TEXTEDITOR"].Value;
          bool isFromOpt = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsFromOpt();
          bool isIPE = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsIPEMode();
          if ((textEditoraccess == 1 && isIPE) || isFromOpt)
          {
            return true;
          }
          else
          {
            return false;
          }

        }
        catch
        {
          return false;

        }
      }
    }

    public override string TabID { get { return "ID_Power_Dimension_EditTab"; } }

    /// <summary>
    /// During in-place editing, tabs that are not active are disabled; otherwise the other tabs are
    /// left alone.
    /// </summary>
    protected override TabActivateOption TabActivateAction
    {
      get
      {
        if (AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsIPEMode())
          return TabActivateOption.eDisableInactiveTabs;
        else
          return TabActivateOption.eNone;
      }
    }

  }

  /// <summary>
  /// Dimension tab that shows only while the editor reports single-selected mode. It inherits all
  /// update behaviour from the base class.
  /// </summary>
  public class DimensionSSRibbonContextualTab : DimensionRibbonContextualTab
  {
    static DimensionSSRibbonContextualTab m_oInstance = null;

    // constructor declared private to ensure singleton;
    private DimensionSSRibbonContextualTab()
    {
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
    }

    public static DimensionSSRibbonContextualTab Instance
    {
      get
      {
        if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
          return null;
        else
        {
          if (m_oInstance == null)
            m_oInstance = new DimensionSSRibbonContextualTab();
          return m_oInstance;
        }
      }
    }

    /// <summary>
    /// Any exception from the interop query counts as "do not show".
    /// </summary>
    public override bool CanShow
    {
      get
      {
        try
        {
          bool isSSelectedMode = AmMgdInterop.Ribbon.AmDimensionEditor.Instance.IsSSelectedMode();
          if (isSSelectedMode)
          {
            return true;
          }
          else
          {
            return false;
          }
        }
        catch
        {
          return false;
        }
      }
    }

    public override string TabID { get { return "ID_Power_Dimension_SSTab"; } }
    /// <summary>
    /// Forwards the request to the editor and returns its result unchanged.
    /// </summary>
    public bool SetDimSingleSelectedMode()
    {
      return AmMgdInterop.Ribbon.AmDimensionEditor.Instance.SetDimSingleSelectedMode();
    }
    protected override TabActivateOption TabActivateAction
    {
      get { return TabActivateOption.eNone; }
    }



  }

  /// <summary>
  /// Singleton tab for 2D fillet. Its panels are filled by AmFilletTab through UpdateUI, and it
  /// holds no subscriptions that would need undoing.
  /// </summary>
  public class FilletRibbonContextualTab : RibbonContextualTab
  {
    static FilletRibbonContextualTab m_oInstance = null;

    // constructor declared private to ensure singleton;
    private FilletRibbonContextualTab()
    {
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
    }

    public override void UpdateTab()
    {
      UpdateUI();

      CommandManager.InvalidateRequerySuggested();
    }

    public override void UpdatePanel(string strPanelID)
    {

    }

    public override void UpdateItem(string strItemID)
    {

    }

    /// <summary>
    /// Same pattern as the dimension tabs: when already initialized, only refresh.
    /// </summary>
    protected override bool Initialize()
    {
      if (m_bInit)
      {
        UpdateTab();
        return true;
      }
      return base.Initialize();
    }
    protected override bool InitializePanels()
    {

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
      AmMgdInterop.Ribbon.AmFilletTab.Instance.UpdateUI();
    }

    /// <summary>
    /// Both helpers forward to AmFilletTab and are not called by UpdateTab.
    /// </summary>
    public void UpdateAmFilletTabSize1()
    {
      AmMgdInterop.Ribbon.AmFilletTab.Instance.UpdateFilletSize();
    }

    public void UpdateFilletSize1List()
    {
      AmMgdInterop.Ribbon.AmFilletTab.Instance.UpdateFilletSizeList();
    }

    /// <summary>
    /// Shows only when both *AMFILLET2DACTIVE and AMFILLET2DTAB equal 1. A missing variable or a
    /// non-short value raises an exception, and the tab then stays hidden.
    /// </summary>
    public override bool CanShow
    {
      get
      {
        try
        {

          return (((short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["*AMFILLET2DACTIVE"].Value == 1) &&
          ((short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["AMFILLET2DTAB"].Value == 1));
        }
        catch
        {
          return false;
        }
      }
    }

    public static FilletRibbonContextualTab Instance
    {
      get
      {
        if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
          return null;
        else
        {
          if (m_oInstance == null)
            m_oInstance = new FilletRibbonContextualTab();
          return m_oInstance;
        }
      }
    }

    public override string TabID { get { return "ID_AMFILLET2D_Tab"; } }
  }

  /*
   * Note IPE Tab
   */
  public class NoteIpeRibbonContextualTab : RibbonContextualTab
  {
    /// <summary>
    /// Singleton instance of the note in-place editing tab. Its state lives in AmNoteIPETab, and it
    /// listens to the in-place text editor.
    /// </summary>
    static NoteIpeRibbonContextualTab m_oInstance = null;

    // constructor declared private to ensure singleton;
    private NoteIpeRibbonContextualTab()
    {
      SetRibbonPaletteSetCreateEventHandle();
      SetContextualTabDisplayEventHandler();
    }

    public override void UpdateTab()
    {
      UpdateUI();

      CommandManager.InvalidateRequerySuggested();
    }

    public override void UpdatePanel(string strPanelID)
    {

    }

    public override void UpdateItem(string strItemID)
    {

    }

    protected override bool Initialize()
    {
      if (m_bInit)
      {
        UpdateTab();
        return true;
      }
      return base.Initialize();
    }

    /// <summary>
    /// Subscribes to the in-place text editor even when m_oTab is null; the tab is refreshed only
    /// when it exists.
    /// </summary>
    protected override bool InitializePanels()
    {

      if (m_oTab != null)
      {
        UpdateTab();
      }

      Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.InplaceTextEditor.PropertyChanged += new PropertyChangedEventHandler(InplaceTextEditor_PropertyChanged);

      return true;
    }

    /// <summary>
    /// Saves the note changes before removing the editor subscription. Removal succeeds because
    /// delegates compare equal by target and method.
    /// </summary>
    protected override bool UninitializePanels()
    {
      AmMgdInterop.Ribbon.AmNoteIPETab.Instance.SaveChanges();
      Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.InplaceTextEditor.PropertyChanged -= new PropertyChangedEventHandler(InplaceTextEditor_PropertyChanged);

      return true;
    }

    /// <summary>
    /// Forwards only IsActive changes of the in-place text editor.
    /// </summary>
    void InplaceTextEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsActive")
      {
        AmMgdInterop.Ribbon.AmNoteIPETab.Instance.OnIPEChanged();
      }
    }

    public bool IsInitialized()
    {
      return m_bInit;
    }

    public void UpdateUI()
    {
      AmMgdInterop.Ribbon.AmNoteIPETab.Instance.UpdateUI();
    }

    /// <summary>
    /// Passes the component group ID through unchanged.
    /// </summary>
    public void UpdateUIComponents(int compGroupId)
    {
      AmMgdInterop.Ribbon.AmNoteIPETab.Instance.UpdateUIComponents(compGroupId);
    }

    /// <summary>
    /// Shows only while *AMNOTEIPEACTIVE equals 1; any read or cast failure hides the tab.
    /// </summary>
    public override bool CanShow
    {
      get
      {
        try
        {
          return (((short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["*AMNOTEIPEACTIVE"].Value == 1));
        }
        catch
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Unlike the content edit and test tabs, this tab does not check the profile; it requires only
    /// the registered service.
    /// </summary>
    public static NoteIpeRibbonContextualTab Instance
    {
      get
      {
        if (!SystemObjects.ServiceDictionary.Contains("AcMgObjService"))
          return null;
        else
        {
          if (m_oInstance == null)
            m_oInstance = new NoteIpeRibbonContextualTab();
          return m_oInstance;
        }
      }
    }

    public override string TabID { get { return "ID_AMNOTEIPE_TAB"; } }
  }
}
