/*
 * Passes skin lookups and saves through to SkinManager. The selected skin is found by matching
 * SkinManager's stored selected name against the Name of every available skin.
 */
using System.Drawing.Printing;
using System.Linq;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class SkinProvider : ISkinProvider
    {
        public SkinInfo GetSelectedSkin()
        {
            // LINQ First throws InvalidOperationException if no available skin has the stored
            // selected name.
            return GetSkins().First(x => SkinManager.GetSelectedSkinName() == x.Name);
        }

        public SkinInfo[] GetSkins()
        {
            return SkinManager.GetAllSkins();
        }

        public void SaveSelectedSkin(SkinInfo skin)
        {
            // Only the skin's Name is handed to SkinManager to be saved.
            SkinManager.SaveSelectedSkin(skin.Name);
        }
    }
}
