/*
 * Captures images of the active document's current view with CapturePreviewImage and returns them
 * as BMP bytes or saves them as BMP or JPEG files. For a named block, a temporary reference is
 * inserted and moved so its bounding box starts at the origin. The view is then set to that box,
 * the image is captured and saved, and the reference is erased in a second transaction. Failures
 * are swallowed and reported only as false or an empty array.
 */
using System;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;


namespace AcObjectExtensions
{
	internal static class _ScreenShot
	{
		public enum BildFormat{Jpg,BMP}

		/// <summary>
		/// Returns an empty array when capture yields no bitmap or saving fails; the format is
		/// fixed to BMP.
		/// </summary>
		internal static byte[] dtScreenShotByCurrentView(this Database _db, int PxX, int PxY)
		{
			BildFormat format = BildFormat.BMP;
			Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			byte[] image = new byte[0];
			Bitmap _bit = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
			if (_bit != null)
			{
				try
				{
					if (format == BildFormat.BMP)
					{
						MemoryStream ms = new MemoryStream();
						_bit.Save(ms, ImageFormat.Bmp);
						image = ms.ToArray();
					}
				}
				catch { }
			}
			return image;
		}

		/// <summary>
		/// Any existing target file is deleted first. The result is true only when the save
		/// succeeds, and _Quality is used only for JPEG.
		/// </summary>
		internal static bool dtScreenShotByCurrentView(this Database _db, string TargetFile, int PxX, int PxY, BildFormat _format, int _Quality)
		{
			
			
			Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			bool created = false;

			// Bild aus Ansicht erstellen
			Bitmap _bit = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
			if (_bit != null)
			{
				// vorhandenes Bild löschen falls notwendig
				if (File.Exists(TargetFile))
				{ try { File.Delete(TargetFile); } catch { }; }

				// Speichern und löschen der Bitmap
				try
				{
					if (_format == BildFormat.BMP)
					{
						_bit.Save(TargetFile, ImageFormat.Bmp);
					}
					else
					{
						SaveAsJPEG(TargetFile, _bit, _Quality);
					}
					
					created = true;
					
				}
				catch{}
			}

			return created;
		}


		/// <summary>
		/// The existence check through dtBlockExist may show a message on the editor, depending on
		/// _showMessage.
		/// </summary>
		internal static bool dtBmpFromBlockSaveAs(this Document _doc,Database _db, string BlockName, string Dateiname, int PxX, int PxY,bool _showMessage)
		{
			bool created = false;

			// 1. Prüfe im BlockTable ob Block vorhanden
			if(_db.dtBlockExist(_doc.Editor,BlockName,_showMessage))
			{
				bool dummy = _doc.dtCreateScreenShotFromBlock(_db,BlockName, Dateiname, PxX, PxY);
				if (dummy)
					created = dummy;
			}

			return created;
		}


		/// <summary>
		/// GDI+ reads the Quality encoder parameter on a 0 to 100 scale.
		/// </summary>
		private static void SaveAsJPEG(string path, Bitmap bmp, long quality)
		{
			ImageCodecInfo codecInfo = GetJpegCodec();

			EncoderParameters encoderParameters = new EncoderParameters();
			encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
			bmp.Save(path, codecInfo, encoderParameters);
		}



		/// <summary>
		/// Picks the installed encoder by its MIME type, or null if none matches.
		/// </summary>
		private static ImageCodecInfo GetJpegCodec()
		{
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

			foreach (ImageCodecInfo encoder in encoders)
			{
				if (encoder.MimeType == "image/jpeg")
				{
					return encoder;
				}
			}

			return null;
		}


		private static bool dtCreateScreenShotFromBlock(this Document _doc,Database _db, string BlockName, string TargetFile, int PxX, int PxY)
		{
			// Names containing "*", such as anonymous blocks, are rejected before anything is
			// inserted.
			if(BlockName.Contains("*")) return false;

			bool created = false;
			Point3d _HdExt, _Min, _Max;
			
			// 1. Einfügepunkt im Bild berechnen
			
			_Min = new Point3d();
			_Max = new Point3d();
			var _ed = _doc.Editor;

			_HdExt = new Point3d(0, 0, 0 );
			ObjectId blrfId = ObjectId.Null;

			
			using (Transaction _tr = _db.TransactionManager.StartTransaction())
			{
				using(BlockTableRecord _btr = _db.dtGetBlockTableRecord(_tr, BlockName))
				using (BlockReference _br = _btr.dtInsert(_tr, _HdExt))
				{
					blrfId = _br.ObjectId;
					// 2. Ermittle Boundingbox des Blockbild
					_br.dtGetBoundingBoxFromBlockReference(out _Min, out _Max);
					_ed.Regen();
					// _versatz moves the reference so its bounding box minimum lands at the
					// origin. For example, min (5,2,0) and max (15,8,0) give an offset of
					// (-5,-2,0) and a size of (10,6,0), so the view is centred at (5,3) with width
					// 10 and height 6.
					Vector3d _versatz = new Vector3d(_HdExt.X, _HdExt.Y, _HdExt.Z).Subtract(new Vector3d(_Min.X, _Min.Y, _Min.Z));
					Vector3d _delta = new Vector3d(_Max.X, _Max.Y, _Max.Z).Subtract(new Vector3d(_Min.X, _Min.Y, _Min.Z));


					// 3. Setze Blockreferenz an den Nullpunkt
					_br.UpgradeOpen();
					_Min = _HdExt;
					_br.Position = _br.Position + (_versatz);
					_Max = _Min + (_delta);


					ViewTableRecord _vtr = new ViewTableRecord();
					Point3d _center = _Min + (_Max - _Min) / 2;
					_vtr.CenterPoint = new Point2d(_center.X, _center.Y);
					_vtr.Height = _Max.Y - _Min.Y;
					_vtr.Width = _Max.X - _Min.X;
					_ed.SetCurrentView(_vtr);
				}
				_tr.Commit();
			}

			// The regen after commit shows the moved reference before the preview image is
			// captured.
			_ed.Regen();

			// 4. Erstelle Bild
			Bitmap _bit = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
			if (_bit != null)
			{
				

				// vorhandenes Bild löschen falls notwendig
				if (File.Exists(TargetFile))
				{try {File.Delete(TargetFile);}catch { };} 
				
				// Speichern und löschen der Bitmap
				try
				{
					_bit.Save(TargetFile, ImageFormat.Bmp);
					created = true;

				}
				catch { }

				_bit.Dispose();
			}

			
			// 5. Lösche die Blockreferenz
			if (blrfId != ObjectId.Null) 
			{
				using(Transaction t = _db.TransactionManager.StartTransaction())
				{
					using(BlockReference _br = (BlockReference)t.GetObject(blrfId, OpenMode.ForWrite))
						_br.Erase();
					t.Commit();
				}
			}

			return created;
		}
	}
}
