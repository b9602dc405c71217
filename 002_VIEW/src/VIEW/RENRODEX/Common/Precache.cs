/*
 * Serves assets bundled in the streaming-assets cache folder, using a list of bundled paths read
 * once from the cachelist resource. Zipped assets must first be expanded by the PreUnzip
 * coroutine, which stores the archive's first entry in Cache. Get then reads zipped names from
 * Cache and reads every other name straight from streaming assets. The single instance is built
 * eagerly by the static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

using Debug = UnityEngine.Debug;

namespace VIEW.RENRODEX.Common {
    public sealed class Precache {
        private static Precache instance = new Precache();
        private HashSet<string> precached = new HashSet<string>();
        private string precachePath = Application.streamingAssetsPath +  "/cache";
        
        private Precache() {
			try {
				TextAsset index = Resources.Load<TextAsset>("cachelist");
				if (index) {
				    string temp = index.text;
                    // Each non-empty line is stored with a leading slash, so lookups must use that
                    // form: a line a/b.txt matches IsPrecached("/a/b.txt").
                    string[] cachedFiles = temp.Split(new string[] {"\n", "\r\n"}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in cachedFiles) {
                        precached.Add("/" + s);
                    }
                }
            } catch (Exception e) {
                Debug.LogError("Precache failed");
                Debug.LogException(e);
            }
        }

        public static Precache Instance {
            get {
                return instance;
            }
        }

        private string FileName(string name) {
            string sepeartor = string.Empty;
            if (name[0] != '/') {
                sepeartor = "/";
            }
            return precachePath + sepeartor + name;
        }

        public bool IsPrecached(string assetPath) {
            // True if the path is listed as given or with a .zip suffix added.
            return precached.Contains(assetPath) || precached.Contains(assetPath + ".zip");
        }

        public WWW Get(string name) {
            string zipName = name + ".zip";
            string filename = FileName(name);
            // A zipped asset is read only from its unzipped copy in Cache; if PreUnzip has not
            // stored that copy yet, this logs an error and returns null.
            if (IsPrecached(zipName)) {
                string cachefilename = Cache.Instance.FileName(name);
                if (Storage.Instance.FileExists(cachefilename)) {
                    return Cache.Instance.GetFromCache(name);
                } else {
                    Debug.LogError("All zip files should already have been unzipped by this point.");
                    return null;
                }
            }
            // Any other name, including one that is not listed, is loaded from the
            // streaming-assets path.
            return new WWW(filename);
        }

        private byte[] Unzip(byte[] zipfilecontents) {
            using (MemoryStream memoryStream = new MemoryStream(zipfilecontents))
            using (ZipFile zipFile = new ZipFile(memoryStream))
            foreach (ZipEntry zipEntry in zipFile) {
                using (Stream input = zipFile.GetInputStream(zipEntry))
                using (MemoryStream memoryStream1 = new MemoryStream()) {
                    byte[] buffer = new byte[4096];
                    StreamUtils.Copy(input, memoryStream1, buffer);
                    memoryStream1.Seek(0, SeekOrigin.Begin);

                    long fileSize = memoryStream1.Length;
                    byte[] contents = new byte[fileSize];
                    int bytesToRead = contents.Length;
                    int offset = 0;
                    // Reads the decompressed stream into an array of exactly its length, repeating
                    // until every byte has been filled.
                    do {
                        int bytesRead = memoryStream1.Read(contents, offset, bytesToRead);
                        offset += bytesRead;
                        bytesToRead -= bytesRead;
                    }
                    while (bytesToRead > 0);

                    return contents;
                }
            }
            return null;
        }

        public IEnumerator PreUnzip(string name) {
            string zipName = name + ".zip";
            string cachefilename = Cache.Instance.FileName(name);

            // Runs only when the zip is listed and no unzipped copy exists yet, so calls after a
            // successful one do nothing.
            if (IsPrecached(zipName) && !Storage.Instance.FileExists(cachefilename)) {
                string zipfilename = FileName(name + ".zip");
                WWW www = new WWW(zipfilename);

                // Unity coroutine step: execution resumes once the zip has been loaded from
                // streaming assets.
                yield return www;

                byte[] bytes = Unzip(www.bytes);
                Cache.Instance.Store(name, bytes);
            }
        }
    }
}
