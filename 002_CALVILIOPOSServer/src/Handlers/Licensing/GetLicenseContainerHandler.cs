/*
 * Returns the server's license information without changing it. The injected LicenseContainer is
 * projected into a LicenseContainerDTO, which carries the container's license type and one
 * LicenseDTO for each license that GetLicenses yields. The work runs in the Process override of
 * AutoCommitMessageHandler.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Licensing.DTOs;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Licensing
{
    public class GetLicenseContainerHandler : AutoCommitMessageHandler<GetLicenseContainerRequest>
    {
        private readonly LicenseContainer licenseContainer;

        public GetLicenseContainerHandler(LicenseContainer licenseContainer)
        {
            this.licenseContainer = licenseContainer;
        }

        protected override AbstractMessage Process(GetLicenseContainerRequest request)
        {
            // Only module, serial and expiration date are copied for each license. ToArray
            // materializes the list, so the response holds a fixed array, not a deferred query
            // over the container.
            return
                new GetLicenseContainerResponse
                {
                    LicenseContainer = new LicenseContainerDTO
                                           {
                                               Type = this.licenseContainer.LicenseType,
                                               Licenses = 
                                                this.licenseContainer
                                                    .GetLicenses()
                                                    .Select(x => new LicenseDTO
                                                                     {
                                                                         Module = x.Module, 
                                                                         Serial = x.Serial, 
                                                                         ExpirationDate = x.ExpirationDate
                                                                     })
                                                    .ToArray()
                                           }
                };
        }   
    }
}
