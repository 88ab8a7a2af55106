/*
 * Returns the training settings and writes nothing. All users are mapped to list DTOs as the
 * existing users. The users whose IsTrainee flag is set are returned again as the training users.
 * The users are read once through FindAll and used for both lists, so each trainee appears in both
 * arrays.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.TrainingSettings
{
    public class GetTrainingSettingsHandler : AutoCommitMessageHandler<GetTrainingSettingsRequest>
    {
        private readonly IUserRepository repository;
        private readonly IMapper<User, UserInListDTO> mapper;

        public GetTrainingSettingsHandler(IUserRepository repository, IMapper<User, UserInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetTrainingSettingsRequest request)
        {
            var users = repository.FindAll();

            return new GetTrainingSettingsResponse() 
            {
                Settings = new TrainingSettingsDTO() 
                {
                    ExistingUsers = users.Select(mapper.Map).ToArray(),
                    TrainingUsers = users.Where(x => x.IsTrainee).Select(mapper.Map).ToArray()
                }
            };
        }
    }
}
