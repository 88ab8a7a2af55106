/*
 * The template formats a print can use, each with a fixed number.
 */
namespace CALVILIO.POS.Common.Printing
{
    public enum PrintTemplateType
    {
        EscPos = 0,
        Rdl = 1,
        Generic_Driver = 2
    }
}
