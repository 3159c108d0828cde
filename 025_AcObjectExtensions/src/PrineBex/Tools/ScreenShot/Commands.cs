/*
 * Exposes AutoLISP functions that take screenshots of the current view and drive a shared progress
 * meter; each returns false, or does nothing, when mInitialize._IsLizensiert is false. The
 * screenshot functions check the argument count and convert the values. They pass these to
 * Tool.RunTool and return false when the count or a conversion fails. The progress functions share
 * one static ProgressMeter: init replaces any live meter, step advances it, and close stops and
 * disposes it. Because of that sharing, init must come before step and close.
 */
using Autodesk.AutoCAD.Runtime;

using ElroLor.ToolMain;

using System;

namespace PrineBex.Tools.ScreenShot
{
    public class Commands
    {
        [LispFunction("DT-ScreenShotByCurrentJPG")]
        public bool lspScreenShotByCurrentJPG(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs)
        {
            if (!mInitialize._IsLizensiert)
            {
                return false;
            }

            return lspScreenShotByCurrent(_rbargs, AcObjectExtensions._ScreenShot.BildFormat.Jpg);
        }

        [LispFunction("DT-ScreenShotByCurrentBMP")]
        public bool lspScreenShotByCurrentBMP(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs)
        {
            if (!mInitialize._IsLizensiert)
            {
                return false;
            }
            return lspScreenShotByCurrent(_rbargs, AcObjectExtensions._ScreenShot.BildFormat.BMP);
        }

        private bool lspScreenShotByCurrent(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs, AcObjectExtensions._ScreenShot.BildFormat _format)
        {
            // Despite the name, the count must match exactly: JPG needs file name, size and
            // quality, while BMP needs only file name and size.
            int argumentsMinCount = 3;
            if (_format == AcObjectExtensions._ScreenShot.BildFormat.BMP)
            {
                argumentsMinCount = 2;
            }

            var args = _rbargs.AsArray();
            if (args.GetLength(0) != argumentsMinCount)
            {
                return false;
            }

            string targetFileName = "";
            int targetSize = 512;
            // BMP never reads a third argument, so the quality stays 100 for it.
            int targetQuality = 100;
            try
            {
                var typedValue = (Autodesk.AutoCAD.DatabaseServices.TypedValue)args.GetValue(0);
                targetFileName = Convert.ToString(typedValue.Value);

                typedValue = (Autodesk.AutoCAD.DatabaseServices.TypedValue)args.GetValue(1);
                // Convert.ToInt16 rounds real values (512.6 becomes 513) and throws for text that
                // is not a number or values outside ‑32768..32767; the catch turns any such
                // failure into false.
                targetSize = Convert.ToInt16(typedValue.Value);

                if (_format == AcObjectExtensions._ScreenShot.BildFormat.Jpg)
                {
                    typedValue = (Autodesk.AutoCAD.DatabaseServices.TypedValue)args.GetValue(2);
                    targetQuality = Convert.ToInt16(typedValue.Value);
                }
            }
            catch
            {
                return false;
            }

            return Tool.RunTool(_format, targetFileName, targetSize, targetQuality);
        }

        /// <summary>
        /// Static so that the meter lives on between separate LISP calls, which makes it shared by
        /// every instance of this class.
        /// </summary>
        static ProgressMeter _ProgressMeter;

        [LispFunction("DT-ProgressbarInit")]
        public bool lspProgressbarInit(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs)
        {
            if (!mInitialize._IsLizensiert)
            {
                return false;
            }
            // Lisp Argumente
            // 1 Arbeitsstring
            // 2 SchrittGrenze
            int argumentsMinCount = 2;
            var args = _rbargs.AsArray();
            if (args.GetLength(0) != argumentsMinCount)
            {
                return false;
            }

            string arbeitsString = "Work";
            Int32 anzahlSchritte = 32;
            try
            {
                var typedValue = (Autodesk.AutoCAD.DatabaseServices.TypedValue)args.GetValue(0);
                arbeitsString = Convert.ToString(typedValue.Value);

                typedValue = (Autodesk.AutoCAD.DatabaseServices.TypedValue)args.GetValue(1);
                anzahlSchritte = Convert.ToInt32(typedValue.Value);
            }
            catch
            {
                return false;
            }

            // Any meter still running is closed first, so only one meter exists at a time.
            if (_ProgressMeter != null && _ProgressMeter.IsDisposed == false)
            {
                // An empty buffer is passed because close does not read its arguments.
                lspProgressbarClose(new Autodesk.AutoCAD.DatabaseServices.ResultBuffer());
            }

            _ProgressMeter = new ProgressMeter();
            _ProgressMeter.SetLimit(anzahlSchritte);
            _ProgressMeter.Start(arbeitsString);
            return true;
        }

        [LispFunction("DT-ProgressbarStep")]
        public void lspProgressbarStep(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs)
        {
            if (!mInitialize._IsLizensiert)
            {
                return;
            }
            // Without a prior init, or after close, stepping is silently ignored.
            if (_ProgressMeter != null && _ProgressMeter.IsDisposed == false)
            {
                _ProgressMeter.MeterProgress();
            }
        }

        [LispFunction("DT-ProgressbarClose")]
        public void lspProgressbarClose(Autodesk.AutoCAD.DatabaseServices.ResultBuffer _rbargs)
        {
            if (!mInitialize._IsLizensiert)
            {
                return;
            }
            // Close without an active meter does nothing, and clearing the field lets the next
            // init start fresh.
            if (_ProgressMeter != null)
            {
                _ProgressMeter.Stop();
                _ProgressMeter.Dispose();
                _ProgressMeter = null;
            }
        }

    }
}
