/*
 * Turns a major group into what an edit form needs: its id and name, its own families, and every
 * family the repository holds. Both family lists are converted by the one injected family mapper.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class MajorGroupToMajorGroupForEditionDTOMapper : IMapper<MajorGroup, MajorGroupForEditionDTO> 
    {
        private readonly IFamilyRepository repository;
        private readonly IMapper<Family, FamilyInListDTO> mapper;

        public MajorGroupToMajorGroupForEditionDTOMapper(IFamilyRepository repository, IMapper<Family, FamilyInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public MajorGroupForEditionDTO Map(MajorGroup source)
        {
            // FindAll runs on every call, so each mapped group carries the full family catalogue
            // alongside the families already in it.
            return new MajorGroupForEditionDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Families =  source.GetFamilies().Select(x => mapper.Map(x)).ToArray(),
                           ExistingFamilies = repository.FindAll().Select(x => mapper.Map(x)).ToArray()
                       };
        }
    }
}
