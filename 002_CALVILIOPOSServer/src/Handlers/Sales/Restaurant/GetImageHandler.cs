/*
 * Fetches one image by the request's ImageId. When the DAO finds none, a new empty ImageDTO is
 * substituted for null, so the response never carries a null Image.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetImageHandler : AutoCommitMessageHandler<GetImageRequest>
    {
        private readonly IImageDAO dao;

        public GetImageHandler(IImageDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetImageRequest request)
        {
            return new GetImageResponse
                       {
                           Image = dao.FindById(request.ImageId) ?? new Bus.Common.DTOs.ImageDTO()
                       };
        }
    }
}
