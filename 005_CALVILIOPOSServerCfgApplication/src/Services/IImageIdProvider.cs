/*
 * Contract storing a sample image and returning its Guid, per user or product.
 */
using System;

namespace CALVILIO.POS.ServerCfgApplication.Services
{
	public interface IImageIdProvider
	{
		Guid ForUser(string imageFile);
		Guid ForProduct(string imageFile);
	}
}
