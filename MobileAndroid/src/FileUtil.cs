using System.IO;
using Android.Content;

namespace Mobile.Android
{
    public static class FileUtil
    {
        /// <summary>
        /// Deletes the PDF documents (discharge summaries, reference material) the app saved in its
        /// cache while showing them, so none stays on the phone after the session.
        /// </summary>
        public static void DeleteDorvoraPDFs(Context context)
        {
            foreach (var file in Directory.GetFiles(context.CacheDir.AbsolutePath, "*.pdf"))
                File.Delete(file);
        }
    }
}
