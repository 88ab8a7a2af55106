using System;

namespace CALVILIO.POS.Infrastructure.Licensing
{
    /// <summary>One seat of a module: granted to Machine, or free (empty Machine) until a machine asks for it.</summary>
    public class License
    {
        public string Module { get; set; }
        public string Serial { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string Machine { get; set; }
        public bool IsDemo { get; set; }
    }
}
