/*
 * These tests cover UnitOfWork: commit and rollback, nesting of units of work and of transactions,
 * and per-thread state. They run in the "postgres" collection, so the fixture has already called
 * UnitOfWork.Init and the Probe table exists. Save writes through whatever unit of work is
 * current. Exists always opens a separate unit of work, so it sees only what the database holds as
 * committed, not the caller's pending changes.
 */
using System;
using System.Threading;
using CALVILIO.Stack.Persistence;
using Xunit;

namespace CALVILIO.Common.Tests
{
    [Collection("postgres")]
    public class UnitOfWorkTests
    {
        /// <summary>
        /// The body is empty; the parameter only makes xUnit create the shared fixture before these
        /// tests run.
        /// </summary>
        public UnitOfWorkTests(PostgresUnitOfWorkFixture fixture)
        {
        }

        private static int Save(string name)
        {
            // Save returns the identity the database generated, boxed, so it is cast to int to
            // match Probe.Id.
            return (int)UnitOfWork.CurrentSession.Save(new Probe { Name = name });
        }

        private static bool Exists(int id)
        {
            // A plain Start opens its own session even inside another unit of work, as the nesting
            // test shows, so uncommitted rows of an outer session stay invisible here.
            using (UnitOfWork.Start())
                return UnitOfWork.CurrentSession.Get<Probe>(id) != null;
        }

        [Fact]
        public void Committed_work_is_kept_and_a_transaction_disposed_without_commit_is_rolled_back()
        {
            int kept, lost;
            using (UnitOfWork.Start())
            {
                using (var tx = UnitOfWork.Current.BeginTransaction())
                {
                    kept = Save("kept");
                    tx.Commit();
                }
                // This transaction is disposed without Commit, so the "lost" row is rolled back
                // even though the insert already gave it an id.
                using (UnitOfWork.Current.BeginTransaction())
                    lost = Save("lost");
            }
            Assert.True(Exists(kept));
            Assert.False(Exists(lost));
        }

        [Fact]
        public void A_nesting_unit_of_work_joins_the_open_one_while_Start_opens_its_own()
        {
            using (var outer = UnitOfWork.Start())
            {
                var session = UnitOfWork.CurrentSession;
                // With this option an open unit of work is joined: the session is the same, and
                // disposing the nested one neither closes it nor replaces Current.
                using (UnitOfWork.Start(UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork))
                    Assert.Same(session, UnitOfWork.CurrentSession);
                Assert.True(session.IsOpen);
                Assert.Same(outer, UnitOfWork.Current);

                // A plain Start always opens a new session; once it is disposed, the outer session
                // becomes current again.
                using (UnitOfWork.Start())
                    Assert.NotSame(session, UnitOfWork.CurrentSession);
                Assert.Same(session, UnitOfWork.CurrentSession);
            }
            // With no unit of work open, Current throws InvalidOperationException instead of
            // returning null.
            Assert.Throws<InvalidOperationException>(() => UnitOfWork.Current);

            // With nothing to join, the nesting option creates a new unit of work.
            using (UnitOfWork.Start(UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork))
                Assert.True(UnitOfWork.CurrentSession.IsOpen);
        }

        [Fact]
        public void A_transaction_begun_inside_an_active_one_leaves_the_outcome_to_the_outer_one()
        {
            int id;
            using (UnitOfWork.Start())
            using (var outer = UnitOfWork.Current.BeginTransaction())
            {
                // The inner unit of work joins the outer one, and its transaction is begun while
                // the outer transaction is active.
                using (UnitOfWork.Start(UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork))
                using (var inner = UnitOfWork.Current.BeginTransaction())
                {
                    id = Save("inner");
                    inner.Commit();
                }
                // Committing the inner transaction has not committed anything yet; the row appears
                // only after the outer Commit.
                Assert.False(Exists(id));
                outer.Commit();
            }
            Assert.True(Exists(id));

            using (UnitOfWork.Start())
            using (var outer = UnitOfWork.Current.BeginTransaction())
            {
                id = Save("rolled back by inner");
                using (var inner = UnitOfWork.Current.BeginTransaction())
                    inner.Rollback();
                Assert.ThrowsAny<Exception>(() => outer.Commit());
            }
            Assert.False(Exists(id));
        }

        [Fact]
        public void Each_thread_has_its_own_unit_of_work()
        {
            using (UnitOfWork.Start())
            {
                Exception seen = null;
                // The new thread has no unit of work, so CurrentSession throws there.
                // Record.Exception captures the exception so it can be checked on the test thread
                // after Join.
                var thread = new Thread(() => seen = Record.Exception(() => UnitOfWork.CurrentSession));
                thread.Start();
                thread.Join();
                Assert.IsType<InvalidOperationException>(seen);
            }
        }
    }
}
