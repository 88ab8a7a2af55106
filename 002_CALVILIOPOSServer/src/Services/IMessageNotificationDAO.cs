/*
 * Declares a notification queue: add a notification, discard obsolete ones, get the next batch,
 * and delete a given batch.
 */
using CALVILIO.POS.Infrastructure.Proxies;
namespace CALVILIO.POS.Server.Services {
	public interface IMessageNotificationDAO {
		void Add(MessageNotification notification);
		void DiscardObseleteMessages();
		MessageNotificationBatch GetNextMessageBatch();
		void Delete(MessageNotificationBatch batch);
	}
}
