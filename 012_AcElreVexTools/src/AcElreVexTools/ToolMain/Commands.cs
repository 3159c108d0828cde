// Namespace um AutoCAD zu laden
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.Windows;
using Autodesk.AutoCAD.Windows;

// Ziel Assembly Name ändern
[assembly: CommandClass(typeof(AcElreVexTools.ToolMain.Commands))]
[assembly: CommandClass(typeof(AcElreVexTools.HöhenKote))]
[assembly: CommandClass(typeof(AcElreVexTools.Plot))]

namespace AcElreVexTools.ToolMain
{
    /// <summary>
    /// Command entry points registered through the assembly-level CommandClass attribute. Each
    /// method passes straight to a static helper. The string in each CommandMethod attribute is the
    /// name typed at the command line, which can differ from the method name, as with "RBEZtoTür"
    /// and "LFdelete".
    /// </summary>
    public class Commands
    {
        [CommandMethod("Unregister-ElreVexTools")]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }

        public void LizenzInfo()
        {
            AcElreVexTools.PrisaLor.License.showLicenseInfo("AcElreVexTools");
        } 

        #region HandleNearNullObjects
        [CommandMethod("RemoveNearNullObjects")]
        public void cmdCommand()
        {
            HandleNearNullObjects.RemoveNearNullObjects();
        }
        #endregion

        #region Batchtool
        /// <summary>
        /// Runs the batch tool only when mInitialize._IsLizensiert is true and returns right after.
        /// Otherwise it shows the licence error for AcElreVexTools.
        /// </summary>
        public void cmdBatchCommand()
        {
            if (mInitialize._IsLizensiert)
            {
                BatchTool.RunToolBatch(false);
                return;
            }
            AcElreVexTools.PrisaLor.License.showLicenseError("AcElreVexTools");
        }

        #endregion

        #region ToolMain
        /// <summary>
        /// Starts the room-to-door designation copy in Tool.RbezToTuer, which handles its own
        /// prompts and transaction.
        /// </summary>
        [CommandMethod("RBEZtoTür")]
        public void RBEZtoTür()
        {
            Tool.RbezToTuer();
        } 
        #endregion

        #region Blockunlock
        /// <summary>
        /// Block.UnlockAll sets every non-explodable ordinary block definition to explodable and
        /// prints the count.
        /// </summary>
        [CommandMethod("BLKUNLOCK")]
        public void BLKUNLOCK()
        {
            Block.UnlockAll();
        } 
        #endregion

        #region Plot Transparance

        [CommandMethod("PLOTSETTRANSPARANCY")]
        public void PLOTSETTRANSPARANCY()
        {
            Plot.SetTransparancyToAllLayouts();
        } 
        #endregion

        #region Plot Set LineWeight
        [CommandMethod("PLOTSETLINEWEIGTH")]
        public void PLOTSETLINEWEIGTH()
        {
            Plot.SetPlotWithLineWeigthToAllLayouts();
        } 
        #endregion

        #region Layer Filter
        /// <summary>
        /// The three layer filter commands call into mLayerFilter, whose methods run _myInit
        /// themselves before reading mInitialize._db.
        /// </summary>
        [CommandMethod("LFSetCurrent")]
        public void DTLFSETCURRENT()
        {
            mLayerFilter.SetCurrent();
        }        
        
        [CommandMethod("LFdelete")]
        public void DTLFDELETE()
        {
            mLayerFilter.Delete();
        }

        [CommandMethod("LFLISTE")]
        public void DTLFLISTE()
        {
            mLayerFilter.Liste();
        } 
        #endregion

        #region RaumTürStempel

        /// <summary>
        /// Exposed to AutoLISP as OverruleDuplexLinks. The ResultBuffer arguments are passed
        /// unchanged, and the helper's bool becomes the LISP result.
        /// </summary>
        [LispFunction("OverruleDuplexLinks")]
        public static bool CheckDuplexFieldLinks(ResultBuffer args)
        {
            return Raumstempel_Overrule.CheckDuplexFieldLinks(args);
        }

        /// <summary>
        /// Calls mReset on the single RST_Overrule instance obtained through GetInstance.
        /// </summary>
        [CommandMethod("ClearDuplexLinks")]
        public static void ResetBlockShowing()
        {
            RST_Overrule.GetInstance.mReset();
        } 
        #endregion

        #region Kotentext
        [CommandMethod("KOTENTEXTUPDATE")]
        public void KOTENTEXTUPDATE()
        {
            HöhenKote.UpdateHöhenKote();
        } 
        #endregion
    }
}
