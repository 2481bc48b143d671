using System.Drawing;

namespace VirtualDyno.Properties
{
    /// <summary>
    /// The images embedded in this assembly. profile_edit and profile_remove are blank
    /// placeholders: the art is missing.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap profile_edit
        {
            get { return Load("profile_edit"); }
        }

        internal static Bitmap profile_remove
        {
            get { return Load("profile_remove"); }
        }

        private static Bitmap Load(string name)
        {
            // The stream stays open: GDI+ reads from it for the whole life of the image.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("VirtualDyno.Properties." + name + ".png"));
        }
    }
}
