/*
 * Replaces the whole stored price list schedule with the rows sent by the client, then records an
 * audit event. Process loads the scheduler, clears it, rebuilds each row through GetSchedule and
 * SetDates, saves it through the DAO and registers the audit entry with the scheduler's details.
 * Rows are not merged: a stored row missing from the request is gone after the save.
 */
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceListSchedule
{
	public class SavePriceListScheduleTableHandler : AutoCommitMessageHandler<SavePriceListScheduleTableRequest>
	{
		private readonly IPriceListRepository priceListRepository;
		private readonly IPosRepository posRepository;
		private readonly IAuditEventDAO auditory;
		private readonly IPriceListSchedulerDAO dao;

		public SavePriceListScheduleTableHandler(IPriceListRepository priceListRepository, IPosRepository posRepository, IAuditEventDAO auditory, IPriceListSchedulerDAO dao)
		{
			this.priceListRepository = priceListRepository;
			this.posRepository = posRepository;
			this.auditory = auditory;
			this.dao = dao;
		}

		protected override AbstractMessage Process(SavePriceListScheduleTableRequest request)
		{
			PriceListScheduler scheduler = dao.Load();

			// Clearing before adding makes the save a full replacement of the table rather than an
			// append to the stored rows.
			scheduler.Clear();

			request.Schedules.Select(x => GetSchedule(x)).Each(scheduler.Add);

			dao.Save(scheduler);

			// Registered after Save, so the audit details describe the scheduler as it was handed
			// to the DAO.
			auditory.Register(Audit.Event(AuditEventType.PriceListScheduleSaved, request).Text(Res.Msg.MSG_PRICE_LIST_SCHEDULE_TABLE_SAVED).Details(Audit.Details(scheduler)));

			return new SavePriceListScheduleTableResponse();
		}

		private Domain.Restaurant.PriceListSchedule GetSchedule(PriceListScheduleForEditionDTO dto)
		{
			// Only the Ids of the nested price list and point of sale DTOs are used; the entities
			// themselves are reloaded from their repositories.
			PriceList priceList = priceListRepository.FindById(dto.PriceList.Id);
			Pos pos = posRepository.FindById(dto.Pos.Id);

			Domain.Restaurant.PriceListSchedule schedule = new Domain.Restaurant.PriceListSchedule(priceList, pos).SetTimeInterval(dto.StartTime, dto.EndTime);

			SetDates(schedule, dto);

			schedule.Monday = dto.Monday;
			schedule.Tuesday = dto.Tuesday;
			schedule.Wednesday = dto.Wednesday;
			schedule.Thursday = dto.Thursday;
			schedule.Friday = dto.Friday;
			schedule.Saturday = dto.Saturday;
			schedule.Sunday = dto.Sunday;

			return schedule;
		}

		private static void SetDates(Domain.Restaurant.PriceListSchedule schedule, PriceListScheduleForEditionDTO dto)
		{
			// Turns the edit-time date kind into a domain call. A kind not listed here causes no
			// date call, and ToDate is read only for DatesBetween.
			switch (dto.DateKind)
			{
				case PriceListScheduleDateKind.AnyDate:
					schedule.ValidOnAnyDate();
					break;
				case PriceListScheduleDateKind.DatesBetween:
					schedule.ValidOnlyBetween(dto.FromDate, dto.ToDate);
					break;
				case PriceListScheduleDateKind.StartingFromDate:
					schedule.ValidOnlyOn(dto.FromDate);
					break;
			}
		}
	}
}
