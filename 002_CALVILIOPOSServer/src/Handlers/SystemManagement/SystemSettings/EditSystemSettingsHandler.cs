/*
 * Loads the system settings and returns them mapped to a DTO so the client can edit them.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SystemSettings
{
    public class EditSystemSettingsHandler : Common.AutoCommitMessageHandler<EditSystemSettingsRequest>
    {
        private readonly ISystemSettingsDAO dao;
        private readonly IMapper<
            Domain.SystemSettings,
            Bus.SystemManagement.DTOs.SystemSettingsDTO> mapper;

        public EditSystemSettingsHandler(
            ISystemSettingsDAO dao,
            IMapper<
                Domain.SystemSettings,
                Bus.SystemManagement.DTOs.SystemSettingsDTO> mapper )
        {
            this.dao = dao;
            this.mapper = mapper;
        }

        /// <summary>
        /// Takes the settings object from the DAO's parameterless Get, with no Id; only the mapped
        /// DTO leaves the handler.
        /// </summary>
        protected override AbstractMessage Process( EditSystemSettingsRequest request )
        {
            var settings = dao.Get();
            return new EditSystemSettingsResponse { Data = mapper.Map( settings ) };
        }
    }
}
