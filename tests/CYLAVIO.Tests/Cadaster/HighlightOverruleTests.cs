// MyHLOn and MyHLOff: the cadaster's highlight overrule is registered for lines and circles in
// the host stand-in's overrule registry, and removed again.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYLAVIO.Commands;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Xunit;

namespace CYLAVIO.Tests.Cadaster
{
    public class HighlightOverruleTests
    {
        [Fact]
        public void MyHLOnRegistersTheOverruleForLinesAndCirclesAndMyHLOffRemovesIt()
        {
            var registered = (List<KeyValuePair<RXClass, Overrule>>)typeof(Overrule).GetField("registered", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            Cadaster_Commands.TurnOnMyHighlight();
            Assert.Equal(new[] { RXClass.GetClass(typeof(Line)), RXClass.GetClass(typeof(Circle)) },
                registered.Where(e => e.Value is MyHighlightOverrule).Select(e => e.Key));
            Assert.True(Overrule.Overruling);

            Cadaster_Commands.TurnOffMyHighlight();
            Assert.DoesNotContain(registered, e => e.Value is MyHighlightOverrule);
            Assert.False(Overrule.Overruling);
        }
    }
}
