/*
 * Holds a raster outline, collects the components whose insertion point lies inside it and takes a
 * label from a text placed inside it. TransferDaten then writes that label into one named
 * attribute of each collected component. The check methods must run before TransferDaten, and a
 * later matching text replaces the label.
 */
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;


namespace AcRaumdatenZuBauteil
{
	class RasterPolygon
	{
		private ObjectId _plId;
		private Point3dCollection _Points;

		public Point3dCollection Points
		{
			get { return _Points; }
			set { _Points = value; }
		}
		/// <summary>
		/// Stays null until CheckRaumstempel finds a text inside the outline, and while null
		/// TransferDaten writes nothing.
		/// </summary>
		public string _Bezeichnung;
		/// <summary>
		/// No duplicate check, so a component checked twice is added twice.
		/// </summary>
		public List<Bauteil> _Bauteile = new List<Bauteil>();

		public RasterPolygon(ObjectId _oid, Point3dCollection _pts)
		{
			_plId = _oid;
			_Points = _pts;
		}
		public bool CheckBauteil(Bauteil _bt)
		{
			bool r = false;
			if (_Points.dtPointIsInside(_bt._InsertPoint))
			{
				_Bauteile.Add(_bt);
				r = true;
			}
			return r;
		}
		public bool CheckRaumstempel(RasterText _text)
		{
			bool r = false;
			if (_Points.dtPointIsInside(_text.Position))
			{
				_Bezeichnung = _text.Bezeichnung;
				r = true;
			}
			return r;
		}
		
		public void TransferDaten(Transaction _tr, string _TargetAttribut)
		{
			if (_Bezeichnung != null)
			{
				if (_Bauteile.Count > 0)
				{
					Dictionary<string, string> dicTransfer = new Dictionary<string, string>();					
					// The target tag is upper-cased, so the component attribute dictionary must
					// use upper-case keys; a component without the tag is skipped.
					dicTransfer.Add(_TargetAttribut.ToUpper(),_Bezeichnung);
					
					AttributeReference _ar;
					// The dictionary holds exactly one entry, so the outer loop runs once.
					foreach (KeyValuePair<string, string> kv in dicTransfer)
					{
						foreach (Bauteil bt in _Bauteile)
						{
							if (!bt._Attributes.ContainsKey(kv.Key)) { continue; }
							_ar = (AttributeReference)_tr.GetObject(bt._Attributes[kv.Key], OpenMode.ForWrite);
							_ar.TextString = kv.Value;
							_ar.Close();
						}
					}
				}
			}
		}
	}
}
