/*
 * Stores sample images as thumbnails: ForUser and ForProduct pick a users or products subfolder
 * under the sample image base path, and GetImageId loads the file, resizes it to 60 by 60, saves
 * its JPEG bytes through IImageDAO and returns the DTO's Id as it stands after Add.
 */
using System;
using System.Drawing;
using System.IO;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Infrastructure.Extensions;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.ServerCfgApplication.Services.Impl
{
	public class ImageIdProvider : IImageIdProvider
	{
		private readonly IImageDAO imageDAO;
		private readonly IImageBasePathProvider basePathProvider;

		public ImageIdProvider(IImageDAO imageDAO, IImageBasePathProvider basePathProvider)
		{
			this.imageDAO = imageDAO;
			this.basePathProvider = basePathProvider;
		}

		public Guid ForUser(string imageFile)
		{
			return GetImageId("users", imageFile);
		}

		private Guid GetImageId(string path, string imageFile)
		{

			// Case-insensitive: "Photo.JPG" is kept, "photo" becomes "photo.jpg", "photo.png"
			// becomes "photo.png.jpg".
			if (!imageFile.ToLower().EndsWith(".jpg"))
				imageFile += ".jpg";

			var fullPath = Path.Combine(basePathProvider.GetSampleImageBasePath(), Path.Combine(path, imageFile));

			if (!File.Exists(fullPath))
			{
				// A missing file is not an error; callers get Guid.Empty.
				return Guid.Empty;
			}

			var image = Image.FromFile(fullPath);
			var thumbnail = image.GetResized(60, 60);

			var imageDTO = new ImageDTO { Content = thumbnail.ToJpegByteArray() };
			imageDAO.Add(imageDTO);

			return imageDTO.Id;
		}

		public Guid ForProduct(string imageFile)
		{
			return GetImageId("products", imageFile);
		}
	}
}
