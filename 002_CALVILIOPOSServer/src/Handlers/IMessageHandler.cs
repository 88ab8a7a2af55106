/*
 * Declares a handler that takes one bus message and returns a message.
 */
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Server.Handlers {
	public interface IMessageHandler {
		AbstractMessage Handle(AbstractMessage message);
	}
}
