/*
 * Exercises ScoutFactory against the live database through BraleRixEntities: scouts are created,
 * updated, read, listed as active or inactive, checked for existence and switched off and on.
 * Bundles group scouts, hand their members back as a comma-separated ScoutIds string and are found
 * by name through GetBundleId. Each test makes its own rows with TestData.Unique names, then
 * filters the shared lists by that prefix or id, so rows left by other runs do not change the
 * results.
 */
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.DataAccess;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class ScoutTests
    {
        // A scout tied to a report, as older rows are; no factory writes Scout.Report_Id.
        static int NewReportScout(string name)
        {
            int id = TestData.NewScout(TestData.Unique("dev"), name);
            var report = TestData.NewRecord(TestData.Unique("lot"), TestData.NewClient(TestData.Unique("c")), TestData.NewCategory("cat"));
            using (var db = new BraleRixEntities())
            {
                db.Scouts.Single(s => s.Id == id).Report_Id = report.Id;
                db.SaveChanges();
            }
            return id;
        }

        /// <summary>
        /// Short alias so bundle lookups read cleanly inside asserts. A name that no bundle carries
        /// gives -1, as the bundle test shows.
        /// </summary>
        static int BundleId(string name)
        {
            return ScoutFactory.GetBundleId(name);
        }

        [Fact]
        public void SaveScoutCreatesAndUpdatesAScout()
        {
            string device = TestData.Unique("dev"), name = TestData.Unique("scout");
            // A null id inserts and returns 1. No id comes back, so the new row is found by its
            // unique device id.
            Assert.Equal(1, ScoutFactory.SaveScout(null, device, name));
            int id = ScoutFactory.GetScouts().Single(s => s.DeviceId == device).Id;

            // Passing the id turns the same call into an update of both device id and name, and
            // GetScout and GetScouts must both see it.
            Assert.Equal(1, ScoutFactory.SaveScout(id, device + "-new", name + "-new"));
            var scout = ScoutFactory.GetScout(id);
            Assert.Equal(device + "-new", scout.DeviceId);
            Assert.Equal(name + "-new", scout.Name);
            Assert.Equal(device + "-new", ScoutFactory.GetScouts().Single(s => s.Id == id).DeviceId);
        }

        [Fact]
        public void ScoutListsSplitActiveFromInactiveAndLeaveOutReportScouts()
        {
            // Names are made out of creation order, b before a and d before c, so the asserts
            // prove the lists sort by name rather than by id.
            string prefix = TestData.Unique("list");
            int b = TestData.NewScout(TestData.Unique("dev"), prefix + "-b");
            int a = TestData.NewScout(TestData.Unique("dev"), prefix + "-a");
            int off1 = TestData.NewScout(TestData.Unique("dev"), prefix + "-d");
            int off2 = TestData.NewScout(TestData.Unique("dev"), prefix + "-c");
            int onReport = NewReportScout(prefix + "-r");
            ScoutFactory.Deactivate(off1);
            ScoutFactory.Deactivate(off2);

            // For this prefix the active list is exactly a then b. The deactivated pair and the
            // report scout are absent, although all five share the prefix.
            var active = ScoutFactory.GetScoutListModel();
            Assert.False(active.Inactive);
            Assert.Equal(new[] { a, b }, active.ScoutList.Where(s => s.Name.StartsWith(prefix)).Select(s => s.Id));
            var inactive = ScoutFactory.GetScoutListModel(true);
            Assert.True(inactive.Inactive);
            // The inactive list is also name-ordered, c (off2) before d (off1). The report scout
            // is in neither list, yet GetScout still finds it by id.
            Assert.Equal(new[] { off2, off1 }, inactive.ScoutList.Where(s => s.Name.StartsWith(prefix)).Select(s => s.Id));
            Assert.Equal(prefix + "-r", ScoutFactory.GetScout(onReport).Name);
        }

        [Fact]
        public void GetScoutReadsOneScoutById()
        {
            string device = TestData.Unique("dev"), name = TestData.Unique("scout");
            int id = TestData.NewScout(device, name);

            var scout = ScoutFactory.GetScout(id);
            Assert.Equal(id, scout.Id);
            Assert.Equal(device, scout.DeviceId);
            Assert.Equal(name, scout.Name);
            // An id that no row has gives null.
            Assert.Null(ScoutFactory.GetScout(-1));
        }

        [Fact]
        public void GetScoutNameFindsTheDevicesScoutOrGivesEmpty()
        {
            string device = TestData.Unique("dev"), name = TestData.Unique("scout");
            TestData.NewScout(device, name);

            Assert.Equal(name, ScoutFactory.GetScoutName(device));
            using (var db = new BraleRixEntities())
            {
                // This overload reads through the caller's open context and must give the same
                // name.
                Assert.Equal(name, ScoutFactory.GetScoutName(device, db));
            }
            // An unknown device yields an empty string, not null.
            Assert.Equal("", ScoutFactory.GetScoutName(TestData.Unique("unknown")));
        }

        [Fact]
        public void ScoutExistenceChecksByNameAndDevice()
        {
            string device = TestData.Unique("dev"), name = TestData.Unique("scout");
            int id = TestData.NewScout(device, name);
            string unknown = TestData.Unique("unknown");

            Assert.True(ScoutFactory.ScoutExists(name));
            Assert.False(ScoutFactory.ScoutExists(unknown));
            Assert.True(ScoutFactory.ScoutExistsByDevice(device));
            Assert.False(ScoutFactory.ScoutExistsByDevice(unknown));
            Assert.True(ScoutFactory.IsScoutActiveByDevice(device));
            Assert.False(ScoutFactory.IsScoutActiveByDevice(unknown));
            // Deactivation keeps the row: the device still exists but no longer counts as active.
            ScoutFactory.Deactivate(id);
            Assert.False(ScoutFactory.IsScoutActiveByDevice(device));
            Assert.True(ScoutFactory.ScoutExistsByDevice(device));
        }

        [Fact]
        public void DeactivatedScoutLeavesItsBundlesAndActivateBringsItBack()
        {
            string device = TestData.Unique("dev"), prefix = TestData.Unique("bundle");
            int id = TestData.NewScout(device, TestData.Unique("scout"));
            int other = TestData.NewScout(TestData.Unique("dev"), TestData.Unique("scout"));
            // Both bundles hold the scout under test and a second scout, so its removal can be
            // seen in each bundle while the bundle survives.
            ScoutFactory.SaveBundle(null, prefix + "-1", new List<int> { id, other });
            ScoutFactory.SaveBundle(null, prefix + "-2", new List<int> { id, other });

            // Deactivate returns 1 and also takes the scout out of every bundle, leaving each
            // ScoutIds as only the other scout's id.
            Assert.Equal(1, ScoutFactory.Deactivate(id));
            Assert.False(ScoutFactory.IsScoutInBundle(id));
            Assert.Equal(other.ToString(), ScoutFactory.GetBundle(BundleId(prefix + "-1")).ScoutIds);
            Assert.Equal(other.ToString(), ScoutFactory.GetBundle(BundleId(prefix + "-2")).ScoutIds);
            // GetScouts(true) is the inactive list, which must now include the scout.
            Assert.Contains(ScoutFactory.GetScouts(true), s => s.Id == id);

            // Activate reverses it: the scout is active by device, in the plain list and out of
            // the inactive one.
            Assert.Equal(1, ScoutFactory.Activate(id));
            Assert.True(ScoutFactory.IsScoutActiveByDevice(device));
            Assert.Contains(ScoutFactory.GetScouts(), s => s.Id == id);
            Assert.DoesNotContain(ScoutFactory.GetScouts(true), s => s.Id == id);
        }

        [Fact]
        public void SaveBundleCreatesAndReplacesItsScouts()
        {
            string name = TestData.Unique("bundle");
            int s1 = TestData.NewScout(TestData.Unique("dev"), name + "-s1");
            int s2 = TestData.NewScout(TestData.Unique("dev"), name + "-s2");
            int s3 = TestData.NewScout(TestData.Unique("dev"), name + "-s3");

            // A new bundle of two scouts returns 2 here. ScoutIds has no fixed order, so it is
            // split, parsed and sorted before comparing.
            Assert.Equal(2, ScoutFactory.SaveBundle(null, name, new List<int> { s1, s2 }));
            int id = ScoutFactory.GetBundleId(name);
            var bundle = ScoutFactory.GetBundle(id);
            Assert.Equal(name, bundle.Name);
            Assert.Equal(new[] { s1, s2 }, bundle.ScoutIds.Split(',').Select(int.Parse).OrderBy(i => i));

            // Saving with the existing id renames the bundle and replaces its scouts: s1 is
            // dropped, s3 added and s2 kept, while the id stays the same.
            ScoutFactory.SaveBundle(id, name + "-renamed", new List<int> { s2, s3 });
            Assert.Equal(id, ScoutFactory.GetBundleId(name + "-renamed"));
            bundle = ScoutFactory.GetBundle(id);
            Assert.Equal(name + "-renamed", bundle.Name);
            Assert.Equal(new[] { s2, s3 }, bundle.ScoutIds.Split(',').Select(int.Parse).OrderBy(i => i));
            Assert.Equal(-1, ScoutFactory.GetBundleId(name));
        }

        [Fact]
        public void GetScoutBundlesListsEachBundleByNameWithItsScouts()
        {
            string prefix = TestData.Unique("bundles");
            int s1 = TestData.NewScout(TestData.Unique("dev"), prefix + "-y");
            int s2 = TestData.NewScout(TestData.Unique("dev"), prefix + "-x");
            // Bundle b is saved before a, and scout -y is made before -x, so the asserts show
            // sorting by name at both levels.
            ScoutFactory.SaveBundle(null, prefix + "-b", new List<int> { s1, s2 });
            ScoutFactory.SaveBundle(null, prefix + "-a", new List<int> { s2 });

            var mine = ScoutFactory.GetScoutBundles().Where(b => b.Name.StartsWith(prefix)).ToList();
            Assert.Equal(new[] { prefix + "-a", prefix + "-b" }, mine.Select(b => b.Name));
            Assert.Equal(new[] { BundleId(prefix + "-a"), BundleId(prefix + "-b") }, mine.Select(b => b.Id));
            Assert.Equal(prefix + "-x", mine[0].Scouts);
            // Scouts joins names with a comma and a space in name order, so -x leads although s1
            // (-y) was made first. ScoutIds is still unordered and is sorted before comparing.
            Assert.Equal(prefix + "-x, " + prefix + "-y", mine[1].Scouts);
            Assert.Equal(new[] { s1, s2 }.OrderBy(i => i), mine[1].ScoutIds.Split(',').Select(int.Parse).OrderBy(i => i));
        }

        [Fact]
        public void BundleNameExistsOnlyForASavedName()
        {
            string name = TestData.Unique("bundle");
            ScoutFactory.SaveBundle(null, name, new List<int> { TestData.NewScout(TestData.Unique("dev"), name) });

            Assert.True(ScoutFactory.BundleNameExists(name));
            Assert.False(ScoutFactory.BundleNameExists(TestData.Unique("unknown")));
        }

        [Fact]
        public void RemoveScoutFromBundlesTakesItOutOfEveryBundle()
        {
            string prefix = TestData.Unique("bundle");
            int id = TestData.NewScout(TestData.Unique("dev"), prefix + "-s");
            int other = TestData.NewScout(TestData.Unique("dev"), prefix + "-o");
            ScoutFactory.SaveBundle(null, prefix + "-1", new List<int> { id, other });
            ScoutFactory.SaveBundle(null, prefix + "-2", new List<int> { id });
            Assert.True(ScoutFactory.IsScoutInBundle(id));

            // Bundle -1 keeps the other scout. GetBundle gives null for bundle -2, whose only
            // scout was the one removed.
            ScoutFactory.RemoveScoutFromBundles(id);
            Assert.False(ScoutFactory.IsScoutInBundle(id));
            Assert.True(ScoutFactory.IsScoutInBundle(other));
            Assert.Equal(other.ToString(), ScoutFactory.GetBundle(BundleId(prefix + "-1")).ScoutIds);
            Assert.Null(ScoutFactory.GetBundle(BundleId(prefix + "-2")));
        }

        [Fact]
        public void DeleteBundleRemovesTheBundleAndItsMappings()
        {
            string name = TestData.Unique("bundle");
            int s1 = TestData.NewScout(TestData.Unique("dev"), name + "-1");
            int s2 = TestData.NewScout(TestData.Unique("dev"), name + "-2");
            ScoutFactory.SaveBundle(null, name, new List<int> { s1, s2 });

            // DeleteBundle returns 1, and the checks after it show the name, the scout mappings
            // and the list entry are all gone.
            Assert.Equal(1, ScoutFactory.DeleteBundle(ScoutFactory.GetBundleId(name)));
            Assert.False(ScoutFactory.BundleNameExists(name));
            Assert.False(ScoutFactory.IsScoutInBundle(s1));
            Assert.False(ScoutFactory.IsScoutInBundle(s2));
            Assert.DoesNotContain(ScoutFactory.GetScoutBundles(), b => b.Name == name);
        }
    }
}
