using System;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Server.Extensions;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public static class XmlParamsExtensions
    {
        /// <summary>A missing or empty DeliveryDate in the XML leaves the order without a delivery date.</summary>
        public static CreateSalesOrderParams SetDeliveryDate(this CreateSalesOrderParams parameters, XOptionalNullable<DateTime> deliveryDate)
        {
            return parameters.SetDeliveryDate(deliveryDate.IsPresent && deliveryDate.HasValue ? deliveryDate.Value : (DateTime?)null);
        }
    }
}
