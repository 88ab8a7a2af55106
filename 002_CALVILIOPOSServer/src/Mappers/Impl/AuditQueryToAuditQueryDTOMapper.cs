/*
 * Copies an audit query into its DTO, setting both Name and OriginalName to the query's current
 * name and materialising its events into an array.
 */
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Security.DTOs;
using System.Linq;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps IAuditQuery to AuditQueryDTO.
/// </summary>
public class AuditQueryToAuditQueryDTOMapper :
    IMapper<IAuditQuery, AuditQueryDTO>
    {
    public AuditQueryDTO Map(IAuditQuery source)
        {
        var dto = new AuditQueryDTO
            {
            OriginalName = source.Name,
            Name = source.Name,
            Events = source.Events.ToArray(),
            IsReadOnly = source.IsReadOnly
            };
        return dto;
        }
    }
}
