/*
 * Tests for the plug-in's ribbon items and binding sources. The chamfer and fillet combos and
 * buttons are expected to forward system-variable changes to the shared chamfer and fillet tab
 * objects only between RaiseInitialized and RaiseUninitialized. Those tab objects log the names of
 * received calls in Calls, which outlives a test, so tests clear it before the step they check.
 * Other tests cover the construction-line source raised on idle, the display-mode list, the
 * formatted spinner's conversions and gallery items.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Ribbon;
using Autodesk.Windows;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

public class RibbonItemTests : HostTest
{
    /// <summary>
    /// Exposes the spinner's protected conversion methods so the tests can call them directly.
    /// </summary>
    class SpinnerProbe : RibbonFormattedSpinner
    {
        public string Show(object oValue) { return ConvertToString(oValue, CultureInfo.InvariantCulture); }
        public object Parse(string strText, CultureInfo oCulture) { return ConvertFromString(strText, oCulture); }
    }

    /// <summary>
    /// All chamfer values are set before items initialize, so each test starts from CHAMMODE 0 and
    /// the same sizes.
    /// </summary>
    static void SetChamferVars()
    {
        SetVar("CHAMMODE", (short)0);
        SetVar("CHAMFERA", 1.0);
        SetVar("CHAMFERB", 1.0);
        SetVar("CHAMFERC", 1.0);
        SetVar("CHAMFERD", 45.0);
    }

    [Fact]
    public void ChamferCombosReachTheChamferTabOnlyWhileInitialized()
    {
        SetChamferVars();
        List<string> oCalls = AmChamferTab.Instance.Calls;
        var oFirst = new FirstChamferSizeCombo();
        var oSecond = new SecondChamferSizeCombo();
        // The combos are initialized first; the calls they make while starting up are then
        // cleared.
        oFirst.RaiseInitialized();
        oSecond.RaiseInitialized();
        oCalls.Clear();

        SetVar("CHAMFERA", 2.0);
        SetVar("CHAMFERD", 30.0);
        Assert.Equal(new[] { "UpdateChamferSize1", "UpdateChamferSize2" }, oCalls);
        oCalls.Clear();
        // A CHAMMODE change rebuilds both lists and refreshes both sizes, with each list updated
        // before its size.
        SetVar("CHAMMODE", (short)1);
        Assert.Equal(new[] { "UpdateChamferSize1List", "UpdateChamferSize1", "UpdateChamferSize2List", "UpdateChamferSize2" }, oCalls);

        // After uninitializing, neither a mode change nor a size change reaches the chamfer tab.
        oFirst.RaiseUninitialized();
        oSecond.RaiseUninitialized();
        oCalls.Clear();
        SetVar("CHAMMODE", (short)0);
        SetVar("CHAMFERC", 3.0);
        Assert.Empty(oCalls);
    }

    [Fact]
    public void SecondChamferToolTipsFollowChammode()
    {
        // Tooltip titles are looked up by macro id in the AMPP group. CHAMMODE 0 picks the
        // second-chamfer macros and 1 the chamfer-angle ones, and the titles switch when the
        // variable changes.
        AddMacro(m_oAmpp, "amid_amcham2d_second_chamfer", "Second chamfer");
        AddMacro(m_oAmpp, "amid_amcham2d_chamfer_angle", "Chamfer angle");
        AddMacro(m_oAmpp, "amid_amcham2d_second_chamfer_pick", "Pick second chamfer");
        AddMacro(m_oAmpp, "amid_amcham2d_chamfer_angle_pick", "Pick chamfer angle");
        SetChamferVars();
        var oCombo = new SecondChamferSizeCombo();
        var oButton = new SecondChamferSizeButton();
        oCombo.RaiseInitialized();
        oButton.RaiseInitialized();
        Assert.Equal("Second chamfer", ((RibbonToolTip)oCombo.ToolTip).Title);
        Assert.Equal("Pick second chamfer", ((RibbonToolTip)oButton.ToolTip).Title);

        SetVar("CHAMMODE", (short)1);
        Assert.Equal("Chamfer angle", ((RibbonToolTip)oCombo.ToolTip).Title);
        Assert.Equal("Pick chamfer angle", ((RibbonToolTip)oButton.ToolTip).Title);
        oCombo.RaiseUninitialized();
        oButton.RaiseUninitialized();
    }

    [Fact]
    public void FilletComboAndPickButtonsReachTheirTabs()
    {
        SetVar("FILLETRAD", 1.0);
        var oCombo = new FilletSizeCombo();
        var oFillet = new FilletSizeButton();
        var oChamfer = new FirstChamferSizeButton();
        foreach (RibbonItem oItem in new RibbonItem[] { oCombo, oFillet, oChamfer }) oItem.RaiseInitialized();
        AmFilletTab.Instance.Calls.Clear();
        AmChamferTab.Instance.Calls.Clear();

        // The radius change is checked after an idle. The fillet tab gets a size update and a
        // button-state update; the chamfer tab gets only the button-state update.
        SetVar("FILLETRAD", 2.0);
        CoreApp.RaiseIdle();
        Assert.Equal(new[] { "UpdateFilletSize", "UpdateSpecifySizeButtonState" }, AmFilletTab.Instance.Calls);
        Assert.Equal(new[] { "UpdateSpecifySizeButtonState" }, AmChamferTab.Instance.Calls);

        foreach (RibbonItem oItem in new RibbonItem[] { oCombo, oFillet, oChamfer }) oItem.RaiseUninitialized();
        SetVar("FILLETRAD", 3.0);
        CoreApp.RaiseIdle();
        // After uninitializing, a new radius and another idle add nothing, so the counts stay at 2
        // and 1.
        Assert.Equal(2, AmFilletTab.Instance.Calls.Count);
        Assert.Single(AmChamferTab.Instance.Calls);
    }

    [Fact]
    public void ConstructionLineModeIsRaisedOnIdleOnlyWhenItChanged()
    {
        // A new mode starts with ray mode off. The source is a shared instance, so the handler is
        // removed at the end.
        ConstructionLineMode.Current = new ConstructionLineMode();
        ObservableConstructionLineModeSource oSource = ObservableConstructionLineModeSource.Instance;
        Assert.False(oSource.IsRayMode);
        var oRaised = new List<string>();
        System.ComponentModel.PropertyChangedEventHandler oHandler = (s, e) => oRaised.Add(e.PropertyName);
        oSource.PropertyChanged += oHandler;

        // PropertyChanged is raised on idle only when the value changed. The first idle raises
        // nothing. The idle after RayMode turns on raises IsRayMode once, and the second idle
        // raises nothing more.
        CoreApp.RaiseIdle();
        Assert.Empty(oRaised);
        ConstructionLineMode.Current.RayMode = true;
        CoreApp.RaiseIdle();
        CoreApp.RaiseIdle();
        Assert.Equal(new[] { "IsRayMode" }, oRaised);

        ConstructionLineMode.Current.RayMode = false;
        // With no active document, the idle raises nothing although RayMode changed back.
        CoreApp.DocumentManager.MdiActiveDocument = null;
        CoreApp.RaiseIdle();
        Assert.Single(oRaised);
        oSource.PropertyChanged -= oHandler;
        Assert.False(oSource.IsRayMode);
    }

    [Fact]
    public void DisplayModesCarryTheResourceStrings()
    {
        DisplayModeCollection oModes = DisplayModeCollection.Instance;
        Assert.Equal(2, oModes.Count);
        Assert.Equal("Rendered Text", oModes[0].ToString());
        Assert.Equal(1, oModes[1].Value);
        Assert.Equal("Plain Text", oModes[1].ToString());
    }

    [Fact]
    public void FormattedSpinnerShowsNumbersWithoutUnitsAndParsesWithTheCulture()
    {
        // Formatting is checked under the invariant culture, and the thread's culture is restored
        // afterwards. 2.5 stays 2.5, the integer 3 shows no decimals, and null gives an empty
        // string.
        CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        var oSpinner = new SpinnerProbe();
        Assert.Equal("2.5", oSpinner.Show(2.5));
        Assert.Equal("3", oSpinner.Show(3));
        Assert.Equal("", oSpinner.Show(null));
        Thread.CurrentThread.CurrentCulture = oCulture;

        // Parsing uses the culture passed in, so 1,5 under de-DE gives 1.5. Text that is not a
        // number gives null.
        Assert.Equal(1.5, oSpinner.Parse("1,5", new CultureInfo("de-DE")));
        Assert.Null(oSpinner.Parse("abc", CultureInfo.InvariantCulture));
    }

    [Fact]
    public void GalleryItemsTakeAnyResizeStyle()
    {
        // The gallery item's style is Any, not NoResize, the enum's default value.
        Assert.Equal(RibbonItemResizeStyles.Any, new NoteGalleryItem().ResizeStyle);
    }
}
