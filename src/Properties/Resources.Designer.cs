namespace CepVakit.Properties
{
    /// <summary>
    /// Typed access to Resources.resx: the images of the tray menu items.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("CepVakit.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap settings => (global::System.Drawing.Bitmap)ResourceManager.GetObject("settings");

        internal static global::System.Drawing.Bitmap exit => (global::System.Drawing.Bitmap)ResourceManager.GetObject("exit");
    }
}
