namespace CALVILIO.POS.Server.Mappers.Impl
{
    using CALVILIO.Common.Extensions;
    using CALVILIO.POS.Bus.Security.DTOs;
    using CALVILIO.POS.Common.Security;

    /// <summary>The permission to permission dto mapper.</summary>
    public class PermissionToPermissionDTOMapper : IMapper<Permission, PermissionDTO>
    {
        /// <summary>Maps the specified source.</summary>
        /// <param name="source">The source.</param>
        /// <returns>A <see cref="PermissionDTO"/> instance.</returns>
        public PermissionDTO Map(Permission source)
        {
            // Permission is converted to int, so Id keeps its underlying numeric value and can be
            // turned back into the same Permission.
            return new PermissionDTO
                {
                    Description = source.GetDescription(), 
                    Application = PermissionHelper.GetApplication(source),
                    Id = (int)source
                };
        }
    }
}
