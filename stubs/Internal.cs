// Stand-in for the host program: its internal utilities, ribbon-load events, menu groups, menu
// macros and tooltip data.
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Internal
{
    public static class Utils
    {
        /// <summary>How often the plug-in handed the keyboard focus back to the drawing.</summary>
        public static int FocusToDwgViewCount { get; set; }

        /// <summary>Queues the command in the active document, where it is kept in its sent commands.</summary>
        public static void Do_Cmd(string strCmd, bool bRestoreSelection, bool bMenuMacro, bool bNoEcho, bool bSynchronous)
        {
            Document oDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (oDoc == null)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception("eNoDocument");
            }
            oDoc.SentCommands.Add(strCmd);
        }

        public static void SetFocusToDwgView()
        {
            FocusToDwgViewCount++;
        }

        /// <summary>The gradient's name for its index in the host's gradient list, or null.</summary>
        public static string GetGradientDisplayText(int nValue)
        {
            var oGradients = HatchPatterns.Instance.GradientPatterns;
            return (nValue >= 0 && nValue < oGradients.Count) ? oGradients[nValue] : null;
        }

        /// <summary>The index of the named gradient, or -1.</summary>
        public static int GetGradientValue(string strText)
        {
            return HatchPatterns.Instance.GradientPatterns.IndexOf(strText);
        }
    }

    public static class TextIPEUtils
    {
        public static string NoUnitsNumberToString(double dValue)
        {
            return dValue.ToString("0.########", CultureInfo.CurrentCulture);
        }
    }
}

namespace Autodesk.AutoCAD.Internal.Reactors
{
    public class CuiLoadEventArgs : EventArgs
    {
    }

    public delegate void LoadRibbonEventHandler(object sender, CuiLoadEventArgs e);

    public class CuiEventManager
    {
        static CuiEventManager m_oInstance = new CuiEventManager();

        public static CuiEventManager Instance()
        {
            return m_oInstance;
        }

        public event LoadRibbonEventHandler LoadRibbon;

        public void RaiseLoadRibbon()
        {
            if (LoadRibbon != null)
            {
                LoadRibbon(this, new CuiLoadEventArgs());
            }
        }
    }
}

namespace Autodesk.AutoCAD.Internal.Windows
{
    public class CommandToolTipData
    {
        public string Title { get; set; }
    }

    public class RibbonMenuMacro
    {
        public string Name { get; set; }
        public string Command { get; set; }
        public string ElementID { get; set; }
        public CommandToolTipData ToolTipData { get; set; }
    }

    public class MenuGroupData
    {
        Dictionary<string, RibbonMenuMacro> m_oMacros = new Dictionary<string, RibbonMenuMacro>();

        public MenuGroupData(string strName)
        {
            Name = strName;
        }
        public string Name { get; private set; }

        /// <summary>The group's macros keyed by element id.</summary>
        public Dictionary<string, RibbonMenuMacro> GetMenuMacro()
        {
            return m_oMacros;
        }
    }

    public static class RibbonData
    {
        static List<MenuGroupData> m_oMenuGroups = new List<MenuGroupData>();

        public static List<MenuGroupData> GetMenuGroups()
        {
            return m_oMenuGroups;
        }
    }

    public static class ToolTipUtil
    {
        public static object CreateToolTip(CommandToolTipData oData)
        {
            return new Autodesk.Windows.RibbonToolTip { Title = oData.Title };
        }

        public static object CreateUriKey(CommandToolTipData oData)
        {
            return oData == null ? null : "ToolTip:" + oData.Title;
        }
    }
}
