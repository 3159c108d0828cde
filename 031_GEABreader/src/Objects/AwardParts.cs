using GEABreader.GEAB_DA_XML;

namespace GEABreader.Objects
{
    /// <summary>
    /// Award data (AwardInfo) of a GAEB file.
    /// </summary>
    public class AwardInfo
    {
        tgAwardInfo _base;

        public AwardInfo(tgAwardInfo _a)
        {
            this._base = _a;
        }
    }

    /// <summary>
    /// Client (Auftraggeber, OWN) of an award.
    /// </summary>
    public class AwardOwn
    {
        tgOWN _base;

        public AwardOwn(tgOWN _o)
        {
            this._base = _o;
        }
    }

    /// <summary>
    /// Contractor (Auftragnehmer, CTR) of an award.
    /// </summary>
    public class AwardContractor
    {
        tgCTR _base;

        public AwardContractor(tgCTR _c)
        {
            this._base = _c;
        }
    }
}
