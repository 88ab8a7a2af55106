/*
 * Returns every stored image in one response. The result of the image DAO's FindAll is passed
 * straight through, with no filtering, paging or mapping in this handler.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetAllImagesHandler : AutoCommitMessageHandler<GetAllImagesRequest>
    {
        private readonly IImageDAO dao;

        public GetAllImagesHandler(IImageDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetAllImagesRequest request)
        {
            return new GetAllImagesResponse
                          {
                              Images = dao.FindAll()
                          };
        }
    }
}
