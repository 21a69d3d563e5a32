using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class TaskProgressViewModel
    {
        public TaskProgressViewModel(CYLAVIO.ProgressBar.ProgressBar progressBar)
        {
            ProgressBar = progressBar;
        }

        public CYLAVIO.ProgressBar.ProgressBar ProgressBar { get; }
        /// <summary>
        /// Runs the tasks one after another on a worker thread; each reads the shared inputs and
        /// leaves its result there under its output key for the tasks after it.
        /// </summary>
        public Task ExecuteTasks(List<TaskInfo> tasks, Dictionary<string, object> inputs)
        {
            return Task.Run(() =>
            {
                foreach (TaskInfo task in tasks)
                {
                    CurrentTask = task.Name;
                    inputs[task.OutputKey] = task.Execute(inputs, (percent, message) =>
                    {
                        Progress = percent;
                        ProgressBar.Value = percent;
                        Message = message;
                    });
                }
                Completed?.Invoke();
            });
        }

        public string CurrentTask { get; private set; }
        public int Progress { get; private set; }
        public string Message { get; private set; }
        public Action Completed { get; set; }
    }

    /// <summary>One step of a long job: its name, its work, the inputs it needs and where its result goes.</summary>
    public class TaskInfo
    {
        public string Name { get; set; }
        public Func<Dictionary<string, object>, Action<int, string>, object> Execute { get; set; }
        public List<string> DependsOn { get; set; }
        public string OutputKey { get; set; }
    }
}
