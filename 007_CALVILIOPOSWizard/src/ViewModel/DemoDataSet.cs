namespace CALVILIO.POS.Wizard.ViewModel
{
    /// <summary>
    /// A sample data set: PropertyName is the key of the store in Sample, Description its localized name.
    /// </summary>
    public class DemoDataSet
    {
        public DemoDataSet(string propertyName, string description)
        {
            PropertyName = propertyName;
            Description = description;
        }

        public string PropertyName { get; private set; }
        public string Description { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
