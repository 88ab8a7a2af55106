/*
 * Holds a whole sample data set; its arrays start empty rather than null, so callers can iterate
 * them without null checks.
 */
namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class SampleData
    {
        public SampleData()
        {
            Families = new FamilyData[0];
            SizeGroups = new SizeGroupData[0];
            ColorGroups = new ColorGroupData[0];

        }
        public FamilyData[] Families { get; set; }
        public SizeGroupData[] SizeGroups { get; set; }
        public ColorGroupData[] ColorGroups { get; set; }
    }
}
