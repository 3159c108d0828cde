using AcObjectExtensions.StatusDialog;

namespace acMain
{
    class acMain : AcXRefLayerFromMaster.ToolMain.mInitialize
    {
        protected static StatusWindow _StatusDialog;
    }
}
