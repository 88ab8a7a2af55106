/*
 * Lists the demo data sets the wizard can offer by reflecting over the public static properties of
 * Sample whose type is SampleData. Each becomes a DemoDataSet named after the property and
 * described by its DescriptionAttribute, and the list is sorted by description.
 */
using System.ComponentModel;
using System.Linq;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class DemoDataSetProvider : IDemoDataSetProvider
    {
        public DemoDataSet[] GetDataSets()
        {
            return typeof(Sample)
                .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Where(x => x.PropertyType == typeof(SampleData))
                .Select(x => CreateFrom(x))
                .OrderBy(x => x.Description)
                .ToArray();
        }

        static DemoDataSet CreateFrom(System.Reflection.PropertyInfo info)
        {
            // First throws InvalidOperationException when such a property lacks a
            // DescriptionAttribute.
            var description = info.GetCustomAttributes(typeof (DescriptionAttribute), false)
                .Cast<DescriptionAttribute>()
                .First()
                .Description;

            return new DemoDataSet(info.Name, description);
        }
    }
}
