/*
 * Empty protobuf-net request for encrypted customer information; the message type alone carries
 * the request.
 */
using CALVILIO.POS.Bus.Common.Messages;
using ProtoBuf;

namespace CALVILIO.POS.Bus.Licensing.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetEncryptedCustomerInformationRequest : AbstractMessage
    {
    }
}
