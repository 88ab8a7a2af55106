/*
 * Delegates validation of a scale counter's edition data to IScaleCounterValidator and returns the
 * resulting notification; nothing is loaded or stored.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.ScaleSystem;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class ValidateScaleCounterHandler : AutoCommitMessageHandler<ValidateScaleCounterRequest>
    {
        private readonly IScaleCounterValidator validator;

        public ValidateScaleCounterHandler(IScaleCounterValidator validator)
        {
            this.validator = validator;
        }

        protected override AbstractMessage Process(ValidateScaleCounterRequest request)
        {
            // The request data passes to the validator unchanged, and its notification becomes the
            // whole response.
            return new ValidateScaleCounterResponse
                   {
                       Notification = validator.Validate(request.Data)
                   };
        }
    }
}
