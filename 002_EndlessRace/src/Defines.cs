/*
 * Holds a list of symbol strings and reports whether any entry equals a given symbol or starts
 * with a given prefix. Both checks return false for an empty list.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

	public class Defines : MonoBehaviour {
		public List<string> current = new List<string>();

		public bool CheckSymbol (string sym) {
			for (int i = 0; i < current.Count; i ++) {
				if (current[i] == sym) {
					return true;
				}
			}

			return false;
		}

		public bool CheckPrefix (string prefix) {
			for (int i = 0; i < current.Count; i ++) {
				// Ordinal comparison is case-sensitive and ignores culture.
				if (current[i].StartsWith(prefix, StringComparison.Ordinal)) {
					return true;
				}
			}

			return false;
		}
	}
