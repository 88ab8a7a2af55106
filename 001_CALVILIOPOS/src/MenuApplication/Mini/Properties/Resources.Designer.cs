namespace CALVILIO.POS.MenuApplication.Mini.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The menu's images, kept in Resources.resx (Properties.Resources in the designer code).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources() { }

        internal static ResourceManager ResourceManager
        {
            get
            {
                return resourceMan ??= new ResourceManager("CALVILIO.POS.MenuApplication.Mini.Properties.Resources", typeof(Resources).Assembly);
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Background
        {
            get { return (Bitmap)ResourceManager.GetObject("Background", resourceCulture); }
        }

        internal static Bitmap ExpiredDemo
        {
            get { return (Bitmap)ResourceManager.GetObject("ExpiredDemo", resourceCulture); }
        }

        internal static Bitmap MyAgoraBanner
        {
            get { return (Bitmap)ResourceManager.GetObject("MyAgoraBanner", resourceCulture); }
        }

        internal static Bitmap Pos
        {
            get { return (Bitmap)ResourceManager.GetObject("Pos", resourceCulture); }
        }

        internal static Bitmap Pos_Hover
        {
            get { return (Bitmap)ResourceManager.GetObject("Pos_Hover", resourceCulture); }
        }

        internal static Bitmap Pos_Pushed
        {
            get { return (Bitmap)ResourceManager.GetObject("Pos_Pushed", resourceCulture); }
        }

        internal static Bitmap Admin
        {
            get { return (Bitmap)ResourceManager.GetObject("Admin", resourceCulture); }
        }

        internal static Bitmap Admin_Hover
        {
            get { return (Bitmap)ResourceManager.GetObject("Admin_Hover", resourceCulture); }
        }

        internal static Bitmap Admin_Pushed
        {
            get { return (Bitmap)ResourceManager.GetObject("Admin_Pushed", resourceCulture); }
        }

        internal static Bitmap Exit
        {
            get { return (Bitmap)ResourceManager.GetObject("Exit", resourceCulture); }
        }

        internal static Bitmap Exit_Hover
        {
            get { return (Bitmap)ResourceManager.GetObject("Exit_Hover", resourceCulture); }
        }

        internal static Bitmap Exit_Pushed
        {
            get { return (Bitmap)ResourceManager.GetObject("Exit_Pushed", resourceCulture); }
        }
    }
}
