/*
 * Tests the track handle and file info wrappers. Each is built from a host object that is deleted
 * at once, so the wrapper must hold its own.
 */
using System;
using fooManagedWrapper;
using Xunit;

namespace fooManagedWrapper.Tests
{
	public unsafe class MetaDataTests
	{
		[Fact]
		public void TrackHandleKeepsTheHostsPathAndLength()
		{
			NativeMetaDbHandle* native = FoobarHost.NewMetaDbHandle("/music/Motörhead – Ace of Spades.flac", 169.5);
			CMetaDBHandle handle = new CMetaDBHandle(native);
			FoobarHost.delete_obj(native, 1u);

			Assert.Equal("/music/Motörhead – Ace of Spades.flac", handle.GetPath());
			Assert.Equal(169.5, handle.GetLength());
			handle.Dispose();
			// After Dispose the handle no longer points at a track, so GetPath throws.
			Assert.Throws<NullReferenceException>(() => handle.GetPath());
		}

		/// <summary>
		/// Builds a host file info from name/value pairs, wraps it, deletes the host object and
		/// returns the wrapper.
		/// </summary>
		static FileInfo Copy(params string[] meta)
		{
			file_info* native = FoobarHost.NewFileInfo(meta);
			FileInfo info = new FileInfo(native);
			FoobarHost.delete_file_info(native, 1u);
			return info;
		}

		[Fact]
		public void MetaIsEqualWithTheSameFieldsAndValues()
		{
			// Field names compare without case and fields may come in any order, but a field's
			// values must match in count and order: genre Metal, Rock differs both from Rock,
			// Metal and from Metal alone.
			FileInfo info = Copy("ARTIST", "Motörhead", "title", "Ace of Spades", "genre", "Metal", "genre", "Rock");
			FileInfo reordered = Copy("Title", "Ace of Spades", "artist", "Motörhead", "GENRE", "Metal", "Genre", "Rock");
			FileInfo otherValues = Copy("artist", "Motörhead", "title", "Ace of Spades", "genre", "Rock", "genre", "Metal");
			FileInfo fewerValues = Copy("artist", "Motörhead", "title", "Ace of Spades", "genre", "Metal");
			FileInfo lacking = Copy("artist", "Motörhead", "title", "Ace of Spades");

			Assert.True(FileInfo.IsMetaEqual(info, reordered));
			Assert.False(FileInfo.IsMetaEqual(info, otherValues));
			Assert.False(FileInfo.IsMetaEqual(info, fewerValues));
			// A missing field makes the comparison fail in both directions.
			Assert.False(FileInfo.IsMetaEqual(info, lacking));
			Assert.False(FileInfo.IsMetaEqual(lacking, info));
			info.Dispose();
			reordered.Dispose();
			otherValues.Dispose();
			fewerValues.Dispose();
			lacking.Dispose();
		}
	}
}
