namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public partial class Sample : DataBuilder
    {
    }
}
