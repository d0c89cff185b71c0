// Plays the host program: sets up its state through the stand-in in stubs/ and drives the
// plug-in's content edit and structure edit tabs as the host would.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Ribbon.ContextualTab;
using Autodesk.Windows;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

static class Program
{
    /// <summary>
    /// The one ribbon of the demo: Main fills it with tabs and hands it to the host's palette set,
    /// and PrintTabs reads its tabs back.
    /// </summary>
    static RibbonControl s_oRibbon = new RibbonControl();

    static void PrintTabs()
    {
        // Ids are listed in the order the tabs were added; when no tab matches, nothing follows
        // the colon.
        Console.WriteLine("visible tabs: " + string.Join(", ", s_oRibbon.Tabs.Where(t => t.IsVisible).Select(t => t.Id)));
        Console.WriteLine("active tab: " + string.Join(", ", s_oRibbon.Tabs.Where(t => t.IsActive).Select(t => t.Id)));
    }

    /// <summary>
    /// All host state is set before the first RaiseLoadRibbon, so anything that handles that event
    /// finds the document, the ribbon, the AMPP group and the current content already in place;
    /// Main returns 0 unless a step throws.
    /// </summary>
    static int Main()
    {
        // 1. The host: object service, profile, one drawing, the ribbon, the AMPP menu group and a content being edited.
        SystemObjects.ServiceDictionary["AcMgObjService"] = new object();
        // Variable names are looked up without regard to case; CLAYER starts as "0", the name of
        // the layer at index 0 below.
        AcAp.UIBindings.SystemVariables.Add("ACMPROFILE", (short)1);
        AcAp.UIBindings.SystemVariables.Add("CLAYER", "0");
        var oDoc = new Autodesk.AutoCAD.ApplicationServices.Document();
        // Layer ids are indices in Layers, so 0 is "0" and 1 is "Hidden"; Clayer starts at 0.
        oDoc.Database.Layers.Add(new LayerTableRecord("0"));
        oDoc.Database.Layers.Add(new LayerTableRecord("Hidden"));
        CoreApp.DocumentManager.Documents.Add(oDoc);
        // Commands sent through Do_Cmd are kept in this document's SentCommands, and Do_Cmd throws
        // when no document is active.
        CoreApp.DocumentManager.MdiActiveDocument = oDoc;

        s_oRibbon.Tabs.Add(new RibbonTab { Id = "ID_TabHome" });
        // This is the only tab that starts active, so PrintTabs shows whether showing a contextual
        // tab moved the active tab.
        s_oRibbon.Tabs.Add(new RibbonTab { Id = "ID_TabAnnotate", IsActive = true });
        foreach (string strId in new[] { "ID_ContentEditTab", "ID_EnhancedContentEditTab", "ID_TestContentTab", "ID_StructureEditTab" })
        {
            // The contextual tabs start hidden, so any that PrintTabs lists as visible were shown
            // by the plug-in.
            s_oRibbon.Tabs.Add(new RibbonTab { Id = strId, IsContextualTab = true, IsVisible = false });
        }
        Autodesk.AutoCAD.Ribbon.RibbonServices.CreateRibbonPaletteSet(s_oRibbon);

        var oAmpp = new MenuGroupData("AMPP");
        foreach (string strId in new[] { "amid_amconstswi", "amid_amsnavmode", "amid_ambrowser", "amid_amscatalog", "amid_amnote" })
        {
            // For "amid_amnote", Substring(5) drops the five-character "amid_", which gives Name
            // "amnote" and Command "^C^C_amnote " with its trailing space.
            oAmpp.GetMenuMacro()[strId] = new RibbonMenuMacro { ElementID = strId, Name = strId.Substring(5), Command = "^C^C_" + strId.Substring(5) + " ", ToolTipData = new CommandToolTipData() };
        }
        RibbonData.GetMenuGroups().Add(oAmpp);

        var oContent = new ContentEdit { Editing = true, ContentName = "Hex Bolt", TemplateName = "Bolt" };
        // The views take indices 0, 1 and 2, so UnsavedView 1 marks "Unsaved"; CurrentView keeps
        // its default of 0, which is "Top".
        oContent.ViewNames.AddRange(new[] { "Top", "Unsaved", "Front" });
        oContent.UnsavedView = 1;
        // Once set as Current, the content is what ContentEdit.Instance() returns, and so is what
        // the preview enumerator walks.
        ContentEdit.Current = oContent;
        Structure.Current = new Structure();

        // 2. Ribbon load, then the content edit tab.
        CuiEventManager.Instance().RaiseLoadRibbon();
        ContentEditRibbonContextualTab oTab = ContentEditRibbonContextualTab.Instance;
        oTab.Show();
        PrintTabs();
        Console.WriteLine("views: " + string.Join(", ", oTab.ViewNameItems));
        Console.WriteLine("current view: " + oTab.CurrentViewName);
        Console.WriteLine("content: " + oTab.ContentName + ", template: " + oTab.TemplateName);

        // 3. The ribbon combo picks another view; the host switches and goes idle.
        oTab.SelectedViewName = "Front";
        // Last throws InvalidOperationException if nothing has been sent yet; TrimEnd removes only
        // trailing newlines.
        Console.WriteLine("sent: " + oDoc.SentCommands.Last().TrimEnd('\n'));
        // The host's part of the switch is played by hand: the current view becomes index 2,
        // "Front", the tab updates, and then the Idle handlers run.
        oContent.CurrentView = 2;
        oTab.UpdateTab();
        CoreApp.RaiseIdle();
        Console.WriteLine("current view: " + oTab.CurrentViewName + ", selected view: " + oTab.SelectedViewName);

        // 4. New View.
        oTab.CSwitchViewCommand.Execute(null);
        // Newlines are printed as \n so that a command of several lines stays on one output line.
        Console.WriteLine("sent: " + oDoc.SentCommands.Last().Replace("\n", "\\n"));

        // 5. The current layer changes.
        oDoc.Database.Clayer = 1;
        AcAp.UIBindings.SystemVariables["CLAYER"].Value = "Hidden";
        Console.WriteLine("current layer: " + oTab.CurrentLayerName);

        // 6. A structure view is activated, the ribbon reloads, then the tab's Close ends the view.
        Structure.Current.ViewActivated = true;
        StructureEditRibbonContextualTab oStructureTab = StructureEditRibbonContextualTab.Instance;
        oStructureTab.Show();
        CuiEventManager.Instance().RaiseLoadRibbon();
        Console.WriteLine("structure edit tab visible: " + s_oRibbon.Tabs.First(t => t.Id == "ID_StructureEditTab").IsVisible);
        oStructureTab.CloseCommand.Execute(null);
        Console.WriteLine("structure view active: " + Structure.Current.IsViewActivated());
        oStructureTab.Show();
        Console.WriteLine("structure edit tab visible: " + s_oRibbon.Tabs.First(t => t.Id == "ID_StructureEditTab").IsVisible);

        // 7. The content edit ends.
        oContent.Editing = false;
        oTab.Show();
        PrintTabs();
        return 0;
    }
}
