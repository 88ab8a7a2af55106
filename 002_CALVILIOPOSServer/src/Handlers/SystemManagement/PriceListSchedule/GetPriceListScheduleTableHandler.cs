/*
 * Builds the data for the price list schedule table editor: reference lists of the price lists,
 * the points of sale and the date kinds, plus the stored schedule rows turned into edit DTOs.
 * Process puts together one response from two repositories and the scheduler DAO. GetSchedules
 * reads the scheduler through the DAO and reuses the same two mappers, so a row's price list and
 * point of sale have the same shape as the entries in the reference lists.
 */
using System;
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceListSchedule
{
	public class GetPriceListScheduleTableHandler : AutoCommitMessageHandler<GetPriceListScheduleTableRequest>
	{
		private readonly IPriceListRepository priceListRepository;
		private readonly IPosRepository posRepository;
		private readonly IPriceListSchedulerDAO dao;
		/// <summary>
		/// The same mapper instances serve the reference lists and the schedule rows, so changing
		/// one mapping changes both places.
		/// </summary>
		private readonly IMapper<Pos, PosInListDTO> posMapper;
		private readonly IMapper<PriceList,PriceListInListDTO> priceListMapper;

		public GetPriceListScheduleTableHandler(IPriceListRepository priceListRepository, IPriceListSchedulerDAO dao, IPosRepository posRepository, IMapper<Pos, PosInListDTO> posMapper, IMapper<PriceList, PriceListInListDTO> priceListMapper)
		{
			this.priceListRepository = priceListRepository;
			this.priceListMapper = priceListMapper;
			this.posMapper = posMapper;
			this.posRepository = posRepository;
			this.dao = dao;
		}

		/// <summary>
		/// ExistingDateKinds is read from the enum at run time, so a new PriceListScheduleDateKind
		/// member reaches the editor with no change here. The other two lists come straight from
		/// FindAll, with no filtering or sorting.
		/// </summary>
		protected override AbstractMessage Process(GetPriceListScheduleTableRequest request)
		{
			return new GetPriceListScheduleTableResponse
			       	{
			       		Schedule = new PriceListScheduleTableDTO
			       		           	{
			       		           		ExistingPriceLists = priceListRepository.FindAll().Select(x => priceListMapper.Map(x)).ToArray(),
			       		           		ExistingPos = posRepository.FindAll().Select(x => posMapper.Map(x)).ToArray(),
			       		           		ExistingDateKinds = (PriceListScheduleDateKind[])Enum.GetValues(typeof(PriceListScheduleDateKind)),
			       		           		Schedules = GetSchedules()
			       		           	}
			       	};
		}

		private PriceListScheduleForEditionDTO[] GetSchedules()
		{
			// Copies each stored schedule field by field, including the seven weekday flags. A
			// scheduler with no schedules gives an empty array, not null.
			return dao.Load().Schedules.Select(x => new PriceListScheduleForEditionDTO
			                                        	{
			                                        		DateKind = x.DateKind,
			                                        		FromDate = x.FromDate,
			                                        		ToDate = x.ToDate,
			                                        		StartTime = x.StartTime,
			                                        		EndTime = x.EndTime,
			                                        		PriceList = priceListMapper.Map(x.PriceList),
			                                        		Pos = posMapper.Map(x.Pos),
			                                        		Monday = x.Monday,
			                                        		Tuesday = x.Tuesday,
			                                        		Wednesday = x.Wednesday,
			                                        		Thursday = x.Thursday,
			                                        		Friday = x.Friday,
			                                        		Saturday = x.Saturday,
			                                        		Sunday = x.Sunday
			                                        	}).ToArray();
		}
	}
}
