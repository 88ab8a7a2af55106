/*
 * Builds editable inventory lines for a warehouse and date from lines read from a file, either as
 * a partial inventory or as a complete one.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.Warehouse.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface IInventoryService {
		InventoryLineForEditionDTO[] GetPartialInventoryFor(int warehouseId, DateTime date, IEnumerable<InventoryLineInFileDTO> inventoryCsvLines);
		InventoryLineForEditionDTO[] GetCompleteInventoryFor(int warehouseId, DateTime date, IEnumerable<InventoryLineInFileDTO> inventoryCsvLines);
	}
}
