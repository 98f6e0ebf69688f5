/*
 * Reads a container file as a lazy sequence of entries. It checks a four-character header, reads
 * an entry count and then a table of per-entry sizes. It then builds one entry per size, stamping
 * each with the file Uri, its size and the tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class ArchiveEntry : RecordBase {

	/// <summary>Read the entries stored in a container file, loading their content unless deferred</summary>
	internal static IEnumerable<ArchiveEntry> ReadEntries(string path, bool deferLoading, string namePrefix, string tag) {
		// Because this is an iterator, the reader opens on the first MoveNext and closes only when
		// enumeration ends or the enumerator is disposed.
		using (BinaryStreamReader reader = new BinaryStreamReader(path, !deferLoading)) {
			if (!reader.__n71c91f2d5e4a18e035dc4a59(4, Encoding.ASCII.EncodingName).ToLower().Equals(StringResources.ulg(-1447574563))) {
				yield break;
			}
			reader.__n0a7672437bd756eafc84488d(4L);
			int count = reader.__n5ecf5b54ff38df7fbebd0864();
			// Rejects a count that is not positive or that is more ints than the whole file could
			// hold; a 100-byte file allows at most 25.
			if (count <= 0 || count > new FileInfo(path).Length / sizeof(int)) {
				yield break;
			}
			int[] sizes = new int[count];
			for (int i = 0; i < count; i++) {
				sizes[i] = reader.__n5ecf5b54ff38df7fbebd0864();
			}
			for (int index = 0; index < count; index++) {
				reader.__n71c91f2d5e4a18e035dc4a59(sizes[index]);
				string name;
				if (string.IsNullOrEmpty(namePrefix)) {
					name = null;
				} else {
					name = namePrefix + index.ToString();
				}
				ArchiveEntry entry = new ArchiveEntry(reader, name);
				entry.aaaq = new Uri(path);
				entry.aaar = sizes[index];
				entry.aaat = tag;
				// Content is read now only when loading is not deferred, and aaap is then set to
				// mark the entry as loaded.
				if (!deferLoading) {
					reader.__n71c91f2d5e4a18e035dc4a59(sizes[index]);
					entry.aabm(reader);
					entry.aabn(reader);
					entry.aabo(reader);
					entry.aaap = true;
				}
				yield return entry;
			}
		}
	}
}
