namespace Core
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class ImageResources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal ImageResources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager(StringTable.fr(13267), typeof(ImageResources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap DftLogo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13276), resourceCulture); }
        }

        internal static System.Drawing.Bitmap GreenTick
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13291), resourceCulture); }
        }

        internal static System.Drawing.Bitmap Help
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13310), resourceCulture); }
        }

        internal static System.Drawing.Bitmap Loading
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13319), resourceCulture); }
        }

        internal static System.Drawing.Bitmap LoadingImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13334), resourceCulture); }
        }

        internal static System.Drawing.Bitmap Logo2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13359), resourceCulture); }
        }

        internal static System.Drawing.Bitmap LTOLogo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13370), resourceCulture); }
        }

        internal static System.Drawing.Bitmap RedCross
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13385), resourceCulture); }
        }

        internal static System.Drawing.Bitmap RevealPass
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13402), resourceCulture); }
        }

        internal static System.Drawing.Bitmap Warning
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject(StringTable.fr(13423), resourceCulture); }
        }

        internal static System.Drawing.Icon WifiWizard
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject(StringTable.fr(13438), resourceCulture); }
        }
    }
}
