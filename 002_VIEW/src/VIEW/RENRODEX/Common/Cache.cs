/*
 * Keeps a singleton on-disk cache under persistentDataPath/cache, stored through Storage, and
 * publishes its path, size and limit as Globals variables. Eviction order is a linked list sorted
 * so the front node goes first, paired with a filename-to-node dictionary for direct lookup.
 * Store, Use, Move and RemoveRaw must keep the list and the dictionary in step. Files whose name,
 * extension or folder matches the special lists sort after plain files, and within a group older
 * times come first. Storing a file, changing cache.limit in Globals and the startup rebuild from
 * disk all trim the cache back under the limit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System;

using UnityEngine;
using UnityEngine.Networking;

using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
	public sealed class Cache {
		private static Cache instance = new Cache ();

		// Class just represents all of the data that we need to save in our cache
		[Serializable]
		private class MetaData : IComparable {

			// Metadata for us to track so that in some situations atleast
			// we don't remove things that we don't wanna remove
			public bool specialFile = false;
			/// <summary>
			/// Priority levels in decreasing weight: name prefix, then extension, then containing
			/// folder.
			/// </summary>
			public bool specialType = false;
			public bool specialFolder = false;

			/// <summary>
			/// The first flag on which the two sides differ decides the result, and the side with
			/// the flag compares greater, so it sorts later and is evicted later. Example:
			/// "avatars.png" (specialFile) against "x.json" (specialType) gives 1, because
			/// specialFile is checked first. When both have specialFile, the result is 0 and the
			/// later flags are not looked at.
			/// </summary>
			public int CompareTo(object obj) {
				MetaData rhs = obj as MetaData;

				if(specialFile && rhs.specialFile) {
					return 0;

				}
				if(specialFile && !rhs.specialFile) {
					return 1;
				}
				if(!specialFile && rhs.specialFile) {
					return -1;
				}

				if(specialType && rhs.specialType) {
					return 0;

				}
				if(specialType && !rhs.specialType) {
					return 1;
				}
				if(!specialType && rhs.specialType) {
					return -1;
				}

				if(specialFolder && rhs.specialFolder) {
					return 0;

				}
				if(specialFolder && !rhs.specialFolder) {
					return 1;
				}
				if(!specialFolder && rhs.specialFolder) {
					return -1;
				}

				return 0;
			}
		}
		/// <summary>
		/// Compared with StartsWith against the bare file name, so "avatars_big.png" counts as
		/// special.
		/// </summary>
		private string[] SpecialFileNames =  new string[] {"avatars", "manifest", "variations"}; // Please lowercase
		/// <summary>
		/// Compared for exact equality with Path.GetExtension, which includes the leading dot.
		/// </summary>
		private string[] SpecialFileTypes =  new string[] {".unity3d", ".json"}; // Please lowercase
		/// <summary>
		/// Matched with EndsWith on the directory path, so any folder whose path ends in "config"
		/// qualifies.
		/// </summary>
		private string[] SpecialFolders =  new string[] {"config"}; // Please lowercase

		/// <summary>
		/// Globals keys. Setting CACHE_LIMIT from elsewhere fires the listener added in the
		/// constructor, which trims the cache immediately.
		/// </summary>
		public const string CACHE_LIMIT = "cache.limit";
		public const string CACHE_SIZE = "cache.size";

		private class Evictable : IComparable {
			public MetaData metaData;
			public string filename;
			public DateTime time;

			/// <summary>
			/// Ties in priority fall back to time, oldest first, so within a group the least
			/// recently used file is at the front.
			/// </summary>
			public int CompareTo(object obj) {
				Evictable rhs = obj as Evictable;
				int i = metaData.CompareTo(rhs.metaData);
				if(i==0) {
					return time.CompareTo(rhs.time);
				}
				return i;
			}
		}

		// We wanna maintain a sorted list and a lookup
		private LinkedList<Evictable> evictables = new LinkedList<Evictable>();
		/// <summary>
		/// Maps each full cache path to its node in evictables, so a file's node can be found and
		/// unlinked without walking the list.
		/// </summary>
		private Dictionary<string, LinkedListNode<Evictable>> nodes = new Dictionary<string, LinkedListNode<Evictable>>();

		/// <summary>
		/// The order matters: cache.path must exist before FileName is used, and Limit must be set
		/// before BuildEvictionPriority enforces it.
		/// </summary>
		private Cache() {
			// This is our cache path
			Globals.Instance.Set("cache.path", UnityEngine.Application.persistentDataPath + "/cache");

			// We want to show the complete string
			Globals.Instance.Set("cache", new Globals.CompositeVariable(ToString));

			// 1,000,000,000 bytes.
			Limit = 1000000000L; // 1Gb

			Globals.Instance.AddListener<long>(CACHE_LIMIT, EnforceLimit);

			BuildEvictionPriority();
		}
		public static Cache Instance {
			get {
				return instance;
			}
		}

		public void Store(string name, byte[] data) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return;
			}
			if (string.IsNullOrEmpty (name)) {
				Debug.LogError ("CACHE Please provide an asset name (path) to the caching service");
				return;
			}
			if (data == null) {
				Debug.LogError ("CACHE Please provide non-null data to the caching service");
				return;
			}
			if(name.Contains("?")) {
				Debug.LogError ("CACHE Can't store stuff with params, probably");
				return;
			}
			// We wanna get rid of the old version (to fix the time wuth move)
			string fileName = FileName(name);
			// An older copy is dropped first, so its size is not counted twice and its node is
			// re-added with the current time.
			if(nodes.ContainsKey(fileName)) {
				RemoveRaw(fileName);
			}
			Storage.Instance.Remove(fileName);

			Storage.Instance.Store(fileName, data, Storage.Priority.NICE_TO_HAVE);

			// Only a file that Storage really wrote enters the eviction order.
			if(Storage.Instance.FileExists(fileName)) {
				// WE got the file in the cache. Now add it to
				// our priority thing
				MetaData md = GetMetaData(fileName);

				LinkedListNode<Evictable> added = new LinkedListNode<Evictable>(new Evictable { metaData = md, time = DateTime.Now, filename = fileName });

				AddNode(added);

			}
			// Update our cache size
			Size += Storage.Instance.FileSize(fileName);

			// Because the new file carries the newest time in its group, older peers and lower
			// groups are evicted before it.
			EnforceLimit(Instance.Limit);

		}
		public void Store(string name, UnityEngine.WWW www) {
			Store(name, www.bytes);

		}
		/// <summary>
		/// Precached names count as cached without any disk check.
		/// </summary>
		public bool IsCached(string name) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return false;
			}
			if(Precache.Instance.IsPrecached(name)) {
				return true;
			}

			string fileName = FileName(name);
			return Storage.Instance.FileExists(fileName);
		}
		public UnityEngine.WWW Get(string name) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return null;
			}

			if(Precache.Instance.IsPrecached(name)) {
				return Precache.Instance.Get(name);
			}

			return GetFromCache(name);
		}
		/// <summary>
		/// Skips both the UseCache flag and the precache lookup. Use moves the entry to its new
		/// recency position before the file is loaded.
		/// </summary>
		public UnityEngine.WWW GetFromCache(string name) {

			string fileName = FileName(name);
			// Update the last rank when fetching
			Use(fileName);
			return Storage.Instance.LoadWWW(fileName);
		}
		/// <summary>
		/// Unlike GetFromCache, this does not call Use, so reading text leaves the eviction order
		/// unchanged.
		/// </summary>
		public string ReadAllText(string name) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return null;
			}

			string fileName = FileName(name);
			return Storage.Instance.LoadText(fileName);
		}

		/// <summary>
		/// Deletes the whole cache directory and resets the size and both structures together, so
		/// they stay consistent.
		/// </summary>
		public void Clear() {
			Debug.LogWarning ("CACHE: Clearing the cache! Be careful :-)");
			Storage.Instance.Remove(Globals.Instance.Get<string>("cache.path"));

			Size = 0;

			evictables.Clear();
			nodes.Clear();


		}

		public void Remove(string name) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return;
			}

			string fileName = FileName(name);

			RemoveRaw(fileName);

		}
	

		/// <summary>
		/// Size is reduced and the file removed before the node lookup. A name missing from nodes
		/// then throws KeyNotFoundException, which is caught and logged, with the disk and size
		/// already updated.
		/// </summary>
		public void RemoveRaw(string filename) {

			try {
				Size -= Storage.Instance.FileSize(filename);
				Storage.Instance.Remove(filename);

				LinkedListNode<Evictable> node = nodes[filename];
				evictables.Remove(node);

				nodes.Remove(filename);
			} catch (Exception e) {
				Debug.LogError ("CACHE: Failed to remove: " + filename + " " + e.Message);
			}

		}
		/// <summary>
		/// The node keeps its place and time in the order; only its filename and dictionary key
		/// change to the destination.
		/// </summary>
		public void Move(string src, string dest) {
			try {

				if(!Globals.Instance.Get<bool>("env.UseCache")) {
					return;
				}

				string fileNameSrc = FileName(src);
				string fileNameDest = FileName(dest);

				Storage.Instance.Move(fileNameSrc, fileNameDest);

				if(Storage.Instance.FileExists(fileNameDest)) {

					LinkedListNode<Evictable> node = nodes[fileNameSrc];

					nodes.Remove(fileNameSrc);

					node.Value.filename = fileNameDest;

					nodes.Add(fileNameDest, node);
				}

			} catch (Exception e) {
				Debug.LogError ("CACHE: Failed to move: " + src + " " + e.Message);
			}

		}

		public string[] List(string[] ignoreFolders = null) {
			if(!Globals.Instance.Get<bool>("env.UseCache")) {
				return new string[0];
			}
			return Storage.Instance.List(Globals.Instance.Get<string>("cache.path"), ignoreFolders);
		}

		/// <summary>
		/// Joins name to the cache path with exactly one slash: "a/b.ogg" and "/a/b.ogg" both give
		/// cache.path + "/a/b.ogg".
		/// </summary>
		public string FileName(string name) {

			string slash = string.Empty;
			if(name[0] != '/') {
				slash = "/";
			}

			return Globals.Instance.Get<string>("cache.path") + slash + name;
		}

		/// <summary>
		/// True when the cache directory does not exist at all.
		/// </summary>
		public bool Empty() {
			return Storage.Instance.DirExists(Globals.Instance.Get<string>("cache.path")) == false;
		}

		/// <summary>
		/// size is the number of bytes to free. With Size 1,300 and size 300 the target is 1,000,
		/// and front entries are removed until Size is at or below that. The do-while removes at
		/// least one entry.
		/// </summary>
		public void Evict(long size) {
			long whatWeEvicted = 0L;
			long sizeToEvictTo = Size - size;
			if(!firstEviction) {
				Debug.LogWarning("CACHE: Evicting first item. Current size: "+ Size);
				firstEviction = true;
			}
			// Evict till we have enough space :-)
			do {
				// If the order runs out before the target is reached, the whole cache directory is
				// cleared.
				if(evictables.Count == 0) {
					Clear ();
					break;
				}

				// The front entry is the lowest priority and the oldest within its group.
				Evictable ev = evictables.ElementAt(0);
				whatWeEvicted += Storage.Instance.FileSize(ev.filename);

				RemoveRaw(ev.filename);

			} while(Size > sizeToEvictTo);


		}
		/// <summary>
		/// Limits the warning to the first eviction for the life of the singleton.
		/// </summary>
		private bool firstEviction = false;

		/// <summary>
		/// Published as the "cache" composite variable in Globals; lists the entries in eviction
		/// order.
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("CACHE -- SIZE " + Size + " LIMIT " + Limit + " COUNT " + evictables.Count);

			foreach(Evictable e in evictables) {
				string filename = System.IO.Path.GetFileName(e.filename);
				sb.Append("\n");
				sb.Append(filename);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Rebuilds the order from the files on disk, using their last write times as recency, then
		/// sets Size and enforces the limit.
		/// </summary>
		public void BuildEvictionPriority() {

			Size = 0L;
			evictables.Clear();
			nodes.Clear();

			long total = 0L;
			string [] allFiles = List();

			foreach(string filename in allFiles) {

				string fileName = FileName(filename);

					Evictable ev = new Evictable();
					ev.metaData = GetMetaData(fileName);
					ev.time = Storage.Instance.GetLastWriteTime(fileName);

					total += Storage.Instance.FileSize(fileName);

					ev.filename = fileName;

					// Insertion order does not matter here, because the list is fully sorted just
					// below.
					evictables.AddFirst(ev);

			}

			// OrderBy uses Evictable's IComparable and is a stable sort, and the dictionary is
			// filled from the sorted list so each key points at its final node.
			evictables = new LinkedList<Evictable>(evictables.OrderBy(x=>x));

			for (LinkedListNode<Evictable> current = evictables.First; current != null;
				current = current.Next){

				nodes.Add(current.Value.filename, current);
			}


			Size = total;
			EnforceLimit(Limit);
		}

		// Gets the metadata
		private MetaData GetMetaData(string filename) {
			MetaData md = new MetaData();

			// Filename check
			string lastFileName = System.IO.Path.GetFileName(filename);
			foreach(string specialFile in SpecialFileNames) {
				if(lastFileName.StartsWith(specialFile)) {
					md.specialFile = true;
				}
			}

			// File extension check
			string extension = System.IO.Path.GetExtension(filename);
			foreach(string specialFileType in SpecialFileTypes) {
				if(extension == specialFileType) {
					md.specialType = true;
				}

			}
			// Folder check
			string folder = System.IO.Path.GetDirectoryName(filename);
			foreach(string specialFolder in SpecialFolders) {
				if(folder.EndsWith(specialFolder)) {
					md.specialFolder = true;
				}
			}
			return md;

		}
		/// <summary>
		/// Walks back from the tail to the last node that sorts strictly lower and inserts after
		/// it, so equal nodes stay ahead of the new one. Example: with [plain t1, plain t2, json
		/// t0], a new plain t3 is placed after plain t2. If no node is lower, it goes to the front.
		/// A filename already in nodes makes Add throw before insertion, and that is caught.
		/// </summary>
		private void AddNode(LinkedListNode<Evictable> node) {
			try {
				nodes.Add(node.Value.filename, node);

				// Insert in the right place
				LinkedListNode<Evictable> current = evictables.Last;
				for (; current != null; current = current.Previous) {

					if(current.Value.CompareTo(node.Value) < 0) {
						evictables.AddAfter(current, node);
						break;
					}
				}
				if(current == null) {
					evictables.AddFirst(node);
				}
			} catch (Exception e) {
				Debug.LogError ("CACHE: Failed to add: " + node.Value.filename + " " + e.Message);

			}
		}

		/// <summary>
		/// Touch updates the on-disk time, so a later BuildEvictionPriority keeps this recency. The
		/// node is then unlinked and put back through AddNode at its new position.
		/// </summary>
		private void Use(string filename) {
			try {

				Storage.Instance.Touch (filename);
				// Update the time and access so that our priority remains intact and correct

				LinkedListNode<Evictable> node = nodes[filename];
				node.Value.time = DateTime.Now;

				nodes.Remove(filename);
				evictables.Remove(node);

				AddNode(node);

			} catch (Exception e) {
				Debug.LogError ("CACHE: Failed to update: " + filename + " " + e.Message);

			}

		}
		/// <summary>
		/// Stored in Globals under CACHE_LIMIT and read back as an int.
		/// </summary>
		public long Limit {
			get {
				return Globals.Instance.Get<int>(CACHE_LIMIT);
			}
			private set {
				Globals.Instance.Set(CACHE_LIMIT, value);
			}
		}
		public long Size {
			get {
				return Globals.Instance.Get<long>(CACHE_SIZE);
			}
			private set {
				Globals.Instance.Set(CACHE_SIZE, value);
			}
		}
		public string Path {
			get {
				return Globals.Instance.Get<string>("cache.path");
			}
		}
		/// <summary>
		/// Also the CACHE_LIMIT listener. With a limit of 1,000 and Size 1,300, over is 300 and
		/// Evict frees at least that much; with over at 0 or below, nothing happens.
		/// </summary>
		private void EnforceLimit(long size) {
			long over = Size - size;
			if(over > 0) {
				Evict (over);

			}
		}


	}
}
