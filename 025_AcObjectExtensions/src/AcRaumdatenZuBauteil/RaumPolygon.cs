/*
 * Models a room outline with its area, its islands (outlines lying fully inside it) and the
 * outlines it is itself an island of. A component or room stamp is assigned when its insertion
 * point lies inside the outline but inside none of the islands. Islands must therefore be
 * registered through AddInsel before CheckBauteil or CheckRaumstempel. TransferDaten then copies
 * stamp attribute values into the components' attributes following a tag mapping.
 */
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;


namespace AcRaumdatenZuBauteil
{
	class RaumPolygon
	{
		private double _area;

		public double Area
		{
			get { return _area; }
		}
		private ObjectId _plId;

		public ObjectId PlId
		{
			get { return _plId; }
			set { _plId = value; }
		}
		private Point3dCollection _Points;

		public Point3dCollection Points
		{
			get { return _Points; }
			set { _Points = value; }
		}
		/// <summary>
		/// Null until the first island is added; HasInseln treats null and empty alike.
		/// </summary>
		private List<RaumPolygon> _Inseln;

		public List<RaumPolygon> Inseln
		{
			get { return _Inseln; }
			set { _Inseln = value; }
		}
		public bool HasInseln
		{
			get { return _Inseln != null && _Inseln.Count > 0; }
		}
		/// <summary>
		/// Reverse links, filled on the island by the containing polygon's AddInsel.
		/// </summary>
		private List<RaumPolygon> _IsInselIn;

		public bool IsInsel
		{
			get { return _IsInselIn != null && _IsInselIn.Count > 0; }
		}
		public Raumstempel _Raumstempel;
		public List<Bauteil> _Bauteile = new List<Bauteil>();

		public RaumPolygon(ObjectId _oid, Point3dCollection _pts, double _Flaeche)
		{
			_area = _Flaeche;
			_plId = _oid;
			_Points = _pts;
		}
		public void AddIsInselForPolygon(RaumPolygon _rp)
		{
			if (!IsInsel)
			{
				_IsInselIn = new List<RaumPolygon>();
			}
			_IsInselIn.Add(_rp);
		}
		/// <summary>
		/// Counts the vertices of _rp inside this outline and registers _rp as an island, in both
		/// directions, only when every vertex is inside. The return value is true when any vertex
		/// is inside, so partial overlap returns true without registering. Example: a four-vertex
		/// outline with three vertices inside gives ii = 3, so it is not an island but the method
		/// returns true. An empty _rp gives false.
		/// </summary>
		public bool AddInsel(RaumPolygon _rp)
		{
			int ii = 0;
			foreach (Point3d p in _rp.Points)
			{
				if (_Points.dtPointIsInside(p))
				{
					ii++;
				}
			}
			if (ii > 0 && ii == _rp.Points.Count)
			{
				if (!HasInseln)
				{
					_Inseln = new List<RaumPolygon>();
				}
				_Inseln.Add(_rp);
				_rp.AddIsInselForPolygon(this);
			}
			return ii > 0;
		}
		/// <summary>
		/// A point inside an island is rejected here even though it lies inside the outer outline.
		/// </summary>
		public bool CheckBauteil(Bauteil _bt)
		{
			bool r = false;
			if (_Points.dtPointIsInside(_bt._InsertPoint))
			{
				if (HasInseln)
				{
					bool b = false;
					foreach (RaumPolygon rp in _Inseln)
					{
						if (rp.Points.dtPointIsInside(_bt._InsertPoint))
						{
							b = true;
							break;
						}
					}
					if (!b)
					{
						_Bauteile.Add(_bt);
						r = true;
					}
				}
				else
				{
					_Bauteile.Add(_bt);
					r = true;
				}
			}
			return r;
		}
		/// <summary>
		/// Same inside-but-not-in-an-island rule; a later matching stamp replaces an earlier one.
		/// </summary>
		public bool CheckRaumstempel(Raumstempel _bt)
		{
			bool r = false;
			if (_Points.dtPointIsInside(_bt._InsertPoint))
			{
				if (HasInseln)
				{
					bool b = false;
					foreach (RaumPolygon rp in _Inseln)
					{
						if (rp.Points.dtPointIsInside(_bt._InsertPoint))
						{
							b = true;
							break;
						}
					}
					if (!b)
					{
						_Raumstempel = _bt;
						r = true;
					}
				}
				else
				{
					_Raumstempel = _bt;
					r = true;
				}
			}
			return r;
		}

		/// <summary>
		/// Transferiert die Daten des Raumstempels an die Bauteile
		/// </summary>
		/// <param name="_tr">Die aktuelle AutoCAD-Transaktion</param>
		/// <param name="_azs">Die Zuordnung der Attribute</param>
		public void TransferDaten(Transaction _tr, List<Attributzuordnung> _azs)
		{
			if (_Raumstempel != null)
			{
				if (_Bauteile.Count > 0)
				{
					Dictionary<string, string> dicTransfer = new Dictionary<string, string>();
					// Source tags are compared case-insensitively. If two mappings share an
					// upper-cased target tag, or one mapping matches two stamp keys,
					// Dictionary.Add throws ArgumentException.
					foreach (Attributzuordnung azs in _azs)
					{
						foreach (KeyValuePair<string, string> rst in _Raumstempel._AttributDaten)
						{
							if (azs.VonAttribut.ToUpper() ==  rst.Key.ToUpper())
							{
								dicTransfer.Add(azs.NachAttribute.ToUpper(), rst.Value);
							}
						}
					}
					AttributeReference _ar;
					foreach (KeyValuePair<string, string> kv in dicTransfer)
					{
						foreach (Bauteil bt in _Bauteile)
						{
							// A component with no attribute with the upper-cased target tag is
							// skipped, so keys in _Attributes must be upper case.
							if (!bt._Attributes.ContainsKey(kv.Key))
							{
								continue;
							}
							_ar = (AttributeReference)_tr.GetObject(bt._Attributes[kv.Key], OpenMode.ForWrite);
							_ar.TextString = kv.Value;
							_ar.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts ascending by area, for example areas 50, 10, 30 become 10, 30, 50. List.Sort does
		/// not keep the order of equal areas.
		/// </summary>
		public static void SortByArea(ref List<RaumPolygon> _rps)
		{
			_rps.Sort((RaumPolygon _p1, RaumPolygon _p2) => { return _p1.Area.CompareTo(_p2.Area); });
		}
	}
}
