namespace Autodesk.AutoCADM.Ribbon.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx, looked up for the current UI
    /// culture.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.AutoCADM.Ribbon.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string IDS_NOTEIPE_RENDERED_TEXT
        {
            get { return ResourceManager.GetString("IDS_NOTEIPE_RENDERED_TEXT"); }
        }

        internal static string IDS_NOTEIPE_PLAIN_TEXT
        {
            get { return ResourceManager.GetString("IDS_NOTEIPE_PLAIN_TEXT"); }
        }
    }
}
