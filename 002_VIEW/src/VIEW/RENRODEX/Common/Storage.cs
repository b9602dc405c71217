/*
 * Singleton wrapper around the local filesystem. It writes byte arrays as they are, or other
 * objects through BinaryFormatter. It reads files back as bytes, text, deserialized objects or WWW
 * handles, and it lists, sizes, moves, copies and deletes paths. Store retries a failed write up
 * to MAX_CACHE_RETRIES times and asks Cache to evict entries between attempts when the failure is
 * a disk-full error. If the write still fails, it logs according to Priority. Most other helpers
 * catch exceptions, log or ignore them, and return null, 0, false or an empty array instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public sealed class Storage
	{
		private Storage ()
		{
		}

		private static Storage instance = new Storage ();
		public static Storage Instance {
			get {
				return instance;
			}
		}

		public enum Priority {
			MUST_HAVE,
			NICE_TO_HAVE
		}

		/// <summary>
		/// Total number of write attempts in Store, including the first one.
		/// </summary>
		public const int MAX_CACHE_RETRIES = 3;

		/// <summary> Write given file out to storage. </summary>
		/// <param name="name">file path id</param>
		/// <param name="data">actual file data</param>
		public void Store(string name, object data, Priority priority = Priority.MUST_HAVE) {
			// full keeps the classification of the last attempt, so the final log can tell
			// out-of-space apart from other write errors.
			bool success = false, full = false;
			for (int i = 0; i < Storage.MAX_CACHE_RETRIES; ++i) {
				long size = 0;
				// size is the payload length when it was known before the failure, otherwise 0.
				success = TryStore (name, data, out full, out size);
				if (!success) {
					if (full) {
						// With an empty cache nothing can be evicted, so another attempt would
						// fail the same way and the loop stops.
						if (!Cache.Instance.Empty()) {
							// The drive is found from the file path, then reopened by its root
							// name to read free space. For example, a 5 MB payload with 2 MB free
							// asks Cache to evict 3 MB; if free space already covers the size,
							// Evict(0) is called.
							var driveRoot = new System.IO.DriveInfo(name);
							var driveInfo = new DriveInfo(driveRoot.Name);
							var diskSpaceNeeded = size - driveInfo.AvailableFreeSpace;
							if (diskSpaceNeeded > 0) {
								Cache.Instance.Evict (diskSpaceNeeded);
							} else {
								Cache.Instance.Evict (0);
							}
						} else {
							break;
						}
					} else {
						// Errors other than disk-full are not retried.
						Debug.LogError ("STORAGE: could not write file " + name);
						break;
					}
				} else {
					break;
				}
			}
			// MUST_HAVE failures log an error that names the reason; NICE_TO_HAVE failures only
			// log a warning.
			if (!success) {
				if (priority == Priority.MUST_HAVE) {
					if (full) {
						Debug.LogError ("STORAGE: Out of space, cannot write required file: " + name);
					} else {
						Debug.LogError ("STORAGE: Failed to write required file: " + name);
					}
				} else {
					Debug.LogWarning ("STORAGE: Failed to write " + name);
				}
			}
		}

		/** Loads www resource at the given path */
		public WWW LoadWWW(string name) {
			// The WWW request starts on construction and reads the local path through a file URL,
			// so callers must wait for it to finish before using its data.
			string fullPath = "file:///" + name;
			WWW www = new WWW(fullPath);
			return www;
		}

		/** Load file from disk */
		public byte[] LoadBytes(string name) {
			// Returns null after logging when the file cannot be read.
			byte[] data = null;
			try {
				data = File.ReadAllBytes (name);
			} catch {
				Debug.LogError ("STORAGE: could not open file " + name);
			}
			return data;
		}

		/** Loads an object from disk */
		public object LoadObject(string name) {
			object data = null;
			try {
				// FileMode.Open throws for a missing file; the exception is caught and null is
				// returned.
				using (FileStream fs = File.Open(name, FileMode.Open)) {
					BinaryFormatter bf = new BinaryFormatter ();
					data = bf.Deserialize (fs);
				}
			} catch {
				Debug.LogError ("STORAGE: could not open file " + name);
			}
			return data;
		}

		public string LoadText(string name) {
			string data = null;
			try {
				data = File.ReadAllText (name);
			} catch {
				Debug.LogError ("STORAGE: could not open file " + name);
			}
			return data;
		}

		/** Removes a single file from known storage */
		public void Remove(string name) {
			// name may be a file or a directory; a directory is deleted with all its contents.
			try {
				if (File.Exists (name)) {
					File.Delete (name);
				}
				if (Directory.Exists (name)) {
					Directory.Delete (name, true);
				}
			} catch {
				Debug.LogError ("STORAGE: could not remove " + name);
			}
		}

		/// <summary>
		/// After the delete, walks up from the removed path and deletes empty parent directories,
		/// stopping at root.
		/// </summary>
		public void RemoveAndCleanEmptyDirectories(string name, string root) {
			Remove (name);
			RemoveEmptyDirectory (name, root);
		}

		/** Moves file on storage */
		public void Move(string src, string dest) {
			if (System.IO.File.Exists (src) == false) {
				UnityEngine.Debug.LogError ("STORAGE Cannot move file. File not found: " + src);
				return;
			}
			try {
				// Creates the destination's parent directories first; if File.Move throws, for
				// example because dest already exists, the message is logged and src stays in
				// place.
				new FileInfo (dest).Directory.Create ();
				System.IO.File.Move (src, dest);
			} catch(Exception e) {
				UnityEngine.Debug.LogError ("STORAGE: failed to move file " + src + " due to " + e.Message);
			}
		}

		/** Obtains the size of all the contents in directory */
		public long Size (string directory) {
			// A missing directory and any exception during the walk both give 0.
			if (Directory.Exists (directory)) {
				try {
					System.IO.DirectoryInfo dinfo = new DirectoryInfo(directory);
					return DirSize (dinfo);
				} catch (Exception c) {
					Debug.LogError ("STORAGE Exception finding cache size. path: " + directory);
					Debug.LogError (c);
				}
				return 0;
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Recursively sums file lengths in d and all of its subdirectories.
		/// </summary>
		private long DirSize(DirectoryInfo d) {
			long Size = 0;
			// Add file sizes.
			FileInfo[] fis = d.GetFiles();
			foreach (FileInfo fi in fis) {
				Size += fi.Length;
			}
			// Add subdirectory sizes.
			DirectoryInfo[] dis = d.GetDirectories();
			foreach (DirectoryInfo di in dis) {
				Size += DirSize(di);
			}
			return Size;
		}

		/** Lists all the paths relative to the input path that are 
		 * located in storage subdirectories */
		public string[] List (string path, string[] ignoreFolders = null) {
			try {
				if (!Directory.Exists(path))
					return new string[0];
				// Each result is cut after path.Length characters and backslashes become '/'. With
				// path "C:/cache/", "C:/cache/img\a.png" becomes "img/a.png"; without the trailing
				// slash it would become "/img/a.png".
				string[] files = Directory.GetFiles (path, "*.*", SearchOption.AllDirectories);
				int length = path.Length;
				for (int i = 0; i < files.Length; ++i) {
					files [i] = files [i].Substring (length).Replace ('\\', '/');
				}

				// Ignore entries are plain prefix matches on the relative path, so they must use
				// the same separators and leading form. "img" also drops "imgs/x.png".
				if (ignoreFolders != null && ignoreFolders.Length > 0) {
					var validFiles = new List<string> ();
					foreach (var filepath in files) {
						bool hasIgnoredFolder = false;
						foreach (var ignoredFolder in ignoreFolders) {
							if (filepath.StartsWith(ignoredFolder)) {
								hasIgnoredFolder = true;
								break;
							}
						}
						if (hasIgnoredFolder == false) {
							validFiles.Add (filepath);
						}
					}
					files = validFiles.ToArray ();
				}

				return files;
			} catch (Exception c) {
				Debug.LogError ("STORAGE: Exception finding list. path: " + path);
				Debug.LogError (c);
				return new string[0];
			}
		}

		/** Checks existence of file on storage */
		public bool FileExists (string name) {
			return File.Exists (name);
		}

		public bool DirExists(string name) {
			return Directory.Exists (name);
		}

		public DateTime GetLastWriteTime(string name) {
			try {
				// Failure returns default(DateTime), which equals DateTime.MinValue.
				return File.GetLastWriteTime (name);
			} catch (Exception) {
				return new DateTime ();
			}
		}

		public void Touch(string name) {
			try {
				// Errors are ignored, so a missing file is silently left untouched.
				File.SetLastWriteTime (name, System.DateTime.Now);
			} catch (Exception) {
			}
		}

		public long FileSize(string name) {
			try {
				// A missing file makes Length throw, which returns 0.
				FileInfo fi = new FileInfo(name);
				return fi.Length;
			} catch (Exception) {
				return 0;
			}
		}

		/** Copy given source directory to the dest directory with RELATIVE LOCATION */
		public bool DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs) {
			// success collects the recursive results. An exception at this level returns false at
			// once and leaves the files already copied in place.
			bool success = true;
			try {
				// Get the subdirectories for the specified directory.
				DirectoryInfo dir = new DirectoryInfo(sourceDirName);

				if (!dir.Exists) {
					throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
				}

				DirectoryInfo[] dirs = dir.GetDirectories();
				// If the destination directory doesn't exist, create it.
				if (!Directory.Exists(destDirName)) {
					Directory.CreateDirectory(destDirName);
				}

				// Get the files in the directory and copy them to the new location.
				FileInfo[] files = dir.GetFiles();
				foreach (FileInfo file in files) {
					string temppath = Path.Combine(destDirName, file.Name);
					// true overwrites existing files at the destination.
					file.CopyTo(temppath, true);
				}

				// If copying subdirectories, copy them and their contents to new location.
				if (copySubDirs) {
					foreach (DirectoryInfo subdir in dirs) {
						string temppath = Path.Combine(destDirName, subdir.Name);
						// &= marks the whole copy as failed if any subtree fails, but the
						// remaining subdirectories are still copied.
						success &= DirectoryCopy(subdir.FullName, temppath, copySubDirs);
					}
				}
			} catch (Exception e) {
				Debug.LogError (e.Message);
				return false;
			}
			return success;
		}

		/// <summary>
		/// One write attempt with no eviction, retry or logging; the caller gets only the bool.
		/// </summary>
		public bool PreCacheWrite(string name, object data) {
			bool full;
			long size;
			return TryStore (name, data, out full, out size);
		}

		private bool TryStore(string name, object data, out bool full, out long size) {
			bool success = false;
			full = false;
			size = 0;
			try {
				// Parent directories are created first; FileMode.Create truncates an existing
				// file.
				new FileInfo (name).Directory.Create ();
				using (FileStream fs = File.Open (name, FileMode.Create)) {
					if (data is byte[]) {
						byte[] buf = (byte[])data;
						size = buf.Length;
						fs.Write (buf, 0, buf.Length);
					} else {
						// Serializing into memory first makes the size known before anything is
						// written to the file.
						using (MemoryStream ms = new MemoryStream ()) {
							BinaryFormatter bf = new BinaryFormatter ();
							bf.Serialize (ms, data);
							size = ms.Length;
							ms.WriteTo (fs);
						}
					}
				}
				success = true;
			} catch (Exception e) {
				// The exception is classified here so that Store can decide whether eviction might
				// help.
				full = IsDiskFull (e);
				success = false;
			}
			return success;
		}

		private static bool IsDiskFull(Exception ex)
		{
			// The mask keeps the low 16 bits of the HRESULT. For example, 0x80070070 becomes 0x70,
			// which is 112.
			int errorCode = System.Runtime.InteropServices.Marshal.GetHRForException (ex) & ((1 << 16) - 1);
			return errorCode == 39 || errorCode == 112;
		}

		/** Removes empty paths in a given path starting from filename or directory */
		private void RemoveEmptyDirectory(string filename, string rootPath) {
			try {
				// Starts at the parent directory of filename, because filename itself was already
				// removed by the caller.
				var path = System.IO.Path.GetDirectoryName (filename);
				DirectoryInfo currDir = new DirectoryInfo(path);
				DirectoryInfo destDir = new DirectoryInfo(rootPath);

				// Stops at a missing directory, at a non-empty one, or on reaching rootPath, which
				// is never deleted. The FullName comparison is an exact string match, so root must
				// resolve to the same form.
				while (currDir.Exists && currDir.FullName != destDir.FullName) {
					if (currDir.GetFiles().Length > 0 || currDir.GetDirectories().Length > 0) {
						break;
					}
					// Non-recursive delete, which is valid only because the directory was just
					// checked to be empty.
					currDir.Delete ();
					currDir = currDir.Parent;
				}
			} catch {
				Debug.LogError ("STORAGE: could not remove paths" + filename  + " under " + rootPath);
			}
		}

	}
}
