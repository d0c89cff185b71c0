/*
 * Base fixture that rebuilds the stub host's static state in its constructor. Dispose, which xUnit
 * calls after each test, undoes the states that make tabs show. Because the service dictionary,
 * system variables, document manager, menu groups, current content and current structure are all
 * static, parallel test runs are turned off for the assembly. The helpers add or change system
 * variables, register menu macros in a group, find ribbon tabs by id, and raise the ribbon-load
 * event.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Ribbon.ContextualTab;
using Autodesk.Windows;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host for one test: a registered object service, the mechanical profile, one drawing,
/// a ribbon with two main tabs and the plug-in's contextual tabs, the AMPP menu group and a
/// content being edited. Dispose ends every host state that shows a tab and hides the tabs.
/// </summary>
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// These are created anew for each test, since xUnit builds a new instance per test.
    /// </summary>
    protected Document m_oDoc = new Document();
    protected RibbonControl m_oRibbon = new RibbonControl();
    protected MenuGroupData m_oAmpp = new MenuGroupData("AMPP");
    protected ContentEdit m_oContent = new ContentEdit();

    protected HostTest()
    {
        // The service entry and ACMPROFILE 1 are what the tab instances need. Without them
        // Instance gives null, as ContentEditTabTests checks.
        SystemObjects.ServiceDictionary["AcMgObjService"] = new object();
        SetVar("ACMPROFILE", (short)1);
        SetVar("CLAYER", "0");

        m_oDoc.Database.Layers.Add(new LayerTableRecord("0"));
        m_oDoc.Database.Layers.Add(new LayerTableRecord("Parts"));
        // The document list is static, so the previous test's document is cleared first.
        CoreApp.DocumentManager.Documents.Clear();
        CoreApp.DocumentManager.Documents.Add(m_oDoc);
        CoreApp.DocumentManager.MdiActiveDocument = m_oDoc;

        // Home starts as the active main tab and every contextual tab starts hidden. The palette
        // set is recreated around this test's ribbon.
        m_oRibbon.Tabs.Add(new RibbonTab { Id = "ID_TabHome", IsActive = true });
        m_oRibbon.Tabs.Add(new RibbonTab { Id = "ID_TabInsert" });
        foreach (string strId in new[] { "ID_ContentEditTab", "ID_EnhancedContentEditTab", "ID_TestContentTab", "ID_StructureEditTab" })
        {
            m_oRibbon.Tabs.Add(new RibbonTab { Id = strId, IsContextualTab = true, IsVisible = false });
        }
        Autodesk.AutoCAD.Ribbon.RibbonServices.CreateRibbonPaletteSet(m_oRibbon);

        // The menu groups are static too: ACAD is added first and AMPP second, and AddMacro fills
        // the AMPP group.
        RibbonData.GetMenuGroups().Clear();
        RibbonData.GetMenuGroups().Add(new MenuGroupData("ACAD"));
        RibbonData.GetMenuGroups().Add(m_oAmpp);

        m_oContent.ContentName = "Bolt";
        m_oContent.TemplateName = "Hex";
        // The list holds an unsaved entry at index 1 and a second Top. The content tests expect
        // both to be left out of the tab's view list.
        m_oContent.ViewNames.AddRange(new[] { "Top", "Unsaved", "Front", "Top" });
        m_oContent.UnsavedView = 1;
        m_oContent.CurrentView = 0;
        ContentEdit.Current = m_oContent;
        Structure.Current = new Structure();
    }

    public void Dispose()
    {
        // Tests may remove the service or change the profile, and the Instance reads below need
        // both restored first.
        SystemObjects.ServiceDictionary["AcMgObjService"] = new object();
        SetVar("ACMPROFILE", (short)1);
        // LockShow is cleared before the Show calls, since a locked tab ignores Show and would
        // stay visible.
        ContentEditRibbonContextualTab.Instance.LockShow = false;
        m_oContent.Editing = false;
        m_oContent.TestingContent = false;
        // Structure.Current must not be null here. Tests that clear it put a new one back.
        Structure.Current.ViewActivated = false;
        ContentEditRibbonContextualTab.Instance.Show();
        TestContentRibbonContextualTab.Instance.Show();
        StructureEditRibbonContextualTab.Instance.Show();
    }

    protected static SystemVariable SetVar(string strName, object oValue)
    {
        SystemVariables oVars = Application.UIBindings.SystemVariables;
        // The variable is added on first use; later calls change the existing one's value. The
        // variable is returned either way.
        if (oVars[strName] == null) return oVars.Add(strName, oValue);
        oVars[strName].Value = oValue;
        return oVars[strName];
    }

    protected RibbonMenuMacro AddMacro(MenuGroupData oGroup, string strId, string strName, string strCommand = "^C^C_line ")
    {
        var oMacro = new RibbonMenuMacro { ElementID = strId, Name = strName, Command = strCommand, ToolTipData = new CommandToolTipData() };
        // The macro is stored under its id, so a second call with the same id replaces the first.
        oGroup.GetMenuMacro()[strId] = oMacro;
        return oMacro;
    }

    protected RibbonTab Tab(string strId)
    {
        // First throws when no tab has the id.
        return m_oRibbon.Tabs.First(t => t.Id == strId);
    }

    protected static void ReloadRibbon()
    {
        CuiEventManager.Instance().RaiseLoadRibbon();
    }
}
