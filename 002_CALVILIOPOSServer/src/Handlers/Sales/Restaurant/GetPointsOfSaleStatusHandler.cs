/*
 * Answers a points-of-sale status request by reading every point of sale from the repository and
 * turning each one into a status DTO. The DTO carries the id, name, open date and current amount,
 * plus a closed flag derived from whether the day is opened.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetPointsOfSaleStatusHandler : AutoCommitMessageHandler<GetPointsOfSaleStatusRequest>
    {
        private readonly IPosRepository repository;

        public GetPointsOfSaleStatusHandler(IPosRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(GetPointsOfSaleStatusRequest request)
        {
            // ToArray materializes the projection, so the response holds a finished array instead
            // of a deferred query, and an empty repository result gives an empty array. IsClosed
            // is the negation of IsDayOpened, so any point of sale whose day is not opened reports
            // as closed.
            return new GetPointsOfSaleStatusResponse
            {
                PointsOfSale = repository.FindAll().Select(x => new PointOfSaleStatusDTO
                {
                    Id = x.Id,
                    Name = x.Name,
                    OpenDate = x.OpenDate,
                    CurrentAmount = x.CurrentAmount,
                    IsClosed = !x.IsDayOpened
                }).ToArray()
            };
        }
    }
}
