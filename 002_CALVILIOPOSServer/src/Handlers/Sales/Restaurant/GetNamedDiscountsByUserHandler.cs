/*
 * Returns the named discounts of one type and marks, for a given user, which ones the user's
 * profile allows. Process loads the user and every named discount, keeps those whose Type equals
 * the requested one, and builds a DTO for each. Each DTO gets its rate as a percentage and its
 * style converted through the injected style mapper. Transaction handling is left to the
 * AutoCommitMessageHandler base, which calls this Process override.
 */
using System;
using System.Linq;
using CALVILIO.Stack.Repositories;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using DomainStyle=CALVILIO.POS.Domain.Style;
using MessageStyle=CALVILIO.POS.Bus.Common.DTOs.StyleDTO;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetNamedDiscountsByUserHandler : AutoCommitMessageHandler<GetNamedDiscountsByUserRequest>
    {
        private readonly INamedDiscountRepository discountsRepository;
        private readonly IUserRepository userRepository;
        private readonly IMapper<DomainStyle, MessageStyle> styleMapper;

        public GetNamedDiscountsByUserHandler(
            INamedDiscountRepository discountsRepository,
            IUserRepository userRepository,
            IMapper<DomainStyle, MessageStyle> styleMapper)
        {
            this.discountsRepository = discountsRepository;
            this.userRepository = userRepository;
            this.styleMapper = styleMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetNamedDiscountsByUserRequest request)
        {
            var user = userRepository.FindById(request.UserId);
            var allDiscounts = discountsRepository.FindAll();
            // The custom permissions are read once, before the query, so each discount's
            // permission check scans the same list.
            var userCustomPermissions = user.Profile.GetCustomPermissions();

            // IsAllowed is true when any custom permission has the same Id as the discount's
            // permission. Percentage is Rate times 100, so a Rate of 0.15 becomes 15. ToArray runs
            // the query at once, so the style mapper runs inside Process.
            var discounts = allDiscounts.Where(x => x.Type == request.Type)
                .Select(d => new NamedDiscountDTO
                                 {
                                     Id = d.Id,
                                     IsAllowed = userCustomPermissions.Any(x => x.Id == d.Permission.Id),
                                     Name = d.Name,
                                     Percentage = d.Rate * 100,
                                     Style = styleMapper.Map(d.Style)
                                 })
                                 .ToArray();
            var response = new GetNamedDiscountsByUserResponse { Discounts = discounts };
            return response;
        }
    }
}
