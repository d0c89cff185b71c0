// Stand-in for the host program's UI data bindings: system variables, colours, the selection, the
// in-place text editor, hatch patterns, live preview and task dialog ids.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Autodesk.AutoCAD.Windows.Data.Selection;

namespace Autodesk.AutoCAD.Colors
{
    public class Color
    {
        /// <summary>
        /// This stub has a public constructor from an index, unlike AutoCAD, where a Color comes
        /// from factory methods such as FromColorIndex.
        /// </summary>
        public Color(short nColorIndex)
        {
            ColorIndex = nColorIndex;
        }
        public short ColorIndex { get; private set; }
    }
}

namespace Autodesk.AutoCAD.Windows.Data.Selection
{
    public enum NonEditableType
    {
        ObjectOnLockedLayer
    }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    public class SystemVariable : INotifyPropertyChanged
    {
        object m_oValue;

        public SystemVariable(string strName, object oValue)
        {
            Name = strName;
            m_oValue = oValue;
        }

        public string Name { get; private set; }

        /// <summary>Setting raises PropertyChanged and the application's SystemVariableChanged.</summary>
        public object Value
        {
            get { return m_oValue; }
            set
            {
                m_oValue = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
                Autodesk.AutoCAD.ApplicationServices.Application.RaiseSystemVariableChanged(Name);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class SystemVariables
    {
        Dictionary<string, SystemVariable> m_oVars = new Dictionary<string, SystemVariable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Null for a variable the host does not have.</summary>
        public SystemVariable this[string strName]
        {
            get
            {
                SystemVariable oVar;
                return m_oVars.TryGetValue(strName, out oVar) ? oVar : null;
            }
        }

        public SystemVariable Add(string strName, object oValue)
        {
            SystemVariable oVar = new SystemVariable(strName, oValue);
            m_oVars[strName] = oVar;
            return oVar;
        }

        public void Remove(string strName)
        {
            m_oVars.Remove(strName);
        }
    }

    public interface INamedValue
    {
        object Value { get; }
    }

    public class NamedValue : INamedValue
    {
        public NamedValue(object oValue)
        {
            Value = oValue;
        }
        public object Value { get; private set; }
    }

    public class DataItemCollection : Collection<object>
    {
    }

    public class ColorCollection : DataItemCollection
    {
        /// <summary>Adds the colour as a new item unless an item already holds it; returns the value.</summary>
        public object AddIfNotContain(object oValue)
        {
            foreach (INamedValue oItem in this)
            {
                if (object.Equals(oItem.Value, oValue)) return oValue;
            }
            Add(new NamedValue(oValue));
            return oValue;
        }
    }

    public class SelectionSet : DataItemCollection
    {
        public SelectionSet()
        {
            LockedObjects = new List<object>();
        }
        public bool IsContinuing { get; set; }
        /// <summary>Selected objects that lie on a locked layer.</summary>
        public List<object> LockedObjects { get; private set; }

        /// <summary>Removes the selected objects on locked layers and returns how many there were.</summary>
        public int RemoveNonEditableObjects(NonEditableType eType)
        {
            int nRemoved = 0;
            foreach (object oItem in LockedObjects)
            {
                if (Remove(oItem)) nRemoved++;
            }
            return nRemoved;
        }
    }

    public class DataCollections
    {
        public DataCollections()
        {
            Colors = new ColorCollection();
            Selection = new SelectionSet();
        }
        public ColorCollection Colors { get; set; }
        public SelectionSet Selection { get; private set; }
    }

    public class InplaceTextEditor : INotifyPropertyChanged
    {
        bool m_bActive;

        public bool IsActive
        {
            get { return m_bActive; }
            set
            {
                m_bActive = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsActive"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class UIBindings
    {
        public UIBindings()
        {
            SystemVariables = new SystemVariables();
            Collections = new DataCollections();
            InplaceTextEditor = new InplaceTextEditor();
        }
        public SystemVariables SystemVariables { get; private set; }
        public DataCollections Collections { get; private set; }
        public InplaceTextEditor InplaceTextEditor { get; private set; }
    }

    public enum PatPatternCategory
    {
        Predefined,
        User,
        Solid
    }

    public class HatchRibbonItem
    {
        public HatchRibbonItem(string strName)
        {
            Name = strName;
        }
        public string Name { get; private set; }
        public override string ToString()
        {
            return Name;
        }
    }

    public class HatchPatterns
    {
        static HatchPatterns m_oInstance = new HatchPatterns();

        public HatchPatterns()
        {
            AllPatterns = new ObservableCollection<HatchRibbonItem>();
            GradientPatterns = new ObservableCollection<string>();
        }

        public static HatchPatterns Instance { get { return m_oInstance; } }
        public ObservableCollection<HatchRibbonItem> AllPatterns { get; private set; }
        public ObservableCollection<string> GradientPatterns { get; private set; }

        /// <summary>USER and SOLID, with or without a leading '_' or '*', are their own categories.</summary>
        public static PatPatternCategory ValidPatternName(string strName)
        {
            string strBare = strName.TrimStart('_', '*');
            if (string.Compare(strBare, "USER", true) == 0) return PatPatternCategory.User;
            if (string.Compare(strBare, "SOLID", true) == 0) return PatPatternCategory.Solid;
            return PatPatternCategory.Predefined;
        }
    }

    public static class LivePreview
    {
        public static bool PreviewRecording { get; set; }

        public static bool IsPreviewRecording()
        {
            return PreviewRecording;
        }
    }

    public static class AcadTaskDialogs
    {
        public const string PropertiesObjectsOnLockedLayers = "PropertiesObjectsOnLockedLayers";

        public static string Source()
        {
            return "AcadTaskDialogs";
        }
    }
}
