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

            Assert.Equal(1, AccountFactory.CreateClient(userId, name));
            Assert.Equal(1, AccountFactory.CreateClient(userId, name + "-renamed"));

            var mine = AccountFactory.GetClients().Where(c => c.UserId == userId).ToList();
            Assert.Single(mine);
            Assert.Equal(name + "-renamed", mine[0].UserName);
        }
    }
}
