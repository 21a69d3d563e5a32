using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    /// <summary>One step's progress as a worker reports it: which entry of the stack, its step and percentage.</summary>
    public class ProgressUpdate
    {
        public int index;
        public string functionName;
        public int progresspercent;
    }

    /// <summary>One entry of the progress stack: its name and percentage.</summary>
    public class ProgressModel
    {
        public string name;
        public int percentage;
    }

    /// <summary>
    /// Progress of several steps running at once for one drawing, written to the drawing's command
    /// line: each step has an entry (its index) until it is killed.
    /// </summary>
    public class ProgressStack
    {
        private readonly Document doc;
        private readonly string title;
        private readonly Dictionary<int, ProgressModel> entries = new Dictionary<int, ProgressModel>();

        public ProgressStack(Document doc, string title)
        {
            this.doc = doc;
            this.title = title;
        }

        /// <summary>Starts the display: the title goes to the command line, where the progress is written (not in the window).</summary>
        public Task ShowAsync(object window, IProgress<ProgressModel> progress)
        {
            doc.Editor.WriteMessage("\n" + title);
            return Task.CompletedTask;
        }

        /// <summary>Sets the entry's progress (a new entry for an index not yet in the stack) and writes it.</summary>
        public void Report(int index, ProgressModel model)
        {
            entries[index] = model;
            doc.Editor.WriteMessage("\n" + model.name + ": " + model.percentage + "%");
        }

        /// <summary>Takes the entry off the stack.</summary>
        public void Kill(int index) => entries.Remove(index);
    }

    public partial class Tin_Helper
    {
        /// <summary>The surface name a face is tagged with (the second item of its TIN xdata) and the face's lowest and highest Z.</summary>
        static (string tin, double min, double max) tfCheckData(ObjectId faceId, Transaction trans)
        {
            Face face = (Face)trans.GetObject(faceId, OpenMode.ForRead);
            ResultBuffer rb = face.GetXDataForApplication(Settings.XdataApps.xDataTinApp);
            TypedValue[] values = rb == null ? new TypedValue[0] : rb.AsArray();
            string name = values.Length >= 2 ? values[1].Value.ToString() : "";
            double min = double.MaxValue, max = double.MinValue;
            for (short i = 0; i < 3; i++)
            {
                double z = face.GetVertexAt(i).Z;
                min = Math.Min(min, z);
                max = Math.Max(max, z);
            }
            return (name, min, max);
        }
    }
}
