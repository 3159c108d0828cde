// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Runtime.ProgressMeter (progress shown on the command line).
using System;

namespace Autodesk.AutoCAD.Runtime
{
    public partial class ProgressMeter : IDisposable
    {
        private int _limit, _pos;
        public void SetLimit(int max) => _limit = max;
        public void Start(string displayString) { _pos = 0; Console.WriteLine(displayString); }
        public void MeterProgress() => _pos++;
        public void Stop() => Console.WriteLine("(" + _pos + "/" + _limit + ")");
        public void Dispose() { }
    }
}
