// Tests of the filter expression the point-group filter view model builds.
using CYLAVIO.ViewModels.PG_VMs;
using Xunit;

namespace CYLAVIO.Tests.Views
{
    public class FilterRulesTests
    {
        [Fact]
        public void ConditionsJoinWithTheOperatorNumbersBareTextQuoted()
        {
            var vm = new FilterViewModel();
            Assert.Equal("", vm.FilterString);

            vm.AddCondition();
            vm.AddCondition();
            vm.Conditions[0].Column = "Elevation"; vm.Conditions[0].Operator = ">="; vm.Conditions[0].Value = "12";
            vm.Conditions[1].Column = "Owner"; vm.Conditions[1].Operator = "="; vm.Conditions[1].Value = "O'Brien";
            vm.LogicOperator = "OR";
            Assert.Equal("Elevation >= 12 OR Owner = 'O''Brien'", vm.FilterString);

            vm.RemoveCondition(vm.Conditions[0]);
            Assert.Equal("Owner = 'O''Brien'", vm.FilterString);
        }
    }
}
