/*
 * Keeps one DBContainer context shared by the whole process, built on the first getDBModel call
 * and replaced by refreshDBModel. updateModel saves every pending change in that shared context.
 * The class also builds update and uploader URLs from fixed path pieces, and strips reserved
 * characters from path strings.
 */
using System;

namespace DBModel
{
    public class DB
    {
        /// <summary>
        /// Shared by every caller; entities loaded through one instance stay tied to it, so
        /// replacing it separates them from the new context.
        /// </summary>
        private static DBContainer _dbModel = null;
        private static string _rootPath = "http://updates.example/";
        private static string _relativeUploaderPath = "uploader/WebUploader.aspx";
        private static string _relativeUpdatePath = "files";
        static DBContainer initDBModel()
        {
            return new DBContainer();
        }
        public static string getRootPath()
        {
            return _rootPath;
        }
        public static string getRelativeUpdatePath()
        {
            return _relativeUpdatePath;
        }
        public static string getAbsoluteUpdatePath()
        {
            return _rootPath + _relativeUpdatePath;
        }
        public static string getAbsoluteUploaderPath()
        {
            return _rootPath + "/"+ _relativeUploaderPath;
        }
        public static void disposeDBModels()
        {
            if (_dbModel != null) _dbModel.Dispose();
        }
        public static DBContainer getDBModel()
        {
            // Lazy creation; until this runs, _dbModel is null.
            if (_dbModel == null)
                _dbModel = initDBModel();
            return _dbModel;
        }
        public static bool updateModel()
        {
            try
            {
                _dbModel.ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Added);
                _dbModel.ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Modified);
                _dbModel.ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Deleted);
                _dbModel.ObjectStateManager.GetObjectStateEntries(System.Data.EntityState.Unchanged);

                // Saves all pending changes in the shared context, not only those of one entity.
                // If no context exists yet, the null access lands in the catch.
                _dbModel.SaveChanges();
                return true;
            }
            catch (Exception _ex)
            {
                // Any failure is logged and reported as false instead of being thrown to the
                // caller.
                Logger.writeError(_ex);
                return false;
            }
        }
        /// <summary>
        /// Setzt das DB-Model zurück
        /// </summary>
        public static void refreshDBModel()
        {
            // The old context is disposed before being replaced, so its connection is released.
            disposeDBModels();
            _dbModel = initDBModel();
        }
        /// <summary>
        /// My Model filtert die Pfade
        /// </summary>
        public static string filterPath(string _path)
        {
            // Null input throws here. Removes \ / : * " > < |, so "a/b:c" becomes "abc".
            _path = _path.Replace("\\", "");
            _path = _path.Replace("/", "");
            _path = _path.Replace(":", "");
            _path = _path.Replace("*", "");
            _path = _path.Replace("\"", "");
            _path = _path.Replace(">", "");
            _path = _path.Replace("<", "");
            _path = _path.Replace("|", "");
            return _path;
        }

    }
}
