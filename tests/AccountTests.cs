/*
 * Checks AccountFactory's client calls against the database: creating, where a repeated user id
 * still lists one client under its newest name; listing, dropdowns and lookup by id; and deleting
 * and restoring. Every test makes its own user ids and prefixed names and filters results by them,
 * so rows left by other tests or runs don't change the asserts.
 */
using System;
using System.Linq;
using ca.PriveRen.BraleRix.BusinessLogic;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class AccountTests
    {
        [Fact]
        public void CreatedClientIsListedOnceWithItsNewestRow()
        {
            string userId = Guid.NewGuid().ToString();
            string name = "client-" + userId;

            // Both creates return 1 although the user id repeats; the second adds the user's newer
            // row, which the list shows in place of the first.
            Assert.Equal(1, AccountFactory.CreateClient(userId, name));
            Assert.Equal(1, AccountFactory.CreateClient(userId, name + "-renamed"));

            var mine = AccountFactory.GetClients().Where(c => c.UserId == userId).ToList();
            Assert.Single(mine);
            Assert.Equal(name + "-renamed", mine[0].UserName);
        }

        [Fact]
        public void ClientListModelHoldsEachUsersNewestRowOrderedByName()
        {
            string prefix = TestData.Unique("list");
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // Worked case: second is created as -c then -a, so its newest row is -a; the list
            // holds -a (second) then -b (first) by name, and -c is absent.
            AccountFactory.CreateClient(first, prefix + "-b");
            AccountFactory.CreateClient(second, prefix + "-c");
            AccountFactory.CreateClient(second, prefix + "-a");

            var model = AccountFactory.GetClientListModel();
            var mine = model.ClientList.Where(c => c.UserName.StartsWith(prefix)).ToList();
            Assert.False(model.Deleted);
            Assert.Equal(new[] { prefix + "-a", prefix + "-b" }, mine.Select(c => c.UserName));
            Assert.Equal(new[] { second, first }, mine.Select(c => c.UserId));
            Assert.All(mine, c => Assert.False(c.IsDeleted));
        }

        [Fact]
        public void GetClientReadsOneRowByItsId()
        {
            string name = TestData.Unique("one");
            int id = TestData.NewClient(name);
            var client = AccountFactory.GetClient(id);

            Assert.Equal(name, client.UserName);
            Assert.False(client.IsDeleted);
            // An id with no row gives null rather than throwing.
            Assert.Null(AccountFactory.GetClient(-1));
        }

        [Fact]
        public void DropdownListsClientNamesOrderedAndFilteredOnDeleted()
        {
            string prefix = TestData.Unique("drop");
            string deleted = Guid.NewGuid().ToString();
            TestData.NewClient(prefix + "-b");
            TestData.NewClient(prefix + "-a");
            AccountFactory.CreateClient(deleted, prefix + "-c");
            // DeleteClient takes the user id as a Guid; the deleted -c is then left out of the
            // default dropdown and is the only prefixed name in the deleted one.
            AccountFactory.DeleteClient(new Guid(deleted));

            var items = AccountFactory.GetClientsDropdownList().Where(i => i.Text.StartsWith(prefix)).ToList();
            Assert.Equal(new[] { prefix + "-a", prefix + "-b" }, items.Select(i => i.Text));
            // Each item's value is the client name, the same as its text.
            Assert.Equal(items.Select(i => i.Text), items.Select(i => i.Value));
            Assert.Equal(new[] { prefix + "-c" }, AccountFactory.GetClientsDropdownList(true).Where(i => i.Text.StartsWith(prefix)).Select(i => i.Text));
        }

        [Fact]
        public void DeletingAndRestoringAClientMarksEveryRecordOfTheUser()
        {
            Guid userId = Guid.NewGuid();
            string name = TestData.Unique("del");
            AccountFactory.CreateClient(userId.ToString(), name);
            AccountFactory.CreateClient(userId.ToString(), name);

            // Two creates under one user id leave two rows, and delete returns 2, the count of
            // rows it marked.
            Assert.Equal(2, AccountFactory.DeleteClient(userId));
            Assert.DoesNotContain(AccountFactory.GetClients(), c => c.UserId == userId.ToString());
            // Passing true lists deleted clients, and the model's Deleted flag is set.
            var deleted = AccountFactory.GetClientListModel(true);
            Assert.True(deleted.Deleted);
            Assert.True(deleted.ClientList.Single(c => c.UserId == userId.ToString()).IsDeleted);

            // Restoring also returns 2 and moves the user from the deleted listing back to the
            // default one.
            Assert.Equal(2, AccountFactory.UnDeleteClient(userId));
            Assert.False(AccountFactory.GetClients().Single(c => c.UserId == userId.ToString()).IsDeleted);
            Assert.DoesNotContain(AccountFactory.GetClients(true), c => c.UserId == userId.ToString());
        }
    }
}
