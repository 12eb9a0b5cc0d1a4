/*
 * Tests the app's local database managers and syncers directly, without a phone. A TestEnvironment
 * holds user values, and an AndroidSqlWrapperProvider opens the databases by file name. Each test
 * runs on a new instance, so the constructor sets user id 7 every time, and the logged event picks
 * that id up. The tests cover catches saved for posting, saving while the database is
 * write-locked, list sync from XML pages, buddy add and remove marks, and local event logging.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Global.Data;
using Vangsten.Data;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using Xunit;

namespace Vangsten.Tests
{
    public class LocalDataTests
    {
        readonly TestEnvironment _environment = new TestEnvironment();
        readonly AndroidSqlWrapperProvider _sql = new AndroidSqlWrapperProvider();

        public LocalDataTests()
        {
            // xUnit creates a new class instance for each test, so this runs before every test.
            _environment.SaveUserValueInt("user_id", 7);
        }

        [Fact]
        public void EditedCatchIsUpdatedInPlace()
        {
            var manager = new CatchManager(_sql, _environment);
            // SaveLocal returns the stored model with its new local Id, and the catch is then
            // pending in ForRemoteUpdate.
            var saved = manager.SaveLocal(new CatchModel { Fish = "Snoek", Length = 60, Date = DateTime.Today }, true);
            Assert.NotNull(saved.Id);

            var edit = manager.ForRemoteUpdate().Single();
            edit.Length = 72;
            // Saving the fetched copy again updates the same row: there is still exactly one
            // pending catch, with the same Id and the new length.
            manager.SaveLocal(edit, true);

            var stored = manager.ForRemoteUpdate().Single();
            Assert.Equal(72, stored.Length);
            Assert.Equal(saved.Id, stored.Id);
        }

        // another connection holds the write lock: a catch that can't be written is not reported as saved
        [Fact]
        public void CatchIsNotSavedWhileTheDbStaysLocked()
        {
            var manager = new CatchManager(_sql, _environment);
            var saved = manager.SaveLocal(new CatchModel { Fish = "Snoek", Length = 60, Date = DateTime.Today }, true);
            using (var provider = new DataProvider<CatchModel>(_sql.GetWrapper(_environment, "mycatches.db")))
            using (var other = _sql.GetWrapper(_environment, "mycatches.db"))
            {
                // "begin immediate" takes the database's write lock on the second connection.
                // While it is held, an insert and an update both make SaveLocal return null, and a
                // direct delete throws.
                other.Execute("begin immediate");
                Assert.Null(manager.SaveLocal(new CatchModel { Fish = "Baars", Length = 30, Date = DateTime.Today }, true));
                saved.Length = 72;
                Assert.Null(manager.SaveLocal(saved, true));
                Assert.ThrowsAny<Exception>(() => provider.Delete(saved));
            }
        }

        [Fact]
        public async Task SyncUpdatesChangedItemAndRemovesInactiveOne()
        {
            using (var provider = new DataProvider<FishModel>(_sql.GetWrapper(_environment, "fish.db")))
            {
                var syncer = new ModelSyncer<FishModel>("Vissen", _environment, provider, "", true);
                // The first page inserts two fish. The second updates fish 1's species and,
                // through Active 0, removes fish 2.
                syncer.ProcessList("<Resultset>\n<F Id=\"1\" Name=\"snoek\" Species=\"esox\"/>\n<F Id=\"2\" Name=\"baars\" Species=\"perca\"/>\n</Resultset>");
                syncer.ProcessList("<Resultset>\n<F Id=\"1\" Name=\"snoek\" Species=\"esox lucius\"/>\n<F Id=\"2\" Active=\"0\"/>\n</Resultset>");

                var fish = provider.GetAll().Single();
                Assert.Equal(1, fish.RemoteId);
                Assert.Equal("esox lucius", fish.Species, ignoreCase: true);

                // items without whitespace between them; then a page that breaks off keeps nothing, and a sync without an answer is not stamped
                Assert.Equal(2, syncer.ProcessList("<Resultset><F Id=\"3\" Name=\"voorn\"/><F Id=\"4\" Name=\"brasem\"/></Resultset>"));
                Assert.Equal(0, syncer.ProcessList("<Resultset>\n<F Id=\"5\" Name=\"winde\"/>\n<F Id=\"6\" Na"));
                Assert.Equal(new[] { 1, 3, 4 }, provider.GetAll().Select(q => q.RemoteId).OrderBy(q => q));
                await syncer.UpdateList(true, s => { });
                Assert.True(syncer.NeverUpdated);
            }
        }

        [Fact]
        public void BuddyIsMarkedForAddingAndRemoving()
        {
            var manager = new BuddyManager(_sql, _environment);
            // The full name is split at its first space into a first name and the rest as last
            // name, and the buddy is marked to be added on the server.
            var buddy = manager.Save(12L, "Jan de Vries", true, false);
            Assert.Equal("Jan", buddy.FirstName);
            Assert.Equal("de Vries", buddy.LastName);
            Assert.Equal(12, manager.ForRemoteAdd().Single().BuddyUserId);

            // Deleting by local Id hides the buddy from GetAll but keeps the row as inactive, so
            // it can still be sent to the server as a removal.
            manager.Delete(buddy.Id.Value);
            Assert.Empty(manager.GetAll(true, true));
            Assert.Equal(0, manager.WithId(12).Active);
            Assert.Equal(12, manager.ForRemoteRemove().Single().BuddyUserId);
        }

        [Fact]
        public void EventIsKeptLocally()
        {
            _environment.SaveUserValueString("riid", "20261210-abc");
            // AddEvent stores the type's name, the saved riid value and the user id set in the
            // constructor.
            new LogManager(_sql, _environment).AddEvent(LogManager.EventType.AppStart, "test");

            using (var provider = new DataProvider<LogEventModel>(_sql.GetWrapper(_environment, "logevents.db")))
            {
                var item = provider.GetAll().Single();
                Assert.Equal("AppStart", item.EventType);
                Assert.Equal("20261210-abc", item.RIID);
                Assert.Equal(7, item.UserId);
            }
        }
    }
}
