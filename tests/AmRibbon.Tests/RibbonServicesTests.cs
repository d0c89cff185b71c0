/*
 * Checks how ribbon macros are looked up across menu groups, how qualified IDs are compared, how
 * macro strings are sent to the active document, and how command buttons and tooltips take their
 * data from registered macros. Each test registers macros with AddMacro into the m_oAmpp group or
 * another menu group, then checks the results through RibbonServices, RibbonCommandButton or
 * AmToolTipService. Sent commands are read back from m_oDoc.SentCommands.
 */
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCADM.Ribbon;
using Autodesk.Windows;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

public class RibbonServicesTests : HostTest
{
    [Fact]
    public void MacroLookupPrefersTheAmppGroup()
    {
        // The first menu group from RibbonData stands in for a non-Ampp group, and "amid_dup" goes
        // into both groups so lookup precedence shows.
        MenuGroupData oAcad = RibbonData.GetMenuGroups()[0];
        AddMacro(oAcad, "amid_dup", "Acad");
        RibbonMenuMacro oAmpp = AddMacro(m_oAmpp, "amid_dup", "Ampp");
        RibbonMenuMacro oOnlyAcad = AddMacro(oAcad, "amid_acad", "Acad only");

        // A duplicated id resolves to the Ampp entry, an id only in the other group is still
        // found, and unknown or empty ids give null.
        Assert.Same(oAmpp, RibbonServices.GetMenuMacro("amid_dup"));
        Assert.Same(oOnlyAcad, RibbonServices.GetMenuMacro("amid_acad"));
        Assert.Null(RibbonServices.GetMenuMacro("amid_none"));
        Assert.Null(RibbonServices.GetMenuMacro(""));
    }

    [Fact]
    public void QualifiedIdsCompareWithoutMenuGroupAndCase()
    {
        // With the last argument true, the part before the dot and letter case are ignored; with
        // false, the prefixes must match, though still case-insensitively.
        Assert.True(RibbonServices.CompareQualifiedIDs("AMPP.ID_Tab", "acad.id_tab", true));
        Assert.False(RibbonServices.CompareQualifiedIDs("AMPP.ID_Tab", "acad.id_tab", false));
        Assert.True(RibbonServices.CompareQualifiedIDs("AMPP.ID_Tab", "ampp.ID_TAB", false));
        Assert.False(RibbonServices.CompareQualifiedIDs("", "", true));
    }

    [Fact]
    public void SendingAMacroPutsTheCancelPrefixUnlessTheMacroCancelsOrIsTransparent()
    {
        string strCancel = "\u0003\u0003";
        foreach (string strMacro in new[] { "_line ", "'_zoom ", "*_circle ", "^C^C_arc ", "\u0003_move " })
        {
            RibbonServices.SendStringToExecute(strMacro, true, true, false, true, false);
        }
        RibbonServices.SendStringToExecute("_copy ", true, false, false, true, false);
        Assert.Equal(new[] { strCancel + "_line ", "'_zoom ", "*_circle ", "^C^C_arc ", "\u0003_move ", "_copy " }, m_oDoc.SentCommands);

        // With no active document nothing is sent, so the count stays at 6.
        CoreApp.DocumentManager.MdiActiveDocument = null;
        RibbonServices.SendStringToExecute("_line ", true, true, false, true, false);
        Assert.Equal(6, m_oDoc.SentCommands.Count);
    }

    [Fact]
    public void CopyFromCarriesTheFlagsAndReRegistersTheMacro()
    {
        RibbonMenuMacro oMacro = AddMacro(m_oAmpp, "amid_amnote", "Note", "^C^C_amnote ");
        var oSource = new RibbonCommandButton { MenuMacroId = "amid_amnote", Macro = "old", CommandHandlerBinding = new object(), isCommandBindingEnable = true };

        var oCopy = new RibbonCommandButton();
        oCopy.CopyFrom(oSource);
        // While command binding is enabled, CommandHandler stays null and Macro, Tag and Text come
        // from the registered "amid_amnote" macro.
        Assert.Null(oCopy.CommandHandler);
        Assert.True(oCopy.isCommandBindingEnable);
        Assert.Equal("^C^C_amnote ", oCopy.Macro);
        Assert.Same(oMacro, oCopy.Tag);
        Assert.Equal("Note", oCopy.Text);

        oSource.isCommandBindingEnable = false;
        oSource.isTagRibbonButton = false;
        oCopy = new RibbonCommandButton();
        oCopy.CopyFrom(oSource);
        // Once binding is disabled, the copy becomes its own handler and keeps the source's "old"
        // macro.
        Assert.Same(oCopy, oCopy.CommandHandler);
        Assert.False(oCopy.isTagRibbonButton);
        Assert.Equal("old", oCopy.Macro);
    }

    [Fact]
    public void ToolTipsAreTitledWithTheMacroName()
    {
        RibbonMenuMacro oMacro = AddMacro(m_oAmpp, "amid_amnote", "Note");
        // Changing the title to "Other" shows that the tooltip title comes from the macro name
        // "Note".
        oMacro.ToolTipData.Title = "Other";
        AddMacro(m_oAmpp, "amid_amsurfsym", "Surface").ToolTipData = null;

        var oToolTip = Assert.IsType<RibbonToolTip>(AmToolTipService.AmNoteToolTip);
        Assert.Equal("Note", oToolTip.Title);
        // A macro whose ToolTipData is null yields no tooltip.
        Assert.Null(AmToolTipService.AmSurfSymToolTip);
        Assert.Null(AmToolTipService.GetToolTip("amid_unknown"));
        Assert.Null(AmToolTipService.GetToolTip(null));
    }
}
