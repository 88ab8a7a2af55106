/*
 * A named group of colors built by chaining Color calls; each call appends one name and color pair
 * and returns the same group.
 */
using System.Drawing;
using System.Collections.Generic;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{

    public class ColorData
    {
        public string Name { get; set; }
        public Color Color { get; set; }
    }

    public class ColorGroupData
    {
        public string Name { get; set; }

        public List<ColorData> Colors { get; set; }

        public ColorGroupData(string name)
        {
            this.Name = name;
            this.Colors = new List<ColorData>();
        }

        public ColorGroupData Color(string name, Color color)
        {
            this.Colors.Add( new ColorData() { Name = name, Color = color });
            return this;
        }
    }

}
