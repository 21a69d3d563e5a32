// The licence check of the licensed commands, through the licence code as the program joins it:
// the key that EntryPoint.LicenseKey holds (SCLKEY) and the proxies the commands ask
// (SingletonHolder07814, Tundra). EntryPoint itself can't load under Mono (WPF fields), so no
// command can be run to its check here; and a new SCLKEY() stops on the hidden signing strings.
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CYLAVIO.BRIVOBEX;
using Xunit;

namespace CYLAVIO.Tests.Commands
{
    public class LicenceTests
    {
        [Fact]
        public void LicensedCommandsRefuseWithoutAConfirmedKey()
        {
            // No key (EntryPoint.LicenseKey before the licence flow) and a key the server never confirmed.
            var key = (SCLKEY)FormatterServices.GetUninitializedObject(typeof(SCLKEY));
            foreach (SCLKEY k in new[] { null, key })
            {
                bool[] answers = new[] { "Singletons.SingletonHolder07814", "Singletons.Tundra" }
                    .SelectMany(name => typeof(SCLKEY).Assembly.GetType(name, true).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    .Select(m => (bool)m.Invoke(null, new object[] { k }))
                    .ToArray();
                Assert.NotEmpty(answers);
                Assert.All(answers, licensed => Assert.False(licensed));
            }
            Assert.False(key.IsValid || key.SnapStatus() || key.raster_avail || key.getCheckSum());
            Assert.Null(key.LicenseStatus(""));
        }
    }
}
