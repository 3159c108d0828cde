/*
 * Reads the plot devices, plot style sheets and canonical media names that the current
 * PlotSettingsValidator reports. Each method copies the returned StringCollection into a new
 * List<string>, keeping the same order. The three methods share no state. Only the media list
 * depends on an argument: it is requested for the PlotSettings passed in.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.AutoCAD.DatabaseServices;

/// <summary>
/// all the methods in this class MUST run with the proper lock on the ACAD document!!!!!!!!!
/// </summary>

namespace AcObjectExtensions
{
    static partial class Helper
    {
        static internal List<string> GetPrinters()
        {
            PlotSettingsValidator acPlSetVdr = PlotSettingsValidator.Current;

            StringCollection acDevNamCol;

            // The list is copied element by element, so callers get a generic list they can change
            // without going through the validator.
            acDevNamCol = acPlSetVdr.GetPlotDeviceList();

            List<string> ret = new List<string>();

            for (int i = 0; i < acDevNamCol.Count; i++)
            {
                ret.Add(acDevNamCol[i]);
            }

            return(ret);
        }

        static internal List<string> GetPlotStyleSheets()
        {
            PlotSettingsValidator acPlSetVdr = PlotSettingsValidator.Current;

            StringCollection stys = acPlSetVdr.GetPlotStyleSheetList();

            List<string> ret = new List<string>();

            for (int i = 0; i < stys.Count; i++)
            {
                ret.Add(stys[i]);
            } 

            return (ret);
        }

        static internal List<string> GetCaononicalMediaNames(PlotSettings _ps)
        {
            PlotSettingsValidator acPlSetVdr = PlotSettingsValidator.Current;

            // These are canonical media names as the validator reports them, not localized display
            // names.
            StringCollection acCanMedNamCol = acPlSetVdr.GetCanonicalMediaNameList(_ps);         
            List<string> cmn = new List<string>();
            
            for (int i = 0; i < acCanMedNamCol.Count; i++)
            {
                cmn.Add(acCanMedNamCol[i]);
            }

            return(cmn);
        }
    }
}
