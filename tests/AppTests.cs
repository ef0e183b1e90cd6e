using System;
using System.IO;
using System.Runtime.CompilerServices;
using AccountManagement;
using Android.Host;
using AndroidRSC.Activities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app (AndroidRSC) on the Android stand-in: the launcher stops at LoginActivity's licence check,
    /// and a login screen made without its constructor (behind the check) shows the stored user,
    /// here the demo user.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class AppTests
    {
        [Fact]
        public void LauncherStopsAtTheLicenceCheck()
        {
            using var phone = new Phone();
            Assert.Equal(typeof(LoginActivity), phone.LauncherType());
            var screen = phone.Start(phone.LauncherType());
            Assert.Contains("has stopped", screen);
            Assert.Contains("Unable to instantiate activity", screen);
            Assert.Contains("ServiceStack.LicenseException: This license is invalid", screen);
            Assert.Null(phone.Top);
        }

        [Fact]
        public void LoginScreenBehindTheCheckShowsTheDemoUser()
        {
            var folder = Path.Combine(Path.GetTempPath(), "AppTests-" + Guid.NewGuid().ToString("N"));
            AccountManagerFactory.DataFolder = folder;
            try
            {
                using var phone = new Phone();
                var screen = phone.Start((LoginActivity)RuntimeHelpers.GetUninitializedObject(typeof(LoginActivity)));
                Assert.Null(phone.Crash);
                Assert.Contains("== LoginActivity", screen);
                Assert.Contains("[accountEmailAddress] \"demo\"", screen);
                Assert.Contains("[loginButton]", screen);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
