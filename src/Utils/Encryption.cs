/*
 * Provides the pieces of object encryption: an MD5 digest wrapper, an RC4 cipher, and Encryptor,
 * which derives a per-object key from its five-byte master key. SetObject must run before Key is
 * read, because Key stays null until then. OwnerKey and UserKey are only held for callers and take
 * no part in the key derivation here.
 */
namespace Obmevel.Utils.Encryption
{
	/// <summary>MD5 message digest (16 bytes).</summary>
	public class MD5
	{
		private System.Security.Cryptography.MD5 _md5;

		public MD5()
		{
			_md5 = System.Security.Cryptography.MD5.Create();
		}

		public byte[] ComputeHash(byte[] buffer)
		{
			return _md5.ComputeHash(buffer);
		}

		public byte[] ComputeHash(byte[] buffer, int offset, int count)
		{
			return _md5.ComputeHash(buffer, offset, count);
		}
	}

	/// <summary>RC4 with the first keyLength bytes of a key.</summary>
	public class RC4Encryptor
	{
		public byte[] Encrypt(byte[] data, byte[] key, int keyLength)
		{
			return Encrypt(data, data.Length, key, keyLength);
		}

		/// <summary>
		/// Runs the RC4 key schedule over the first keyLength key bytes, repeated to fill 256
		/// steps, then XORs the first size bytes of data with the keystream into a new array.
		/// Because XOR undoes itself, the same call with the same key also decrypts. size must not
		/// exceed data.Length.
		/// </summary>
		public byte[] Encrypt(byte[] data, int size, byte[] key, int keyLength)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
				s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % keyLength]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			byte[] result = new byte[size];
			for (int n = 0, i = 0, j = 0; n < size; n++)
			{
				i = (i + 1) & 255;
				j = (j + s[i]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
			}
			return result;
		}
	}
}

namespace Obmevel.PDF.Utils
{
	/// <summary>Keys of the standard security handler, revision 2 (40-bit RC4).</summary>
	public class Encryptor
	{
		public const int MasterKeyLength = 5;
		/// <summary>
		/// Ten bytes: the master key plus the three number bytes and two generation bytes that
		/// SetObject hashes together.
		/// </summary>
		public const int KeyLength = MasterKeyLength + 5;

		private byte[] _masterKey;
		private byte[] _ownerKey;
		private byte[] _userKey;
		private byte[] _key;
		private Obmevel.Utils.Encryption.MD5 _md5;
		private Obmevel.Utils.Encryption.RC4Encryptor _rc4Encryptor;

		public Encryptor()
		{
			_masterKey = new byte[MasterKeyLength];
			_ownerKey = null;
			_userKey = null;
			_key = null;
			_md5 = new Obmevel.Utils.Encryption.MD5();
			_rc4Encryptor = new Obmevel.Utils.Encryption.RC4Encryptor();
		}

		public byte[] MasterKey
		{
			get { return _masterKey; }
		}

		public byte[] OwnerKey
		{
			get { return _ownerKey; }
			set { _ownerKey = value; }
		}

		public byte[] UserKey
		{
			get { return _userKey; }
			set { _userKey = value; }
		}

		/// <summary>The key of the object being written, set by SetObject.</summary>
		public byte[] Key
		{
			get { return _key; }
		}

		public Obmevel.Utils.Encryption.MD5 MD5
		{
			get { return _md5; }
		}

		public Obmevel.Utils.Encryption.RC4Encryptor RC4Encryptor
		{
			get { return _rc4Encryptor; }
		}

		/// <summary>Computes the key of an object: MD5 of the master key, the object number (3 bytes)
		/// and the generation (2 bytes), low byte first.</summary>
		public void SetObject(int number, int generation)
		{
			// Example: master key k0..k4, object 300 (0x00012C) and generation 0 give k0..k4, 2C,
			// 01, 00, 00, 00. The 16-byte MD5 of those ten bytes replaces Key on every call.
			byte[] data = new byte[MasterKeyLength + 5];
			System.Array.Copy(_masterKey, data, MasterKeyLength);
			data[MasterKeyLength] = (byte)number;
			data[MasterKeyLength + 1] = (byte)(number >> 8);
			data[MasterKeyLength + 2] = (byte)(number >> 16);
			data[MasterKeyLength + 3] = (byte)generation;
			data[MasterKeyLength + 4] = (byte)(generation >> 8);
			_key = _md5.ComputeHash(data);
		}
	}
}
