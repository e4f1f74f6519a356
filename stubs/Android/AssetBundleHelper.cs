// Stand-in for the Java class com.zalvavo.insaneeagles.AssetBundleHelper of the game's Android plug-in.
using System.IO;

namespace com.zalvavo.insaneeagles
{
    public class AssetBundleHelper
    {
        /// <summary>The folder of the downloaded asset bundles ("AssetBundles" in the data folder); it holds none.</summary>
        public string getAssetBundlePath()
        {
            string path = Path.Combine(AndroidData.Folder, "AssetBundles");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
