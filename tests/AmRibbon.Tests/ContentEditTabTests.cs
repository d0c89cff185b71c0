/*
 * Tests for the content-edit contextual tab, run against the stub host that HostTest builds. Each
 * test sets host state, such as the content's Editing and EnhancedContentEdit flags, system
 * variables or ribbon events. It then checks which ribbon tabs and panels are visible or active,
 * which commands reach the document, and what the tab exposes for binding. ShowTab is the usual
 * entry point. The same shared Instance later hides the tab when Show is called again with Editing
 * false. HostTest.Dispose resets the instance's lock and hides the tab after every test.
 */
using System.Collections.ObjectModel;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCADM.Ribbon.ContextualTab;
using Autodesk.Windows;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

public class ContentEditTabTests : HostTest
{
    /// <summary>
    /// Editing is set before Show, so Show shows the tab. The shared instance is returned so a test
    /// can clear Editing and call Show again to hide it.
    /// </summary>
    ContentEditRibbonContextualTab ShowTab()
    {
        m_oContent.Editing = true;
        ContentEditRibbonContextualTab oTab = ContentEditRibbonContextualTab.Instance;
        oTab.Show();
        return oTab;
    }

    [Fact]
    public void ShowHidesMainTabsAndHideRestoresThemWithTheActiveOne()
    {
        // Insert is made the active main tab instead of Home. The later checks then prove that the
        // tab active before showing is the one restored, not simply the first. The test-content
        // tab is made visible to check that other contextual tabs are left as they are.
        Tab("ID_TabHome").IsActive = false;
        Tab("ID_TabInsert").IsActive = true;
        Tab("ID_TestContentTab").IsVisible = true;

        ContentEditRibbonContextualTab oTab = ShowTab();
        Assert.True(Tab("ID_ContentEditTab").IsVisible);
        Assert.True(Tab("ID_ContentEditTab").IsActive);
        Assert.False(Tab("ID_TabHome").IsVisible);
        Assert.False(Tab("ID_TabInsert").IsVisible);
        Assert.True(Tab("ID_TestContentTab").IsVisible);

        // With Editing cleared, the same Show call hides the content tab and brings back both main
        // tabs with their earlier active states.
        m_oContent.Editing = false;
        oTab.Show();
        Assert.False(Tab("ID_ContentEditTab").IsVisible);
        Assert.True(Tab("ID_TabHome").IsVisible);
        Assert.True(Tab("ID_TabInsert").IsVisible);
        Assert.True(Tab("ID_TabInsert").IsActive);
        Assert.False(Tab("ID_TabHome").IsActive);
    }

    [Fact]
    public void ProfileSavingRestoresTheHiddenTabs()
    {
        ShowTab();
        // Home is checked after the profile-saving event is raised while the content tab is still
        // shown and Home is hidden.
        CoreApp.UserConfigurationManager.RaiseCurrentProfileSaving();
        Assert.True(Tab("ID_TabHome").IsVisible);
    }

    [Fact]
    public void ConstraintPanelsAreHiddenOnFirstActivationOnly()
    {
        RibbonTab oRibbonTab = Tab("ID_ContentEditTab");
        // Panels are told apart by UID here, not Id. The two constraint panels are expected to be
        // hidden, and the views panel to stay visible.
        var oGeometric = new RibbonPanel { UID = "ID_PanelParametricGeometricConstraints" };
        var oDimensional = new RibbonPanel { UID = "ID_PanelParametricDimensionalConstraints" };
        var oOther = new RibbonPanel { UID = "ID_PanelViews" };
        oRibbonTab.Panels.Add(oGeometric);
        oRibbonTab.Panels.Add(oDimensional);
        oRibbonTab.Panels.Add(oOther);

        ShowTab();
        // The panel checks follow a ribbon reload, which raises the CUI load-ribbon event after
        // the tab was shown.
        ReloadRibbon();
        Assert.False(oGeometric.IsVisible);
        Assert.False(oDimensional.IsVisible);
        Assert.True(oOther.IsVisible);

        // A panel the user shows again stays visible when the tab is deactivated and reactivated.
        // The constraint panels are hidden on the first activation only.
        oGeometric.IsVisible = true;
        oRibbonTab.IsActive = false;
        oRibbonTab.IsActive = true;
        Assert.True(oGeometric.IsVisible);
    }

    [Fact]
    public void LockShowIgnoresShowAndHide()
    {
        ContentEditRibbonContextualTab oTab = ContentEditRibbonContextualTab.Instance;
        // While LockShow is set, Show does nothing either way. First the tab stays hidden although
        // Editing is true. Later it stays visible although Editing is false.
        oTab.LockShow = true;
        m_oContent.Editing = true;
        oTab.Show();
        Assert.False(Tab("ID_ContentEditTab").IsVisible);

        oTab.LockShow = false;
        oTab.Show();
        oTab.LockShow = true;
        m_oContent.Editing = false;
        oTab.Show();
        Assert.True(Tab("ID_ContentEditTab").IsVisible);
    }

    [Fact]
    public void NoInstanceOutsideTheProfileOrBeforeTheService()
    {
        // With ACMPROFILE at 0, each Instance checked here gives null. Dispose sets it back to 1
        // because Dispose itself dereferences the instances.
        SetVar("ACMPROFILE", (short)0);
        Assert.Null(ContentEditRibbonContextualTab.Instance);
        Assert.Null(TestContentRibbonContextualTab.Instance);

        SetVar("ACMPROFILE", (short)1);
        // With the profile restored but the AcMgObjService entry removed, each Instance checked is
        // still null. Dispose registers the entry again.
        SystemObjects.ServiceDictionary.Remove("AcMgObjService");
        Assert.Null(ContentEditRibbonContextualTab.Instance);
        Assert.Null(StructureEditRibbonContextualTab.Instance);
        Assert.Null(ChamferRibbonContextualTab.Instance);
    }

