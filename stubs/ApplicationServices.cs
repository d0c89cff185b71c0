// Stand-in for the host program: its application object, documents and user configuration,
// holding what the example and the tests set as the host's state.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        static UIBindings m_oUIBindings = new UIBindings();

        public static event SystemVariableChangedEventHandler SystemVariableChanged;

        public static event EventHandler Idle
        {
            add { Core.Application.Idle += value; }
            remove { Core.Application.Idle -= value; }
        }

        public static DocumentCollection DocumentManager
        {
            get { return Core.Application.DocumentManager; }
        }

        public static UIBindings UIBindings
        {
            get { return m_oUIBindings; }
        }

        internal static void RaiseSystemVariableChanged(string strName)
        {
            if (SystemVariableChanged != null)
            {
                SystemVariableChanged(null, new SystemVariableChangedEventArgs(strName, true));
            }
        }
    }

    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string strName, bool bChanged)
        {
            Name = strName;
            Changed = bChanged;
        }
        public string Name { get; private set; }
        public bool Changed { get; private set; }
    }

    public delegate void ProfileEventHandler(object sender, ProfileEventArgs e);

    public class ProfileEventArgs : EventArgs
    {
    }

    public class UserConfigurationManager
    {
        public event ProfileEventHandler CurrentProfileSaving;

        public void RaiseCurrentProfileSaving()
        {
            if (CurrentProfileSaving != null)
            {
                CurrentProfileSaving(this, new ProfileEventArgs());
            }
        }
    }

    public class DocumentCollection
    {
        public DocumentCollection()
        {
            DocumentActivationEnabled = true;
            Documents = new List<Document>();
        }
        public List<Document> Documents { get; private set; }
        public Document MdiActiveDocument { get; set; }
        public int Count { get { return Documents.Count; } }
        public bool DocumentActivationEnabled { get; set; }
    }

    public class Document
    {
        public Document()
        {
            Database = new Database();
            SentCommands = new List<string>();
        }
        public Database Database { get; private set; }
        /// <summary>Every command string the plug-in handed to this document, in order.</summary>
        public List<string> SentCommands { get; private set; }

        /// <summary>
        /// This only records the string; AutoCAD's SendStringToExecute queues the command so the
        /// document runs it.
        /// </summary>
        public void SendStringToExecute(string strCommand, bool bActivate, bool bWrapUpInactiveDoc, bool bEchoCommand)
        {
            SentCommands.Add(strCommand);
        }
    }

    public class HostMainWindow
    {
        /// <summary>
        /// This is always IntPtr.Zero here, whereas AutoCAD gives the handle of its real main
        /// window.
        /// </summary>
        public IntPtr Handle { get { return IntPtr.Zero; } }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        static DocumentCollection m_oDocumentManager = new DocumentCollection();
        static UserConfigurationManager m_oUserConfigurationManager = new UserConfigurationManager();
        static HostMainWindow m_oMainWindow = new HostMainWindow();

        public static event EventHandler Idle;

        public static DocumentCollection DocumentManager { get { return m_oDocumentManager; } }
        public static UserConfigurationManager UserConfigurationManager { get { return m_oUserConfigurationManager; } }
        public static HostMainWindow MainWindow { get { return m_oMainWindow; } }

        public static object GetSystemVariable(string strName)
        {
            SystemVariable oVar = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables[strName];
            return oVar == null ? null : oVar.Value;
        }

        public static void RaiseIdle()
        {
            if (Idle != null)
            {
                Idle(null, EventArgs.Empty);
            }
        }
    }
}
