// Stand-in for Unity's AssetBundleManager sample (namespace AssetBundles): reads bundles from a local folder
// that stands for the asset host. Nothing is downloaded. Not Unity's code.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>Base of the load operations: an IEnumerator for StartCoroutine that finishes after one frame.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        int mSteps;
        bool mDone;

        public object Current { get { return null; } }
        public bool MoveNext()
        {
            if (mDone) return false;
            if (mSteps++ == 0) return true;
            Finish();
            mDone = true;
            return false;
        }
        public void Reset() { }
        public bool IsDone() { return mDone; }
        protected virtual void Finish() { }
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        /// <summary>The local folder that holds the bundles.</summary>
        public string Folder { get; private set; }
        internal AssetBundleLoadManifestOperation(string folder) { Folder = folder; }
    }

    /// <summary>Loads one asset: the file &lt;folder&gt;/&lt;bundle&gt;/&lt;asset&gt;.png (blank art).</summary>
    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly string mFile, mAssetName;
        readonly Type mType;
        UnityEngine.Object mAsset;

        internal AssetBundleLoadAssetOperation(string folder, string bundleName, string assetName, Type type)
        {
            mAssetName = assetName;
            mType = type;
            if (folder != null) mFile = Path.Combine(folder, bundleName, assetName + ".png");
        }

        protected override void Finish()
        {
            if (mFile == null || !File.Exists(mFile)) return;
            if (mType == typeof(Sprite)) mAsset = Sprite.Create(mAssetName);
            else if (mType == typeof(Texture2D) || mType == typeof(Texture)) { mAsset = new Texture2D(1, 1); mAsset.name = mAssetName; }
        }

        /// <summary>The loaded asset; null before it is done or when the asset does not exist.</summary>
        public T GetAsset<T>() where T : UnityEngine.Object { return mAsset as T; }
    }

    public static class AssetBundleManager
    {
        static string mSourceURL;
        static string mFolder;

        /// <summary>Host setting, not the sample's API: the local folder standing for the asset host root
        /// "http://asset-host.example/". When null, the environment variable ASSET_HOST_DIR is used.</summary>
        public static string HostDir { get; set; }

        public static string BaseDownloadingURL { get { return mSourceURL; } }

        public static void SetSourceAssetBundleURL(string url)
        {
            mSourceURL = url.EndsWith("/") ? url : url + "/";
        }

        /// <summary>The local folder the source URL maps to: its path below the host, under the host folder.
        /// Null when no host folder is set.</summary>
        public static string LocalFolder()
        {
            string root = HostDir ?? Environment.GetEnvironmentVariable("ASSET_HOST_DIR");
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(mSourceURL)) return null;
            Uri uri;
            string below = Uri.TryCreate(mSourceURL, UriKind.Absolute, out uri)
                ? Uri.UnescapeDataString(uri.AbsolutePath) : mSourceURL;
            return Path.Combine(root, below.TrimStart('/'));
        }

        /// <summary>Null when the folder for the source URL does not exist (nothing to load).</summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            string folder = LocalFolder();
            if (folder == null || !Directory.Exists(folder))
            {
                Debug.Log("[AssetBundles] no asset host folder for " + mSourceURL + (folder == null ? " (ASSET_HOST_DIR unset)" : " (" + folder + " missing)"));
                mFolder = null;
                return null;
            }
            mFolder = folder;
            return new AssetBundleLoadManifestOperation(folder);
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperation(mFolder, assetBundleName, assetName, type);
        }
    }
}
