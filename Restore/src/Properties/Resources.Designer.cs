namespace Restore.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up the images of Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Restore.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap ajax_loader_nomsg
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ajax_loader_nomsg"); }
        }

        internal static global::System.Drawing.Bitmap LOGO_250_restore
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LOGO_250_restore"); }
        }

        internal static global::System.Drawing.Bitmap question
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("question"); }
        }
    }
}
