/*
 * Static starting points for a family definition, given either a color or an image; the protected
 * constructor allows creation only from subclasses.
 */
using System.Drawing;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class DataBuilder
    {
        protected DataBuilder()
        {
        }

        public static FamilyData Family(string name, Color color)
        {
            return new FamilyData { Name = name, Color = color };
        }

        public static FamilyData Family(string name, string image)
        {
            return new FamilyData { Name = name, Image = image };
        }
    }
}
