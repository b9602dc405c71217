/*
 * Keeps one shared index of art contracts, grouped by lower-cased label. RegisterAll rebuilds the
 * index from the active contracts in the scene and marks it ready. Single contracts can also be
 * added or removed, and lookups return either all matches or the first one. Rule checking hands
 * the whole index to a rules parser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.ACC {
	public sealed class ArtCodeContractLibrary {
		static ArtCodeContractLibrary instance = new ArtCodeContractLibrary();
		/// <summary>
		/// Keys are labels in lower case, so lookups ignore case. Each list keeps registration
		/// order and may be left empty after removals.
		/// </summary>
		Dictionary<string, List<ArtCodeContract>> viewObjects;
		bool loaded;

		ArtCodeContractLibrary() {
			viewObjects = new Dictionary<string, List<ArtCodeContract>>();
			loaded = false;
		}

		public static ArtCodeContractLibrary Instance {
			get {
				return instance;
			}
		}

		public void Clear() {
			viewObjects.Clear();
			loaded = false;
		}

		public void RegisterAll() {
			ArtCodeContract[] objects = UnityEngine.Object.FindObjectsOfType<ArtCodeContract>();
			// Instance is this same singleton, so registration restarts from an empty index.
			Instance.Clear();
			foreach (ArtCodeContract o in objects) {
				o.Register();
			}
			loaded = true;
		}

		public void Register(ArtCodeContract viewObject) {
			// A contract without a label is never indexed. A contract registered twice appears
			// twice in its list.
			if (viewObject.label == null) {
				return;
			}
			string label = viewObject.label.ToLower();
			if (!viewObjects.ContainsKey(label)) {
				List<ArtCodeContract> contracts = new List<ArtCodeContract>();
				viewObjects.Add(label, contracts);
			}
			List<ArtCodeContract> outContracts = viewObjects[label];
			outContracts.Add(viewObject);
		}

		public void UnRegister(ArtCodeContract viewObject) {
			if (viewObject.label == null) {
				return;
			}
			string label = viewObject.label.ToLower();
			if (!viewObjects.ContainsKey(label)) {
				return;
			}
			List<ArtCodeContract> outContracts = viewObjects[label];
			// List.Remove drops only the first occurrence, and it leaves an empty list under the
			// key when that was the last contract.
			outContracts.Remove(viewObject);
		}

		public bool CheckRules(RulesParser rulesParser) {
			return rulesParser.Check(viewObjects);
		}
		
		public bool Ready(){
			return loaded;
		}

		public ArtCodeContract[] FindAll(string label) {
			string key = label.ToLower();
			if (!viewObjects.ContainsKey(key)) {
				return new ArtCodeContract[0];
			}
			return viewObjects[key].ToArray();
		}

		public ArtCodeContract[] FindAll(string label, string value) {
			string key = label.ToLower();
			if (!viewObjects.ContainsKey(key)) {
				return new ArtCodeContract[0];
			}
			List<ArtCodeContract> contracts = viewObjects[key];
			List<ArtCodeContract> matching = new List<ArtCodeContract>();
			foreach (ArtCodeContract contract in contracts) {
				// Ids are compared as exact, case-sensitive strings, unlike labels.
				if (contract.id == value) {
					matching.Add(contract);
				}
			}
			return matching.ToArray();
		}

		public ArtCodeContract FindOne(string label) {
			string key = label.ToLower();
			if (!viewObjects.ContainsKey(key)) {
				return null;
			}
			List<ArtCodeContract> contracts = viewObjects[key];
			// This check is needed because UnRegister can leave an emptied list under a key.
			if (contracts.Count == 0) {
				return null;
			}
			// The earliest contract registered under the label is returned.
			return contracts[0];
		}

		public ArtCodeContract FindOne(string label, string value) {
			string key = label.ToLower();
			if (!viewObjects.ContainsKey(key)) {
				return null;
			}
			List<ArtCodeContract> contracts = viewObjects[key];
			foreach (ArtCodeContract contract in contracts) {
				if (contract.id == value) {
					return contract;
				}
			}
			return null;
		}
	}
}
