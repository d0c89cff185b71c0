/*
 * Tests that several contextual tabs follow host state. The test-content and structure-edit tabs
 * are checked after ribbon reloads, and the structure tab's close command ends the structure view.
 * Each tab's CanShow is checked against the system variables and editor modes it reads, including
 * variables that are missing. Several of these objects are shared singletons, so each test puts
 * back the state it changed.
 */
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Ribbon.ContextualTab;
using Xunit;

public class ContextualTabTests : HostTest
{
    [Fact]
    public void TestContentTabFollowsRibbonReloads()
    {
        // Visibility is checked after each ReloadRibbon, so the tab is expected to follow
        // TestingContent whenever the ribbon reloads.
        m_oContent.TestingContent = true;
        TestContentRibbonContextualTab.Instance.Show();
        ReloadRibbon();
        Assert.True(Tab("ID_TestContentTab").IsVisible);

        m_oContent.TestingContent = false;
        ReloadRibbon();
        Assert.False(Tab("ID_TestContentTab").IsVisible);
    }

    [Fact]
    public void StructureEditTabFollowsTheViewAndCloseEndsIt()
    {
        StructureEditRibbonContextualTab oTab = StructureEditRibbonContextualTab.Instance;
        // CanShow is false until the structure view is activated.
        Assert.False(oTab.CanShow);
        Structure.Current.ViewActivated = true;
        oTab.Show();
        ReloadRibbon();
        Assert.True(Tab("ID_StructureEditTab").IsVisible);

        // Close deactivates the structure view, and the next reload then hides the tab.
        oTab.CloseCommand.Execute(null);
        Assert.False(Structure.Current.IsViewActivated());
        ReloadRibbon();
        Assert.False(Tab("ID_StructureEditTab").IsVisible);

        // With no current structure, CanShow is false and Close is expected not to throw. A new
        // Structure is put back because Dispose sets its ViewActivated.
        Structure.Current = null;
        Assert.False(oTab.CanShow);
        oTab.CloseCommand.Execute(null);
        Structure.Current = new Structure();
    }

    [Fact]
    public void CanShowFollowsSystemVariablesAndEditorModes()
    {
        SystemVariables oVars = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables;
        ChamferRibbonContextualTab oChamfer = ChamferRibbonContextualTab.Instance;
        // Chamfer needs both its active flag and its tab flag at 1. A 0 or a removed tab variable
        // gives false.
        SetVar("*AMCHAM2DACTIVE", (short)1);
        SetVar("AMCHAM2DTAB", (short)1);
        Assert.True(oChamfer.CanShow);
        SetVar("AMCHAM2DTAB", (short)0);
        Assert.False(oChamfer.CanShow);
        oVars.Remove("AMCHAM2DTAB");
        Assert.False(oChamfer.CanShow);

        FilletRibbonContextualTab oFillet = FilletRibbonContextualTab.Instance;
        SetVar("*AMFILLET2DACTIVE", (short)1);
        SetVar("AMFILLET2DTAB", (short)1);
        Assert.True(oFillet.CanShow);
        SetVar("*AMFILLET2DACTIVE", (short)0);
        Assert.False(oFillet.CanShow);
        oVars.Remove("*AMFILLET2DACTIVE");
        Assert.False(oFillet.CanShow);

        NoteIpeRibbonContextualTab oNote = NoteIpeRibbonContextualTab.Instance;
        SetVar("*AMNOTEIPEACTIVE", (short)1);
        Assert.True(oNote.CanShow);
        oVars.Remove("*AMNOTEIPEACTIVE");
        Assert.False(oNote.CanShow);

        AmDimensionEditor oEditor = AmDimensionEditor.Instance;
        DimensionIpeRibbonContextualTab oDimIpe = DimensionIpeRibbonContextualTab.Instance;
        // The dimension in-place tab shows in IPE mode while TEXTEDITOR is 1, or at 0 when FromOpt
        // is set. Once TEXTEDITOR is removed, FromOpt alone is not enough.
        SetVar("TEXTEDITOR", (short)1);
        oEditor.IPEMode = true;
        Assert.True(oDimIpe.CanShow);
        SetVar("TEXTEDITOR", (short)0);
        Assert.False(oDimIpe.CanShow);
        oEditor.FromOpt = true;
        Assert.True(oDimIpe.CanShow);
        oVars.Remove("TEXTEDITOR");
        Assert.False(oDimIpe.CanShow);
        // The editor is a shared instance, so its flags are cleared for later tests.
        oEditor.IPEMode = oEditor.FromOpt = false;

        DimensionSSRibbonContextualTab oDimSS = DimensionSSRibbonContextualTab.Instance;
        Assert.False(oDimSS.CanShow);
        // SetDimSingleSelectedMode reports true and turns CanShow on. SSelectedMode is cleared
        // afterwards because the editor is shared.
        Assert.True(oDimSS.SetDimSingleSelectedMode());
        Assert.True(oDimSS.CanShow);
        oEditor.SSelectedMode = false;
    }
}
