// Tests of what the views' view models compute outside WPF.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using CYLAVIO.ProgressBar;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.ViewModels.DataModel_VMs;
using CYLAVIO.ViewModels.Topography_VMs;
using Xunit;

namespace CYLAVIO.Tests.Views
{
    public class ViewModelRulesTests
    {
        [Fact]
        public void PaperSidesFollowTheViewportOrientation()
        {
            var landscape = new DdAlignVM(new List<string>(), new List<string>()) { PaperWidth = 210, PaperHeight = 297, PaperLandscape = true };
            landscape.CalculFormats();
            Assert.Equal(297, landscape.PaperWidth);
            Assert.Equal(210, landscape.PaperHeight);
            Assert.Equal(297.0 / 210.0, landscape.PaperRatio, 9);
            Assert.True(landscape.IsDefined);

            var portrait = new DdAlignVM(new List<string>(), new List<string>()) { PaperWidth = 297, PaperHeight = 210, PaperPortrait = true };
            portrait.CalculFormats();
            Assert.Equal(210, portrait.PaperWidth);
            Assert.Equal(297, portrait.PaperHeight);
        }

        [Fact]
        public void TasksRunInOrderEachReadingTheOutputsBeforeIt()
        {
            var bar = new CYLAVIO.ProgressBar.ProgressBar();
            var vm = new TaskProgressViewModel(bar);
            var inputs = new Dictionary<string, object> { { "start", 2 } };
            var tasks = new List<TaskInfo>
            {
                new TaskInfo { Name = "double", OutputKey = "doubled", Execute = (i, report) => { report(50, "half"); return (int)i["start"] * 2; } },
                new TaskInfo { Name = "add", OutputKey = "sum", DependsOn = new List<string> { "doubled" }, Execute = (i, report) => { report(100, "done"); return (int)i["doubled"] + 1; } },
            };
            bool completed = false;
            vm.Completed = () => completed = true;

            Assert.True(vm.ExecuteTasks(tasks, inputs).Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(4, inputs["doubled"]);
            Assert.Equal(5, inputs["sum"]);
            Assert.Equal(100, bar.Value);
            Assert.Equal("done", vm.Message);
            Assert.Equal("add", vm.CurrentTask);
            Assert.True(completed);
        }

        [Fact]
        public void QueryGrowsFromDoubleClickedFieldsAndValuesAndTellsTheView()
        {
            var vm = new SearchByQuery_VM(new DataTable());
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            vm.AddField("LAYER");
            vm.whereClause += " = ";
            vm.AddGetValues("'ROADS'");
            Assert.Equal("LAYER = 'ROADS'", vm.whereClause);
            Assert.Equal(3, changed.Count);
        }

        [Fact]
        public void ProgressNotifiesOnlyWhenAValueChanges()
        {
            var progress = new ProgressInfo();
            var changed = new List<string>();
            ((INotifyPropertyChanged)progress).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            progress.Completion = 40;
            progress.Completion = 40;
            progress.Message = "Downloading";
            Assert.Equal(new[] { "Completion", "Message" }, changed);
        }
    }
}
