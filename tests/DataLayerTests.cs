/*
 * Tests the data layer against the SQLite file beside the tests. Seeding must add its rows once
 * and keep them across a later start in another process. Dump requests come back oldest first and
 * leave the queue, and a request queued during a read survives it. Each log helper writes one row
 * with the expected severity and user, and clearing the UI command bumps the version. Validation
 * errors name the entity and property, and microcode requests keep their keys. All tests share one
 * database, so log checks count only rows newer than LastLogId, and the config row one test adds
 * is removed again.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using DataLayer;
using DataLayer.Enums;
using DataLayer.Models;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The data layer on the SQLite file that the shared App.config names, beside the tests.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// Later asserts look only at rows above this Id, since other tests write to the same
        /// table; it expects at least one row to exist, such as the seed's message.
        /// </summary>
        static int LastLogId()
        {
            using (var db = new HiTrackDb())
                return db.LogMessages.Max(m => m.Id);
        }

        [Fact]
        public void FirstUseSeedsAndLaterStartsKeepWhatIsSaved()
        {
            // Deleting the file makes this a first use, and Initialize(true) creates and seeds the
            // database now rather than on the first query.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HiTrack.db"));
            using (var db = new HiTrackDb())
                db.Database.Initialize(true);
            // Kept to prove that the later start does not replace the seeded AccessID.
            string accessId = Config.Current.AccessID;
            Assert.Equal(8, accessId.Length);
            Assert.Equal(AuthenticationType.Local, Config.CurrentAuth);

            // The example is a later start in a new process; the seed then runs once more here.
            Assert.Equal(0, Programs.Run("DataLayerExample.exe", "tester", "false", "true"));
            // Forcing initialization again reruns the seed in this process, and the single config,
            // settings and seed log rows show it added nothing the second time.
            using (var db = new HiTrackDb())
            {
                db.Database.Initialize(true);
                Assert.Equal(1, db.Configs.Count());
                Assert.Equal(1, db.SiteMgrSettings.Count());
                Assert.Equal(1, db.LogMessages.Count(m => m.Message == "Database seeded."));
                Assert.Equal(199, db.Globals.Find(1).Version);
            }
            Assert.Equal(accessId, Config.Current.AccessID);
            var settings = SettingsManager.GetSettings();
            // The example's arguments tester, false and true reached UpdateSettings as user, dump
            // polling and microcode polling.
            Assert.Equal("tester", settings.LastUpdateBy);
            Assert.False(settings.EnableDumpPolling);
            Assert.True(settings.EnableMicrocodePolling);
        }

        /// <summary>
        /// Queues a request on the same connection just before the second command on the queue,
        /// that is, after GetDumpRequests has read it.
        /// </summary>
        class LateRequest : DbCommandInterceptor
        {
            /// <summary>
            /// Counts commands whose text mentions DumpRequests; once it has passed 2, no further
            /// command inserts anything.
            /// </summary>
            int seen;

            void Queue(DbCommand command)
            {
                if (!command.CommandText.Contains("DumpRequests") || ++seen != 2)
                    return;
                using (var insert = command.Connection.CreateCommand())
                {
                    // The insert joins the intercepted command's transaction, so it runs inside
                    // whatever unit of work GetDumpRequests has open.
                    insert.Transaction = command.Transaction;
                    // DumpType 0 and no Requester; the serial late is what the last read of the
                    // test must return.
                    insert.CommandText = "INSERT INTO DumpRequests (Submitted, SerialNumber, DumpType) VALUES (@submitted, @serial, 0)";
                    foreach (var (name, value) in new (string, object)[] { ("@submitted", DateTime.Now), ("@serial", "late") })
                    {
                        var parameter = insert.CreateParameter();
                        parameter.ParameterName = name;
                        parameter.Value = value;
                        insert.Parameters.Add(parameter);
                    }
                    insert.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Readers and non-queries both count, so the second command is caught whichever kind
            /// it is.
            /// </summary>
            public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context) { Queue(command); }
            public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> context) { Queue(command); }
        }

        [Fact]
        public void DumpRequestsComeBackOldestFirstAndLeaveTheQueue()
        {
            // Empties what other tests or the example left queued, so only this test's requests
            // are read below.
            DumpManager.GetDumpRequests();
            int last = LastLogId();
            // Null and an empty list are both refused with false, and each writes one Warning
            // starting with Ignoring, two rows in all.
            Assert.False(DumpManager.AddDumpRequests(null));
            Assert.False(DumpManager.AddDumpRequests(new List<DumpRequest>()));
            using (var db = new HiTrackDb())
                Assert.Equal(2, db.LogMessages.Count(m => m.Id > last && m.Severity == (byte)Severity.Warning && m.Message.StartsWith("Ignoring")));

            var now = DateTime.Now;
            Assert.True(DumpManager.AddDumpRequests(new List<DumpRequest>
            {
                new DumpRequest { Submitted = now, SerialNumber = "B" },
                new DumpRequest { Submitted = now.AddMinutes(-1), SerialNumber = "C" },
                new DumpRequest { Submitted = now, SerialNumber = "A" }
            }));
            // C is a minute older, so it comes first; B was added before A at the same time, yet A
            // precedes B, so equal times do not come back in insertion order.
            Assert.Equal(new[] { "C", "A", "B" }, DumpManager.GetDumpRequests().Select(r => r.SerialNumber));
            // Empty because the read above removed everything it returned.
            Assert.Empty(DumpManager.GetDumpRequests());

            // A request queued after the read is neither returned nor deleted.
            Assert.True(DumpManager.AddDumpRequests(new List<DumpRequest> { new DumpRequest { Submitted = now, SerialNumber = "A" } }));
            var late = new LateRequest();
            DbInterception.Add(late);
            try
            {
                // The interceptor adds late after the select has run, so only A is returned, and
                // removing the read requests must leave late in place.
                Assert.Equal(new[] { "A" }, DumpManager.GetDumpRequests().Select(r => r.SerialNumber));
            }
            finally
            {
                DbInterception.Remove(late);
            }
            // The late request stayed queued and is returned by the next read.
            Assert.Equal(new[] { "late" }, DumpManager.GetDumpRequests().Select(r => r.SerialNumber));
        }

        [Fact]
        public void EachLogMethodWritesOneRow()
        {
            int last = LastLogId();
            // The six helpers given a serial must mention it in their message; the last two store
            // their text as given.
            DumpManager.LogDumpReady("S1");
            DumpManager.LogFailedConnectivity("S1");
            DumpManager.LogFailedNotifySystem("S1", "no route");
            DumpManager.LogInvalidSystem("S1");
            DumpManager.LogNotifiedSystem("S1", "full");
            DumpManager.LogQueuedSystem("S1", "full");
            DumpManager.LogToDatabase("plain");
            DumpManager.LogToDatabaseExpanded("expanded", Severity.Warning, "tester");
            using (var db = new HiTrackDb())
            {
                var rows = db.LogMessages.Where(m => m.Id > last).OrderBy(m => m.Id).ToList();
                // In call order: dump ready Information; failed connectivity, failed notify and
                // invalid system Warning; notified, queued and plain Information; expanded as
                // passed.
                Assert.Equal("Information Warning Warning Warning Information Information Information Warning", string.Join(" ", rows.Select(r => (Severity)r.Severity)));
                // Every call but the expanded one logs under the fixed user HRO SPA.
                Assert.Equal(Enumerable.Repeat("HRO SPA", 7).Concat(new[] { "tester" }), rows.Select(r => r.User));
                Assert.All(rows.Take(6), r => Assert.Contains("S1", r.Message));
                Assert.Equal(new[] { "plain", "expanded" }, rows.Skip(6).Select(r => r.Message));
            }
        }

        [Fact]
        public void ClearLastUiCommandBumpsVersionAndClearsCommand()
        {
            int version;
            using (var db = new HiTrackDb())
            {
                var global = db.Globals.Find(1);
                // A nonzero command saved through its own context gives ClearLastUiCommand
                // something to clear.
                global.UiCommand = 3;
                db.SaveChanges();
                version = global.Version;
            }
            // A new context for each step makes the checks read the saved row, not an entity
            // already tracked.
            using (var db = new HiTrackDb())
                db.ClearLastUiCommand();
            using (var db = new HiTrackDb())
            {
                // Version rises by exactly one and UiCommand returns to 0, Request.Idle.
                Assert.Equal(version + 1, db.Globals.Find(1).Version);
                Assert.Equal(0, db.Globals.Find(1).UiCommand);
            }
        }

        [Fact]
        public void ValidationFailureNamesEntityPropertyAndError()
        {
            using (var db = new HiTrackDb())
            {
                // A seven-character BannerColor fails validation, and the exception message must
                // name the entity type and, after "- ", the property.
                db.Configs.Add(new HiTrackConfig { LastUpdated = DateTime.Now, BannerColor = "1234567" });
                var e = Assert.Throws<DbEntityValidationException>(() => db.SaveChanges());
                Assert.Contains("DataLayer.Models.HiTrackConfig failed validation", e.Message);
                Assert.Contains("- BannerColor : ", e.Message);
            }
        }

        [Fact]
        public void CurrentAuthThrowsOnTextThatNamesNoMember()
        {
            using (var db = new HiTrackDb())
            {
                // Kerberos names no AuthenticationType member; the cleanup removes
                // GetCurrentConfig's row, so this added row is taken to be the current config.
                db.Configs.Add(new HiTrackConfig { LastUpdated = DateTime.Now, AuthenticationType = "Kerberos" });
                db.SaveChanges();
            }
            try
            {
                Assert.Throws<ArgumentException>(() => Config.CurrentAuth);
            }
            finally
            {
                // Removes the added row even when the assert fails, so the other tests see the
                // seeded config again.
                using (var db = new HiTrackDb())
                {
                    db.Configs.Remove(db.GetCurrentConfig());
                    db.SaveChanges();
                }
            }
        }

        [Fact]
        public void MicrocodeRequestIsQueuedThenMadeCurrentWithItsKey()
        {
            // A fresh Guid as RequestID makes the lookups below match only this test's rows,
            // whatever earlier runs left.
            var request = new MicrocodeRequest { Submitted = DateTime.Now, SerialNumber = "85011", StartTime = DateTime.Now, RequestID = Guid.NewGuid().ToString(), Version = "A3" };
            var queued = request.ToQueuedMicrocodeRequest();
            using (var db = new HiTrackDb())
            {
                db.MicrocodeRequests.Add(request);
                db.QueuedMicrocodeRequests.Add(queued);
                // Passing true makes the current request cancellable.
                db.CurrentMicrocodeRequests.Add(queued.ToCurrentMicrocodeRequest(true));
                db.MicrocodeCancellationRequests.Add(new MicrocodeCancellationRequest { RequestID = request.RequestID, PollingServer = "k1" });
                db.SaveChanges();
            }
            using (var db = new HiTrackDb())
            {
                Assert.Equal("85011", db.QueuedMicrocodeRequests.Single(r => r.RequestID == request.RequestID).SerialNumber);
                // The current request is keyed by Recieved then SerialNumber, and finding it by
                // the submission time shows Recieved was copied from Submitted.
                var current = db.CurrentMicrocodeRequests.Find(request.Submitted, "85011");
                Assert.Equal(request.RequestID, current.RequestID);
                Assert.True(current.Cancellable);
                // Found by RequestID alone, which therefore is this table's key.
                Assert.Equal("k1", db.MicrocodeCancellationRequests.Find(request.RequestID).PollingServer);
            }
        }
    }
}
