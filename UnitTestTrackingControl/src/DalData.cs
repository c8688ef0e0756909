using System;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Database;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Data for the DAL tests, written through the DAL.
    /// </summary>
    public static class DalData
    {
        public static MCamera NewCamera(string name)
        {
            return new MCamera(0, name, "127.0.0.1", "80", "user", "pass", 10, "100", "200", new ushort[] { 1, 0, 1 }, new ushort[] { 1, 2, 3 });
        }

        /// <summary>
        /// Fresh database with camera 1 (preset 1), category 1 holding it, preset groups 1 ("Group1") and 2
        /// in category 1, group-preset rows 1 (index 5) and 3 in group 1, and background.png/thumbnail.png
        /// in the working directory.
        /// </summary>
        public static void Standard()
        {
            TestSupport.FreshDatabase();
            CameraDal.EditCamera(NewCamera("Camera1"), "add");
            CameraDal.EditPreset(1, "abc", "1", "EditPreset", "Preset1");
            CategoryDal.EditCategory(new MCameraCategory(0, "Category1", new[] { 1 }), "add");
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            PresetGroupDal.EditPresetGroup(new PresetGroup(1, "Group1", "#09375a", 0, null, null, 1), "edit",
                new[] { new PresetGroupPreset(1, 5), new PresetGroupPreset(1, 6), new PresetGroupPreset(1, 7) }, out _);
            PresetGroupDal.EditGroupPreset(new PresetGroupPreset(), "remove", 2);
            foreach (string file in new[] { "background.png", "thumbnail.png" })
            {
                using (var bitmap = new Bitmap(4, 4))
                {
                    bitmap.Save(Path.Combine(Environment.CurrentDirectory, file), ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Runs SQL that no DAL method writes or reads, and returns the first value.
        /// </summary>
        public static object Sql(string sql)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            try
            {
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
