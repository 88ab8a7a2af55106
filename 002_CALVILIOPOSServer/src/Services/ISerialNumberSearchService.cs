/*
 * Reads the current stock of serial numbers and searches a serial number's movements. The nullable
 * productId lets the product filter be left out.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Warehouse.DTOs;

namespace CALVILIO.POS.Server.Services
{
    public interface ISerialNumberSearchService
    {
        IEnumerable<SerialNumberStockDTO> GetSerialNumbersStock();
        IEnumerable<SerialNumberMovementDTO> SearchBy(string serialNumber, int? productId);
    }
}
