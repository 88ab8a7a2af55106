/*
 * Holds a named list of size labels, with the sizes attached after construction.
 */
namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class SizeGroupData
    {
        public string Name { get; set; }
        public string[] Sizes { get; set; }
        public SizeGroupData(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns the same instance so calls can chain; Sizes stays null until this runs.
        /// </summary>
        public SizeGroupData SetSizes(params string[] sizes)
        {
            Sizes = sizes;
            return this;
        }
    }
}
