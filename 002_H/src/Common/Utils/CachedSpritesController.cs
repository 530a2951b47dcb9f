/*
 * Loads images from web URLs into sprites through coroutines run on a singleton, with an optional
 * disk cache under the persistent data path. With caching on, a file already at the URL's mapped
 * path is read first. If that file is missing or fails to load, the image is downloaded, passed to
 * the callback and then written to that path. The callback runs only when a texture is obtained,
 * so a failed or rejected URL produces no call at all.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using H.Framework.Utils;

namespace H.Common.Utils
{
    public class CachedSpritesController : Singleton<CachedSpritesController>
    {
        public void GetSprite(string url, UnityAction<Sprite> onSpriteFetched, bool useCache)
        {
            StartCoroutine(FetchSpriteFromUrl(url, onSpriteFetched, useCache));
        }

        private IEnumerator FetchSpriteFromUrl(string url, UnityAction<Sprite> onSpriteFetched, bool useCache)
        {
            // Any URL not beginning with http ends the coroutine silently; the check for http also
            // covers https.
            if (!url.StartsWith("http") && !url.StartsWith("https"))
            {
                yield break;
            }

            // Without caching, the URL itself is kept as the path, and no file is read or written.
            string filePath = useCache ? PrepareLocalPath(url) : url;

            //if there is cached data, use it
            if (useCache && File.Exists(filePath))
            {
                // The file scheme lets WWW read the cached file from disk with the same API used
                // for downloads.
                WWW localDownloadingProcess = new WWW("file://" + filePath);
                yield return localDownloadingProcess;

                // Each read of texture makes a new one, so it is read once.
                Texture2D localTexture = string.IsNullOrEmpty(localDownloadingProcess.error) ? localDownloadingProcess.texture : null;
                if (localTexture != null)
                {
                    Sprite localProfilePicture = CreateSpriteFromTexture(localTexture);
                    onSpriteFetched(localProfilePicture);
                    yield break;
                }
            }

            // Reached on a cache miss, when caching is off, or when the cached file gave no
            // texture.
            WWW downloadingProcess = new WWW(url);
            yield return downloadingProcess;

            Texture2D texture = string.IsNullOrEmpty(downloadingProcess.error) ? downloadingProcess.texture : null;
            if (texture != null)
            {
                Sprite profilePicture = CreateSpriteFromTexture(texture);
                onSpriteFetched(profilePicture);

                if (useCache)
                {
                    // Saving happens after the callback, so the next request for this URL is
                    // served from disk.
                    SaveTextureInLocalData(texture, filePath);
                }
            }
        }

        private string PrepareLocalPath(string url)
        {
            // Strips the scheme, colons and double slashes. For example, an https URL for host h,
            // file p.jpg and query ?v=2 becomes h/p.jpg?v=2 at this point.
            string filePath = url.Replace("https", string.Empty).Replace("http", string.Empty).Replace(":", string.Empty).Replace("//", string.Empty);

            int queryIndex = filePath.LastIndexOf("?");
            if(queryIndex > 0)
            {
                // Cutting the query maps URLs that differ only in their query string to the same
                // cache file, so h/p.jpg?v=2 becomes h/p.jpg.
                filePath = filePath.Substring(0, queryIndex);
            }

            filePath = Application.persistentDataPath + "/DorraniaCache/" + filePath;

            return filePath;
        }

        private Sprite CreateSpriteFromTexture(Texture2D texture)
        {
            // Uses the whole texture with its pivot at the center.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        private void SaveTextureInLocalData(Texture2D texture, string path)
        {
            // Creates each parent directory in turn and stops before the last segment, which is
            // the file name.
            string[] dirs = path.Split('/');

            string checkPath = dirs[0];
            for (int i = 1; i < dirs.Length - 1; i++)
            {
                checkPath += "/" + dirs[i];
                if (!Directory.Exists(checkPath))
                {
                    Directory.CreateDirectory(checkPath);
                }
            }

            byte[] bytes;
            // JPEG encoding is chosen when the path contains .jpg or jpeg; any other path is saved
            // as PNG.
            if (path.Contains(".jpg") || path.Contains("jpeg"))
            {
                bytes = texture.EncodeToJPG();
            }
            else
            {
                bytes = texture.EncodeToPNG();
            }

            File.WriteAllBytes(path, bytes);
        }
    }
}
