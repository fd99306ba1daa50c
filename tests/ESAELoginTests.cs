/*
 * Tests a login built from process environment settings: each test sets the four ESYS variables,
 * then checks Initialize, the integrated and licensee flags, the connection parameters and the
 * user name read through the private data.
 */
using System;
using BelriVel.EInterfaces;
using Xunit;
namespace BelriVel.ETools.Tests
{
    /// <summary>The login's jobs; the settings are process environment, so they share one class.</summary>
    public unsafe class ESAELoginTests
    {
        /// <summary>
        /// Passing null removes a variable, so an unset user or licensee can be tested; values stay
        /// in the environment for later tests until overwritten here.
        /// </summary>
        private static ESAELogin Login(string user, string licensee, string server, string database)
        {
            Environment.SetEnvironmentVariable("ESYS_USER", user);
            Environment.SetEnvironmentVariable("ESYS_LICENSEE", licensee);
            Environment.SetEnvironmentVariable("ESYS_SERVER", server);
            Environment.SetEnvironmentVariable("ESYS_DATABASE", database);
            return new ESAELogin();
        }

        [Fact]
        public void IntegratedLoginHandsOnUserAndLicensee()
        {
            ESAELogin login = Login(null, "Acme", "db1", "esys");
            Assert.True(login.Initialize());
            Assert.True(login.Initialize());
            Assert.True(login.IsLoginIntegrated());
            Assert.True(login.HasLicensee());
            ESAEConnParams connParams = login.GetESysConnParams();
            Assert.Equal("db1", connParams.Server);
            Assert.Equal("esys", connParams.Database);
            // The private data is read as an EUser; new string stops at the NUL terminator, and
            // with ESYS_USER unset the name is expected to be the process user name.
            Assert.Equal(Environment.UserName, new string(((EUser*)login.GetPrivateData())->Name));
            login.Dispose();
            login.Dispose();
        }

        [Fact]
        public void NamedUserWithoutLicensee()
        {
            using ESAELogin login = Login("clerk", null, null, null);
            Assert.True(login.Initialize());
            Assert.False(login.IsLoginIntegrated());
            Assert.False(login.HasLicensee());
            Assert.Null(login.GetESysConnParams().Server);
            Assert.Equal("clerk", new string(((EUser*)login.GetPrivateData())->Name));
        }

        [Fact]
        public void UserTooLongFailsInitialize()
        {
            using ESAELogin login = Login(new string('u', 32), null, null, null);
            // Thirty-two characters leave no room for the terminating NUL in the 32-char name
            // buffer, so Initialize must fail, and fail again when repeated.
            Assert.False(login.Initialize());
            Assert.False(login.Initialize());
        }
    }
}
