/*
 * Contract for listing skins and for reading and saving the selected one.
 */
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.Services
{
    public interface ISkinProvider
    {
        SkinInfo GetSelectedSkin();
        SkinInfo[] GetSkins();
        void SaveSelectedSkin(SkinInfo skin);
    }
}
