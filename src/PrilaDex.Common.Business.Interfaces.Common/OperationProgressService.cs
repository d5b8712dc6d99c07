using System.Diagnostics;

namespace PrilaDex.Common.Business.Interfaces.Common
{
    /// <summary>
    /// A plain stand-in for the host's progress bar in the work manager (not in the first commit):
    /// each progress shown or closed is written to the program's trace.
    /// </summary>
    public class OperationProgressService : IOperationProgressService
    {
        private string text;
        private double value, minimum, maximum;

        public bool IsOperationInProgress { set => Trace.WriteLine(value ? "started" : "stopped", "Progress"); }

        public string Text { set => text = value; }

        public double Value { set => this.value = value; }

        public double Minimum { set => minimum = value; }

        public double Maximum { set => maximum = value; }

        public void SetProgress()
        {
            Trace.WriteLine($"{text}: {value} ({minimum}-{maximum})", "Progress");
        }

        public void CloseOnIdle(string txt)
        {
            Trace.WriteLine(txt + ": closed", "Progress");
        }
    }
}
