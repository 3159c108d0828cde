using GEABreader.GEAB_DA_XML;

namespace GEABreader.Objects
{
    /// <summary>
    /// Project data of a GAEB file (PrjInfo).
    /// </summary>
    public class ProjectInfo
    {
        tgPrjInfo _base;

        public ProjectInfo(tgPrjInfo _p)
        {
            this._base = _p;
        }

        /// <summary>
        /// Currency label (CurLbl), e.g. "Euro".
        /// </summary>
        public string WährungBezeichnung
        {
            get { return _base.CurLbl; }
        }
    }
}
