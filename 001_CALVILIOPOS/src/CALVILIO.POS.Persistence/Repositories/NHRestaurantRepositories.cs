/*
 * Repositories for tills, users, customers, series, time frames, cash movements and close-outs.
 * Most are thin NHibernate queries. The time-frame repository has no base class and reads the unit
 * of work's current session itself. Period queries compare business days by date with both ends
 * inclusive, while close-date queries compare full timestamps. Purges go through DeleteWhere,
 * which deletes entity by entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using IQueryProvider = CALVILIO.POS.Persistence.Services.IQueryProvider;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    public class NHPaymentMethodRepository : NHLogicalDeletionRepository<PaymentMethod>, IPaymentMethodRepository { }
    public class NHPosGroupRepository : NHRepository<PosGroup>, IPosGroupRepository { }
    public class NHPosRepository : NHRepository<Pos>, IPosRepository { }
    public class NHUserProfileRepository : NHRepository<UserProfile>, IUserProfileRepository { }
    public class NHCustomPermissionRepository : NHRepository<CustomPermission>, ICustomPermissionRepository { }
    public class NHNamedDiscountRepository : NHRepository<NamedDiscount>, INamedDiscountRepository { }

    public class NHCompanyRepository : NHRepository<Company>, ICompanyRepository
    {
        /// <summary>The shop's company: the one with the lowest id.</summary>
        public Company Get()
        {
            // Ordering by id makes the answer stable when several companies are stored; with none
            // it is null.
            return Session.Query<Company>().OrderBy(x => x.Id).FirstOrDefault();
        }

        /// <summary>Copies the company's data onto the stored one with its id (or stores it when there is none).</summary>
        public void UpdateExisting(Company company)
        {
            // Merge copies the state into the session's instance, so the object passed in stays
            // detached and later changes to it are not tracked.
            Session.Merge(company);
        }
    }

    public class NHCustomerRepository : NHLogicalDeletionRepository<Customer>, ICustomerRepository
    {
        public Customer[] FindAllForEmailing()
        {
            // Both a null and an empty e-mail are excluded, as are deleted customers.
            return FindActive(x => x.SendMailing && x.Email != null && x.Email != "").ToArray();
        }

        public Customer FindByCardNumber(string cardNumber)
        {
            // Several active customers with the same card give only the first one returned.
            return FindActive(x => x.CardNumber == cardNumber).FirstOrDefault();
        }

        public Customer[] FindByIds(IEnumerable<int> ids)
        {
            var list = ids.Distinct().ToArray();
            // Deleted customers are included here, because there is no FindActive filter.
            return Session.Query<Customer>().Where(x => list.Contains(x.Id)).ToArray();
        }

        public IList<Customer> FindByOffer(Offer offer)
        {
            // Joins the customer's offers collection with no DeletionDate test, so deleted
            // customers appear as well.
            return Session.CreateQuery("select c from Customer c join c.offers o where o = :offer")
                .SetEntity("offer", offer)
                .List<Customer>();
        }

        /// <summary>Customers in use whose names, tax id, card, telephone or e-mail hold the text, whatever its case.</summary>
        public IList<Customer> FindByText(string text)
        {
            // A null text is treated as empty; lowering both sides makes "ana" match "ANA SL".
            var t = (text ?? "").ToLower();
            return FindActive(x => x.FiscalName.ToLower().Contains(t) || x.BusinessName.ToLower().Contains(t) || x.Cif.ToLower().Contains(t)
                                   || x.CardNumber.ToLower().Contains(t) || x.Telephone.ToLower().Contains(t) || x.Email.ToLower().Contains(t));
        }
    }

    public class NHUserRepository : NHLogicalDeletionRepository<User>, IUserRepository
    {
        public User FindByCardNumber(string cardNumber)
        {
            return FindActive(x => x.CardNumber == cardNumber).FirstOrDefault();
        }

        public User FindByName(string name)
        {
            // The match is exact and takes the first active user with that name.
            return FindActive(x => x.Name == name).FirstOrDefault();
        }
    }

    public class NHSerieRepository : NHRepository<Serie>, ISerieRepository
    {
        private readonly IQueryProvider queryProvider;

        public NHSerieRepository(IQueryProvider queryProvider)
        {
            // The query provider supplies the SQL that GetMaxExistingNumber runs.
            this.queryProvider = queryProvider;
        }

        public void Add(Serie serie)
        {
            Session.Save(serie);
        }

        /// <summary>The highest number already issued under the serie's name (0 when none).</summary>
        public int GetMaxExistingNumber(string serieName)
        {
            // Convert.ToInt32 accepts whatever numeric type the database returns and turns a null
            // result into 0.
            return Convert.ToInt32(Session.CreateSQLQuery(queryProvider.MaxExistingNumberInSerie)
                .SetParameter("serie", serieName)
                .UniqueResult());
        }
    }

    public class NHTimeFrameRepository : ITimeFrameRepository
    {
        private static NHibernate.ISession Session
        {
            // Reads the unit of work's current session on every access, so it needs an open unit
            // of work.
            get { return Stack.Persistence.UnitOfWork.CurrentSession; }
        }

        public IList<TimeFrame> GetAll()
        {
            // Frames are returned in Start order.
            return Session.Query<TimeFrame>().OrderBy(x => x.Start).ToList();
        }

        /// <summary>The given time frames replace all the stored ones.</summary>
        public void SetAll(IEnumerable<TimeFrame> timeFrames)
        {
            // All stored frames are deleted one by one before the new ones are saved, so an empty
            // input leaves no frames at all.
            Session.DeleteWhere<TimeFrame>(x => true);
            foreach (var frame in timeFrames)
                Session.Save(frame);
        }
    }

    public class NHAppointmentRepository : NHRepository<Appointment>, IAppointmentRepository
    {
        public void DeleteBefore(DateTime date)
        {
            // Purges by appointment Date rather than by business day; the cut is strict.
            Session.DeleteWhere<Appointment>(x => x.Date < date);
        }
    }

    public class NHCashTransactionRepository : NHRepository<CashTransaction>, ICashTransactionRepository
    {
        public IList<CashTransaction> FindBetweenBusinessDay(DateTime from, DateTime to)
        {
            // Both bounds are reduced to dates and are inclusive; the results are ordered by
            // transaction Date.
            return Session.Query<CashTransaction>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date).OrderBy(x => x.Date).ToList();
        }

        public void DeleteBefore(DateTime date)
        {
            Session.DeleteWhere<CashTransaction>(x => x.BusinessDay < date);
        }
    }

    public class NHPosCloseOutRepository : NHRepository<PosCloseOut>, IPosCloseOutRepository
    {
        public IList<PosCloseOut> GetBetweenBusinessDays(DateTime from, DateTime to)
        {
            return Session.Query<PosCloseOut>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date).OrderBy(x => x.CloseDate).ToList();
        }

        public IList<PosCloseOut> GetBetweenCloseDates(DateTime from, DateTime to)
        {
            // Full timestamps are compared here, so a to value at midnight excludes close-outs
            // later that same day.
            return Session.Query<PosCloseOut>().Where(x => x.CloseDate >= from && x.CloseDate <= to).OrderBy(x => x.CloseDate).ToList();
        }

        public void DeleteBefore(DateTime date)
        {
            Session.DeleteWhere<PosCloseOut>(x => x.BusinessDay < date);
        }
    }

    public class NHSystemCloseOutRepository : NHRepository<SystemCloseOut>, ISystemCloseOutRepository
    {
        /// <summary>The system business day still open (the last one), or null.</summary>
        public SystemCloseOut GetCurrent()
        {
            // An open day has no CloseDate; if several are open, the one with the highest number
            // is returned.
            return Session.Query<SystemCloseOut>().Where(x => x.CloseDate == null).OrderByDescending(x => x.Number).FirstOrDefault();
        }

        public SystemCloseOut FindByNumber(int number)
        {
            return Session.Query<SystemCloseOut>().FirstOrDefault(x => x.Number == number);
        }

        public int GetLastNumber()
        {
            // Casting to int? lets Max over no rows give null, which becomes 0, where a plain int
            // Max would throw.
            return Session.Query<SystemCloseOut>().Select(x => (int?)x.Number).Max() ?? 0;
        }

        public void Add(SystemCloseOut closeOut)
        {
            Session.Save(closeOut);
        }

        public IList<SystemCloseOut> GetBetween(DateTime from, DateTime to)
        {
            return Session.Query<SystemCloseOut>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date).OrderBy(x => x.Number).ToList();
        }

        public void DeleteBefore(DateTime date)
        {
            // Days still open are never purged, however old they are.
            Session.DeleteWhere<SystemCloseOut>(x => x.BusinessDay < date && x.CloseDate != null);
        }
    }

    public class NHTrainingSessionRepository : NHRepository<TrainingSession>, ITrainingSessionRepository
    {
        public IList<TrainingSession> GetBetweenCloseDates(DateTime from, DateTime to)
        {
            return Session.Query<TrainingSession>().Where(x => x.CloseDate >= from && x.CloseDate <= to).OrderBy(x => x.CloseDate).ToList();
        }

        public void DeleteAll(IEnumerable<int> ids)
        {
            var list = ids.ToArray();
            // The ids become an IN list, and each matching session is deleted on its own.
            Session.DeleteWhere<TrainingSession>(x => list.Contains(x.Id));
        }
    }
}
