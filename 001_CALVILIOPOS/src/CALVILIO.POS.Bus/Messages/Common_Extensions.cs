/*
 * A request message that carries one coupon settings object in Settings; its sender comes from the
 * AbstractMessage base.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Common.Extensions
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetCouponSettingsRequest : AbstractMessage
    {
        public CouponSettingsDTO Settings { get; set; }
    }
}
