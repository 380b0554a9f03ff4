/*
 * Appends blocks of bytes to a temporary file opened for exclusive use and reads them back by the
 * Marker that each Write returns. The file is deleted when Dispose closes it.
 */
using System;
using System.IO;

namespace Obmevel.Utils.IO
{
	/// <summary>A temporary file that stores blocks of bytes until they are read back.</summary>
	public class FileBuffer : IDisposable
	{
		private string _path;
		private FileStream _file;

		public FileBuffer()
		{
			_path = Path.GetTempFileName();
			_file = new FileStream(_path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
		}

		public Marker Write(byte[] buffer, int size)
		{
			// The offset is the length before the append, because blocks only ever go at the end.
			// After writing 100 and then 50 bytes, the second Marker has offset 100 and size 50.
			Marker marker = new Marker(_file.Length, size);
			_file.Seek(0, SeekOrigin.End);
			_file.Write(buffer, 0, size);
			return marker;
		}

		public byte[] Read(Marker marker)
		{
			byte[] buffer = new byte[marker.Size];
			_file.Seek(marker.Offset, SeekOrigin.Begin);
			int done = 0;
			while (done < marker.Size)
			{
				done += _file.Read(buffer, done, marker.Size - done);
			}
			return buffer;
		}

		public void Dispose()
		{
			_file.Dispose();
		}

		/// <summary>Where a stored block starts and how long it is.</summary>
		public class Marker
		{
			private long _offset;
			private int _size;

			public Marker(long offset, int size)
			{
				_offset = offset;
				_size = size;
			}

			public long Offset
			{
				get { return _offset; }
			}

			public int Size
			{
				get { return _size; }
			}
		}
	}
}
