/*
 * Contract for testing database settings and reacting to the outcome.
 */
using CALVILIO.POS.Infrastructure.Configuration;

namespace CALVILIO.POS.ServerCfgApplication.Services
{
	public interface ICheckConnectionController
	{
		void Execute(HibernateSettings settings);
	}
}
