/*
 * Maps a Family to its list DTO, flattening the related major group and parent family to their
 * names.
 */
using System.Runtime.Remoting.Messaging;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Server.IntegrationServices;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class FamilyToFamilyInListDTOMapper : IMapper<Family, FamilyInListDTO>
    {

        public FamilyInListDTO Map(Family source)
        {
            // MajorGroup and ParentFamily are read without a null check, so the source must have
            // both set, or the mapping throws NullReferenceException.
            return new FamilyInListDTO
            {
                Id = source.Id,
                Name = source.Name,
                MajorGroup = source.MajorGroup.Name,
                ParentFamily = source.ParentFamily.Name
            };

        }

    }
}
