using System;
using System.IO;
using System.Threading.Tasks;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Xunit;

namespace Data.Tests
{
    [Collection("server")]
    public class RoleCacheTests
    {
        [Fact]
        public void RoleCacheLoadsTheOfficersRoleAndAnUnreadableReplyIsAnError()
        {
            // The cache's blocking load waits on the select's completed event (a timeout here, not a hang).
            var lookup = Task.Run(() => RoleCache.Default.Lookup(1));
            Assert.True(lookup.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Officer", lookup.Result.Key);

            // A reply that can't be read is the event's error, so the event is still raised.
            Assert.NotNull(new SelectCompletedEventArgs(new StringReader("<Role><RoleId>x</RoleId></Role>"), null).Error);
        }
    }
}
