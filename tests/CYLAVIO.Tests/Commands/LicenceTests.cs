// The licence check of the licensed commands, through the licence code as the program joins it:
// the key that EntryPoint.LicenseKey holds (SCLKEY) and the proxies the commands ask
// (SingletonHolder07814, Tundra). EntryPoint itself can't load under Mono (WPF fields).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CYLAVIO.BRIVOBEX;
using Singletons;
using Xunit;

namespace CYLAVIO.Tests.Commands
{
    public class LicenceTests
    {
        private static readonly Assembly Plugin = typeof(SCLKEY).Assembly;

        /// <summary>Every licence proxy's answer for the key, as a licensed command reads it.</summary>
        private static bool[] ProxyAnswers(SCLKEY key) =>
            new[] { "Singletons.SingletonHolder07814", "Singletons.Tundra" }
                .SelectMany(name => Plugin.GetType(name, true).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                .Select(m => (bool)m.Invoke(null, new object[] { key }))
                .ToArray();

        [Fact]
        public void LicensedCommandsRefuseWithoutAKey()
        {
            // No key (EntryPoint.LicenseKey before the licence flow) and a key the server never confirmed.
            var unconfirmed = (SCLKEY)FormatterServices.GetUninitializedObject(typeof(SCLKEY));
            foreach (SCLKEY key in new[] { null, unconfirmed })
            {
                bool[] answers = ProxyAnswers(key);
                Assert.NotEmpty(answers);
                Assert.All(answers, licensed => Assert.False(licensed));
                // A command's check as written: the proxy's answer compared with its number takes
                // the refusing branch.
                Assert.All(answers, licensed => Assert.True((licensed ? 1 : 0) == ResourceConstants.ReadInt32(227972)));
                // The other forms the commands read the key in.
                Assert.True(string.IsNullOrEmpty(key));
                Assert.True(key == 0);
                Assert.False(key);
            }
            Assert.False(unconfirmed.IsValid || unconfirmed.SnapStatus() || unconfirmed.raster_avail || unconfirmed.getCheckSum());
            Assert.Null(unconfirmed.LicenseStatus(""));
        }
    }
}
