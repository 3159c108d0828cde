/*
 * Reads a stamp block: the base point is the position of the attribute tagged C_NUMBER, the
 * attribute values are read, and the boundary polyline comes from exploding the block.
 */
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace AcRaumdatenZuBauteil
{
	internal class RstObject
	{

		#region Props

		private const string _BaseAttTag = "C_NUMBER";

		private Point3d _BasePoint;

		public Point3d BasePoint
		{
			get { return _BasePoint; }
			set { _BasePoint = value; }
		}
		private Polyline _BoundaryObject;

		public Polyline BoundaryObject
		{
			get { return _BoundaryObject; }
			set { _BoundaryObject = value; }
		}
		private Dictionary<string, string> _Attributes;

		public Dictionary<string, string> Attributes
		{
			get { return _Attributes; }
			set { _Attributes = value; }
		}
		#endregion

		public RstObject(ObjectId _rstId, Transaction _tr)
		{
			BlockReference _block = (BlockReference)_tr.GetObject(_rstId, OpenMode.ForWrite);
			Dictionary<string, object> dic = _block.AttributeCollection.dtGetAttributes(_tr, true);
			AttributeReference _ar;
			// Values are cast to ObjectId here. The loop stops at the first tag that exactly
			// equals C_NUMBER, case-sensitively. Without one, _BasePoint stays at the origin.
			foreach (object oid in dic.Values)
			{
				_ar = (AttributeReference)_tr.GetObject((ObjectId)oid, OpenMode.ForRead);
				if (_ar.Tag == _BaseAttTag)
				{
					_BasePoint = _ar.Position;
					_ar.Close();
					break;
				}
				_ar.Close();
			}
			_Attributes = _block.AttributeCollection.dtGetAttributes(_tr);
			DBObjectCollection _oc = new DBObjectCollection();
			// Explode fills _oc with new objects. Attribute definitions are disposed, and when
			// several polylines come out, the last one becomes the boundary.
			_block.Explode(_oc);
			foreach (DBObject dbo in _oc)
			{
				if (dbo.GetType() == typeof(AttributeDefinition))
				{
					dbo.Dispose();
				}
				else if (dbo.GetType() == typeof(Polyline))
				{
					_BoundaryObject = (Polyline)dbo;
				}
			}
			_block.Close();
		}
	}
}
