using System;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.EditorInput;

using ed = Bricscad.EditorInput.Editor; //Bricscad
using rt = Teigha.Runtime;
using ge = Teigha.Geometry;
using gi = Teigha.GraphicsInterface;
using gs = Teigha.GraphicsSystem;

using bc = Bricscad;
using tc = Teigha.Colors;
using tady = Teigha.DatabaseServices;
using bep = Bricscad.EditorInput;
using AcAttributeTools.ToolMain;


namespace AcAttributeTools
{
#region Attribute am Mittelpunkt der Blockbox zentrieren

    /// <summary>
    /// Blockname mit den Namen der zugehörigen Attribute
    /// </summary>
    [Serializable()]
    public class MovingUnit
    {
        /// <summary>
        /// Block name used as lookup key by getAttributeList; matching is exact and case-sensitive.
        /// </summary>
        string _blockName = "";
        public string BlockName
        {
            get { return this._blockName; }
            set { this._blockName = value; }
        }

        List<string> _attributes = new List<string>();
        public List<string> Attributes
        {
            get { return this._attributes; }
            set { this._attributes = value; }
        }

        public MovingUnit()
        { }

        public MovingUnit(string _bn, List<string> _atts)
        {
            this._blockName = _bn;
            this._attributes = _atts;
        }
    }

    /// <summary>
    /// Serializable settings holding which attributes per block are moved, plus the file the
    /// settings come from.
    /// </summary>
    [Serializable()]
    public class Config
    {
        List<MovingUnit> _movingUnits = new List<MovingUnit>();
        public List<MovingUnit> MovingUnits
        {
            get { return this._movingUnits; }
            set { this._movingUnits = value; }
        }

        string _fileName = "";
        public string FileName
        {
            get { return this._fileName; }
            set { this._fileName = value; }
        }

        public Config()
        { }

        public void changeConfigFile(string _newFileName)
        {
            _fileName = _newFileName;
        }

        /// <summary>
        /// Attributliste zu einem Blocknamen ermitteln
        /// </summary>
        public List<string> getAttributeList(string _blockName)
        {
            
            // Returns the first unit with this block name, so later duplicates are never seen.
            foreach (MovingUnit _s in _movingUnits)
            {
                if (_s.BlockName == _blockName)
                    return _s.Attributes;
            }
            
            // Null, not an empty list, means no entry for this block; callers must check for it.
            return null;
        }
    }

    class BlockRefMoveJig : EntityJig
    {
        Point3d _ActualPoint;

        /// <summary>
        /// Starts from the current insertion point so the first sample at the same spot reports no
        /// change.
        /// </summary>
        public BlockRefMoveJig(BlockReference br)
            : base(br)
        {
            this._ActualPoint = br.Position;
        }

        /// <summary>
        /// Mit dieser Funktion kann der Blockref-Insertpoint verschoben werden
        /// Von der Idee her sollte diese Funktion nur aufgerufen werden, wenn sich Mauspunkt bewegt hat
        /// </summary>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {

            // fragt nach dem aktuellen Eingabepunkt
            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            // Zero and negative responses are refused and 3D input is accepted, so picked points
            // keep their Z value.
            jigOpts.UserInputControls =
                (UserInputControls.Accept3dCoordinates |
                UserInputControls.NoZeroResponseAccepted |
                UserInputControls.NoNegativeResponseAccepted);

            jigOpts.Message =
                "\n" + AcAttributeTools.Resources.Res.edInsertPoint;

            PromptPointResult res = prompts.AcquirePoint(jigOpts);

            if (res.Status == PromptStatus.Cancel)
                return SamplerStatus.Cancel;

            // vergleicht den neuen Punkt mit dem vorgeschlagenem Punkt
            // damit der DrawJig Routine zum aktualisieren der Grafik angestoßen werden kann
            if (this._ActualPoint == res.Value)
                return SamplerStatus.NoChange;
            else
            {
                this._ActualPoint = res.Value;
                return SamplerStatus.OK;
            }
        }

        /// <summary>
        /// DrawEntity kann nicht definiert werden, da dann die
        /// die geometrische Anzeige bei der Verschiebung des Blocks verschwindet
        /// </summary>
        protected override bool Update()
        {
            try
            {
                ((BlockReference)this.Entity).Position = this._ActualPoint;

            }
            // wenn ein Blocknameblock.. xyz ausgewählt wird,
            // stürzt sonst AutoCAD bzw. BricsCAD auf diesen Block-Namen ab.
            catch (System.Exception)
            {
                // Returning false when setting the position throws leaves the jig running without
                // applying the point.
                return false;
            }

            return true;
        }
    }
    #endregion
}
