/*
 * Wraps a deserialized tgAward and, at construction, builds one wrapper each for its award info,
 * owner, contractor and bill of quantities. The tree-node and generic-item conversions are both
 * passed on to the position built from the bill of quantities.
 */
using GEABreader.BindingModel;
using GEABreader.GEAB_DA_XML;
using System.Windows.Forms;

namespace GEABreader.Objects
{
    public class Award
    {
        AwardInfo _aInfo;
        AwardOwn _aOwn;
        AwardContractor _aCTR;
        AusschreibungPosition _AwardPosition;
        tgAward _base;

        public AwardInfo AwardInfo
        {
            get { return _aInfo; }
            set { _aInfo = value; }
        }
        public AwardOwn Auftraggeber
        {
            get { return _aOwn; }
            set { _aOwn = value; }
        }
        public AwardContractor Auftragnehmer
        {
            get { return _aCTR; }
            set { _aCTR = value; }
        }
        public AusschreibungPosition AwardPosition
        {
            get { return _AwardPosition; }
            set { _AwardPosition = value; }
        }

        public Award(tgAward _a)
        {
            // The source object must be stored before Intitialize runs, because Intitialize reads
            // all four children from it.
            this._base = _a;
            Intitialize();
        }

        public GenericGaebItem GetAsGenericGaebItem(string _currency)
        {
            // The currency string goes through unchanged.
            return _AwardPosition.GetAsGenericGaebItem(_currency);
        }

        public TreeNode GetAsTreeNode()
        {
            return _AwardPosition.GetAsTreeNode(); ;
        }

        private void Intitialize()
        {
            // Each wrapper receives the matching child of the source award.
            _aInfo = new AwardInfo(this._base.AwardInfo);
            _aOwn = new AwardOwn(this._base.OWN);
            _aCTR = new AwardContractor(this._base.CTR);
            _AwardPosition = new AusschreibungPosition(this._base.BoQ);


        }
    }
}
