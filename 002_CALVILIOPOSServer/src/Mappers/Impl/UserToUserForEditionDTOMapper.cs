/*
 * Builds the edit-screen model for one user: the user's own fields, style and profile through
 * injected mappers, every stored profile as a choice, and the languages the user can pick.
 * Languages are sent as display names. Both the list of available codes and the user's own code
 * are converted by the same ILanguageNameConverter, so the selected name matches an entry in the
 * list.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.Stack;

namespace CALVILIO.POS.Server.Mappers.Impl {

    public class UserToUserForEditionDTOMapper
        : IMapper<User, UserForEditionDTO> {

        private readonly IMapper<CALVILIO.POS.Domain.Style, CALVILIO.POS.Bus.Common.DTOs.StyleForEditionDTO> styleMapper;

        private readonly ILanguageNameConverter converter;
        private readonly ILanguageProvider languageProvider;
        private readonly IUserProfileRepository profileRepository;
        private readonly IMapper<UserProfile, UserProfileInListDTO> profileMapper;

        public UserToUserForEditionDTOMapper(
            IMapper<CALVILIO.POS.Domain.Style, CALVILIO.POS.Bus.Common.DTOs.StyleForEditionDTO> styleMapper,
            ILanguageNameConverter converter,
            ILanguageProvider languageProvider,
            IUserProfileRepository profileRepository,
            IMapper<UserProfile, UserProfileInListDTO> profileMapper)
        {
            this.styleMapper = styleMapper;
            this.profileMapper = profileMapper;
            this.profileRepository = profileRepository;
            this.languageProvider = languageProvider;
            this.converter = converter;
        }

        public UserForEditionDTO Map(User source) {
            // Converted eagerly with ToArray before the DTO is built, keeping the order in which
            // the language provider returns the codes.
            var availableLanguages =
                languageProvider.GetAvailableLanguageCodes().Select(x => converter.GetName(x)).ToArray();

            // A null or empty LanguageCode gives a null Language, meaning no language is chosen.
            // Any other code is converted to a name even if it is not among the available codes.
            return new UserForEditionDTO {
                Id = source.Id,
                Name = source.Name,
                Password = source.Password,
                ShowInPos = source.ShowInPos,
                Style = styleMapper.Map(source.Style),
                Profile = profileMapper.Map(source.Profile),
                ExistingProfiles = profileRepository.FindAll().Select(x => profileMapper.Map(x)).ToArray(),
                CardNumber = source.CardNumber,
                Language = string.IsNullOrEmpty(source.LanguageCode) ? null : converter.GetName(source.LanguageCode),
                AvailableLanguages = availableLanguages
            };
        }

    }

}
