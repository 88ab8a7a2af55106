/*
 * Declares image storage: add, remove or find by Guid, or return all images.
 */
using System;
using CALVILIO.POS.Bus.Common.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface IImageDAO {
		void Add(ImageDTO image);
		void Remove(Guid imageId);
		ImageDTO FindById(Guid imageId);
		ImageDTO[] FindAll();
	}
}
