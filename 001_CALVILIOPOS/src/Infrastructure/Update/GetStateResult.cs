/*
 * Reply to GetState, bound to the service's XML namespace: whether an upgrade exists, plus its
 * version and change log.
 */
using System.Xml.Serialization;

namespace CALVILIO.POS.Infrastructure.Update
{
    [XmlType(Namespace = "http://www.vendor-host.example/")]
    public class GetStateResult
    {
        public bool IsUpgradeAvailable { get; set; }
        public string UpgradeVersion { get; set; }
        public string UpgradeChangeLogContent { get; set; }
    }
}