    [Fact]
    public void EnhancedModeUsesTheEnhancedTabUntilHidden()
    {
        // Enhanced mode is read when the tab is shown. Turning it off afterwards leaves TabID on
        // the enhanced tab until Show hides it. After that, TabID is back to the plain
        // content-edit tab.
        m_oContent.EnhancedContentEdit = true;
        ContentEditRibbonContextualTab oTab = ShowTab();
        Assert.True(Tab("ID_EnhancedContentEditTab").IsVisible);
        Assert.False(Tab("ID_ContentEditTab").IsVisible);

        m_oContent.EnhancedContentEdit = false;
        Assert.Equal("ID_EnhancedContentEditTab", oTab.TabID);
        m_oContent.Editing = false;
        oTab.Show();
        Assert.False(Tab("ID_EnhancedContentEditTab").IsVisible);
        Assert.Equal("ID_ContentEditTab", oTab.TabID);
    }

    [Fact]
    public void ViewListNamesAndSelection()
    {
        ContentEditRibbonContextualTab oTab = ShowTab();
        // HostTest gives the views Top, Unsaved, Front, Top, with UnsavedView 1 and CurrentView 0.
        // The expected list Top, Front shows that the unsaved entry and the repeated Top are
        // dropped. Index 0 gives Top as current and selected. Showing the tab sends no command.
        Assert.Equal(new[] { "Top", "Front" }, oTab.ViewNameItems);
        Assert.Equal("Top", oTab.CurrentViewName);
        Assert.Equal("Top", oTab.SelectedViewName);
        Assert.Equal("Bolt", oTab.ContentName);
        Assert.Equal("Hex", oTab.TemplateName);
        Assert.Empty(m_oDoc.SentCommands);
    }

    [Fact]
    public void PickingAViewSendsTheSwitchAndIdleResyncsAFailedOne()
    {
        ContentEditRibbonContextualTab oTab = ShowTab();
        // Selecting the view that is already current sends nothing. Selecting Front sends the
        // switch command with the _S option and the view name.
        oTab.SelectedViewName = "Top";
        Assert.Empty(m_oDoc.SentCommands);

        oTab.SelectedViewName = "Front";
        Assert.Equal(new[] { "_.amCSwitchView _S Front\n" }, m_oDoc.SentCommands);

        // CurrentView is still 0, so the next idle brings the selection back to Top.
        CoreApp.RaiseIdle();
        Assert.Equal("Top", oTab.SelectedViewName);

        // Once CurrentView is 2 (Front in the view list) and UpdateTab has run, the idle keeps
        // Front as both current and selected.
        oTab.SelectedViewName = "Front";
        m_oContent.CurrentView = 2;
        oTab.UpdateTab();
        CoreApp.RaiseIdle();
        Assert.Equal("Front", oTab.CurrentViewName);
        Assert.Equal("Front", oTab.SelectedViewName);
    }

    [Fact]
    public void NewViewCommandAndItsEnabledState()
    {
        ContentEditRibbonContextualTab oTab = ShowTab();
        // The content is standard and not in enhanced mode, so New View starts disabled. The
        // switch-view command can still run, and it sends the command followed by the _N option.
        Assert.False(oTab.IsEnabledNewView);
        Assert.True(oTab.CSwitchViewCommand.CanExecute(null));
        oTab.CSwitchViewCommand.Execute(null);
        Assert.Equal(new[] { "_.amCSwitchView\n_N\n" }, m_oDoc.SentCommands);

        // Either non-standard content or enhanced mode enables New View. Each change is followed
        // by UpdateTab before it is checked.
        m_oContent.IsStandardContent = false;
        oTab.UpdateTab();
        Assert.True(oTab.IsEnabledNewView);

        m_oContent.IsStandardContent = true;
        m_oContent.EnhancedContentEdit = true;
        oTab.UpdateTab();
        Assert.True(oTab.IsEnabledNewView);
    }

    [Fact]
    public void CurrentLayerNameFollowsClayer()
    {
        ContentEditRibbonContextualTab oTab = ShowTab();
        // The name is checked after both the database's Clayer and the CLAYER variable are
        // changed. HostTest added the layers 0 and Parts.
        m_oDoc.Database.Clayer = 1;
        SetVar("CLAYER", "Parts");
        Assert.Equal("Parts", oTab.CurrentLayerName);

        // With no active document, UpdateTab gives an empty layer name.
        CoreApp.DocumentManager.MdiActiveDocument = null;
        oTab.UpdateTab();
        Assert.Equal("", oTab.CurrentLayerName);
    }

    [Fact]
    public void RibbonDisplayedTabQualifiedByMenuGroupIsInitializedThenUninitialized()
    {
        ContentEditRibbonContextualTab oTab = ContentEditRibbonContextualTab.Instance;
        RibbonTab oRibbonTab = Tab("ID_ContentEditTab");
        // The id is qualified with the AMPP menu group that HostTest registered. The tab is still
        // expected to be recognised as the content-edit tab.
        oRibbonTab.Id = "AMPP.ID_ContentEditTab";
        var oNone = new Collection<RibbonTab>();
        var oThis = new Collection<RibbonTab> { oRibbonTab };

        // Reporting the tab as displayed through the palette set's event hides Home, as Show does.
        // Reporting it as hidden brings Home back.
        Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.DisplayContextualTabs(oThis, oNone);
        Assert.False(Tab("ID_TabHome").IsVisible);

        Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.DisplayContextualTabs(oNone, oThis);
        Assert.True(Tab("ID_TabHome").IsVisible);
    }
}
