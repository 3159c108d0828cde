/*
 * Value records for rooms and their ring data. Copying a Raum copies only the reference to its
 * Ringdaten list, so both copies share and edit the same list.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace ElroLor.Tools.Ringleitung
{
	internal struct Raum
	{
		public string RaumNummer;

		public List<Ringdaten> Ringdaten;

		public Point3d Position;

		public Type Typ;
	}
	internal struct Ringdaten
	{
		public string Gruppe;

		public int Anzahl;

		public int Adresse;

		public int Position;

		public string Raumnummer;

		public string Bezeichnung;

		public string Haus;

		public string Symbol;

		public string Symbolname;

		public Dictionary<string, string> _AdditionalAttributes;
	}
}
