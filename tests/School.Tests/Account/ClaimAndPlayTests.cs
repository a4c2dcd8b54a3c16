/*
 * Drives the app through its console commands to check two things: that claiming sets the
 * account's products from its stored claims, and that playing loads its start scenes according to
 * its stored treatments. Each test resets the engine loop and points the app at a new temporary
 * persistent folder. It writes the account's claims and treatments files there, starts the project
 * and signs in as "ann". Claimed then reads the resulting product names back from the project
 * container.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using TalreLin.School.ClaimProducts;
using TalreLin.School.Products;
using UnityEngine;
using VALROVIA.Backend;
using Xunit;
using Zenject;

namespace School.Tests.Account
{
    public class ClaimAndPlayTests
    {
        // Starts the app with a fresh persistent folder holding the account's claims and treatments files (null: no file), signed in.
        private static void Start(string claims, string treatments = null)
        {
            EngineLoop.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "account-" + Guid.NewGuid());
            // The variable is process-wide. xUnit runs the tests of one class one after another,
            // so each test's folder holds until the next Start.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            // The file name ann.json matches the "ann" used by the login command below.
            Write(Path.Combine(dir, "claims"), claims);
            Write(Path.Combine(dir, "treatments"), treatments);
            AppScene.StartProject();
            AppScene.Command(new[] { "login", "ann" });
        }

        private static void Write(string folder, string json)
        {
            // A null leaves out the folder as well as the file.
            if (json == null) return;
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ann.json"), json);
        }

        private static string[] Claimed() =>
            ProjectContext.Instance.Container.Resolve<ProductManager>().Products.Select(p => p.name).ToArray();

        [Fact]
        public void Claim_SetsTheBundlesProductsForTheAccountsClaims()
        {
            // Four claim ids give two product names, and the assertion checks their order too. The
            // next test but one shows that "9" on its own maps to no product.
            Start("[{\"Id\":\"3\"},{\"Id\":\"9\"},{\"Id\":\"x\"},{\"Id\":\"1\"}]");
            AppScene.Command(new[] { "claim" });
            Assert.Equal(new[] { "Coding", "Numbers" }, Claimed());
        }

        [Fact]
        public void Claim_WithoutBackend_ThrowsServiceNotReachable()
        {
            Start(null);
            var error = Assert.Throws<ClaimProductsController.ServiceNotReachableException>(() => AppScene.Command(new[] { "claim" }));
            Assert.IsType<BackendNetworkException>(error.InnerException);
        }

        [Fact]
        public void Claim_OfNoKnownProduct_ThrowsNoProductRegisterAfterSettingNone()
        {
            Start("[{\"Id\":\"9\"}]");
            Assert.Throws<ClaimProductsController.NoProductRegisterException>(() => AppScene.Command(new[] { "claim" }));
            // The products are still set, and end up empty, before the exception is thrown.
            Assert.Empty(Claimed());
        }

        [Theory]
        [InlineData("{\"demo_subscribed\":\"on\"}", "DemoProfileContext,ScDemo")]
        [InlineData("{\"demo_subscribed\":\"off\"}", "ScStart")]
        [InlineData("{\"demo_subscribed\":\"on\",\"demo_completed\":\"on\"}", "ScStart")]
        [InlineData(null, "ScStart")]
        public void Play_LoadsTheDemoOnlyForASubscribedAccountThatHasNotCompletedIt(string treatments, string scenes)
        {
            Start(null, treatments);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Scene loads are reported as "Scene: load <name>" lines on the console. The finally
            // block puts the console back even when play throws, so later tests are not left
            // writing into this buffer.
            Console.SetOut(output);
            try
            {
                AppScene.Command(new[] { "play" });
            }
            finally
            {
                Console.SetOut(console);
            }
            // Substring(12) cuts off the 12-character prefix "Scene: load ". Trim removes the
            // carriage return that Split('\n') leaves behind when lines end in "\r\n".
            var loaded = output.ToString().Split('\n').Where(l => l.StartsWith("Scene: load ")).Select(l => l.Substring(12).Trim());
            // The names are joined with commas in load order, so "DemoProfileContext,ScDemo" means
            // exactly two loads, in that order.
            Assert.Equal(scenes, string.Join(",", loaded));
        }
    }
}
