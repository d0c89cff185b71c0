/*
 * Static helpers the ribbon classes share for reaching the AutoCAD ribbon. They get the ribbon
 * control and its tab collection, match and find tabs by qualified id, show and hide contextual
 * tabs, send command macros to the active document, and turn menu macros into ribbon buttons. Each
 * lookup starts from the ribbon palette set and returns null or does nothing when the palette set,
 * control, tab collection or active document is missing. Tab ids are compared case-insensitively,
 * and the tab finders compare only the local part.
 */
using Autodesk.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Internal;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCADM.Ribbon
{
    public static class RibbonServices
    {
        /// <summary>
        /// Guards SetupSystemVariables so its lookups run only on the first call.
        /// </summary>
        static private bool m_bSetupSysVars = false;

        public static void SetupSystemVariables()
        {
            if (!m_bSetupSysVars)
            {
                // Each indexer access looks up the binding for that system variable; the results
                // are not kept.
                SystemVariable sysVar = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["REFEDITNAME"];
                sysVar = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["BLOCKEDITOR"];

                m_bSetupSysVars = true;
            }
        }

        internal static RibbonControl GetRibbonControl()
        {
            RibbonPaletteSet oRibbonPaletteSet = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet;
            if (oRibbonPaletteSet == null) return null;

            return oRibbonPaletteSet.RibbonControl;
        }

        internal static RibbonTabCollection GetRibbonTabCollection()
        {
            RibbonControl oRibbonControl = GetRibbonControl();
            if (oRibbonControl == null) return null;

            return oRibbonControl.Tabs;
        }

        internal static bool CompareQualifiedIDs(string strQualifiedID1, string strQualifiedID2, bool bIgnoreMenuGroup)
        {
            // Null or empty ids never match, not even each other.
            if (string.IsNullOrEmpty(strQualifiedID1) || string.IsNullOrEmpty(strQualifiedID2))
            {
                return false;
            }

            string strMenugroup1 = "";
            string strLocalId1 = "";
            // Both ids are split into a menu group and a local id. With bIgnoreMenuGroup only the
            // local parts are compared, ignoring case.
            RibbonUtil.SplitId(strQualifiedID1, out strMenugroup1, out strLocalId1);
            string strMenugroup2 = "";
            string strLocalId2 = "";
            RibbonUtil.SplitId(strQualifiedID2, out strMenugroup2, out strLocalId2);

            if (!bIgnoreMenuGroup)
            {
                if (string.Compare(strMenugroup1, strMenugroup2, true) != 0)
                {
                    return false;
                }
            }
            return (string.Compare(strLocalId1, strLocalId2, true) == 0);
        }

        internal static Autodesk.Windows.RibbonTab FindRibbonTab(string strTabID)
        {
            if (strTabID == null || strTabID.Length == 0) return null;

            RibbonTabCollection oTabs = GetRibbonTabCollection();
            if (oTabs == null) return null;

            foreach (Autodesk.Windows.RibbonTab oTab in oTabs)
            {
                // Returns the first tab whose local id matches, whatever its menu group.
                if (CompareQualifiedIDs(oTab.Id, strTabID, true))
                {
                    return oTab;
                }
            }
            return null;
        }
        internal static Autodesk.Windows.RibbonTab FindRibbonContextualTab(string strTabID) // Find the Ribbon Tab even if it's always hidden (contextual tab)
        {
            Autodesk.Windows.RibbonTab tab = FindRibbonTab(strTabID);
            // A regular tab with that id gives null, so only contextual tabs are returned. Hidden
            // ones are found too, because the search covers the whole tab collection.
            if (tab != null && !tab.IsContextualTab)
            {
                return null; // don't return normal Ribbon Tab
            }
            return tab;
        }

        internal static void ShowRibbonContextualTab(Autodesk.Windows.RibbonTab oTab)
        {
            if (oTab == null || !oTab.IsContextualTab) return;
            RibbonControl oRibbonControl = GetRibbonControl();
            if (oRibbonControl == null) return;
            // The merge flag comes from the tab itself; non-contextual tabs were rejected above.
            oRibbonControl.ShowContextualTab(oTab, oTab.IsMergedContextualTab, true);
        }

        internal static void HideRibbonContextualTab(Autodesk.Windows.RibbonTab oTab)
        {
            if (oTab == null || !oTab.IsContextualTab) return;

            RibbonControl oRibbonControl = GetRibbonControl();
            if (oRibbonControl == null) return;

            oRibbonControl.HideContextualTab(oTab);
        }

        internal static void SendStringToExecute(string sMacro, bool echoCommand, bool bCancelCurrentCmd, bool bRestoreSelection, bool bMenuMacro, bool bSynchronous)
        {
            if (string.IsNullOrEmpty(sMacro)) return;

            Document oDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (oDoc == null) return;
            string sCmd = sMacro;
            // With bCancelCurrentCmd, two Ctrl+C characters are added in front to cancel a running
            // command. This is skipped when the macro starts with an apostrophe, an asterisk or
            // Ctrl+C, or already contains "^C". For example, "ABC " becomes Ctrl+C, Ctrl+C, "ABC
            // ".
            if (bCancelCurrentCmd && sCmd[0] != '\'' && sCmd[0] != '*' && sCmd[0] != System.Convert.ToChar(3))
            {
                int ndx = sMacro.IndexOf("^C");
                if (ndx < 0)
                {
                    sCmd = string.Format("{0}{1}{2}", System.Convert.ToChar(3), System.Convert.ToChar(3), sCmd);
                }
            }

            try
            {
                // echoCommand is passed inverted as the quiet flag. AutoCAD runtime exceptions
                // from the call are swallowed, so a failed macro does not reach the caller.
                Autodesk.AutoCAD.Internal.Utils.Do_Cmd(sCmd, bRestoreSelection, bMenuMacro, !echoCommand, bSynchronous);
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
            }
        }

        internal static RibbonMenuMacro GetMenuMacro(string sMenuMacroId)
        {
            if (string.IsNullOrEmpty(sMenuMacroId)) return null;

            List<MenuGroupData> oMenuGroups = Autodesk.AutoCAD.Internal.Windows.RibbonData.GetMenuGroups();
            if (oMenuGroups == null) return null;

            // Macros in the menu group named AMPP win over macros with the same id in any other
            // group; the name match ignores case.
            const string strMainMenuGroup = "AMPP";
            RibbonMenuMacro oMenuMacro = null;
            MenuGroupData oMainMenuGroup = null;

            // look in the main menu group first
            foreach (MenuGroupData oMenuGroup in oMenuGroups)
            {
                if (oMenuGroup != null && string.Compare(oMenuGroup.Name, strMainMenuGroup, true) == 0)
                {
                    oMainMenuGroup = oMenuGroup;
                    if (oMenuGroup.GetMenuMacro().TryGetValue(sMenuMacroId, out oMenuMacro))
                    {
                        return oMenuMacro;
                    }
                }
            }

            foreach (MenuGroupData oMenuGroup in oMenuGroups)
            {
                // The second pass skips, by reference, the group already searched and returns the
                // macro from the first other group holding the id.
                if (oMenuGroup != null && !object.ReferenceEquals(oMenuGroup, oMainMenuGroup) &&
                    oMenuGroup.GetMenuMacro().TryGetValue(sMenuMacroId, out oMenuMacro))
                {
                    return oMenuMacro;
                }
            }
            return null;
        }

        internal static void SetRibbonCommandButton(RibbonCommandButton obj, string MenuMacroId)
        {
            RibbonMenuMacro oMenuMacro = GetMenuMacro(MenuMacroId);
            // Nothing changes if the button is null or the id resolves to no macro. Existing
            // button text is kept; only empty text takes the macro name.
            if (obj == null || oMenuMacro == null) return;

            RibbonItem oItem = obj;
            if (string.IsNullOrEmpty(oItem.Text))
            {
                oItem.Text = oMenuMacro.Name;
            }
            oItem.Tag = oMenuMacro;
            oItem.ToolTip = ToolTipUtil.CreateUriKey(oMenuMacro.ToolTipData);
            obj.Macro = oMenuMacro.Command;
            // Both the item id and the menu macro id are set to the macro's element id rather than
            // the id passed in.
            oItem.Id = oMenuMacro.ElementID;
            obj.MenuMacroId = oMenuMacro.ElementID;
        }

        internal static bool InAcmProfile()
        {
            // ACMPROFILE is read as a short, and any nonzero value counts as being in the profile.
            return (short)Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables["ACMPROFILE"].Value != 0;
        }
    }
}
