using System;
using Obmevel.Utils.Encryption;
using Obmevel.PDF.Utils;
using Obmevel.PDF.Atoms;
namespace Obmevel.PDF
{
	using Array = System.Array;
	/// <summary>The encryption dictionary used for controling security of PDF document.</summary>
	/// <remarks>It is used when creating PDF document only.</remarks>
	public class Encrypt : Object
	{
		/// <summary>Constructor.</summary>
		/// <remarks>This constructor creates a default encryption dictricary for a PDF document with no password
		/// protection and no permissions granted.</remarks>
		public Encrypt()
		{
			// A new dictionary has no passwords and grants no permissions until the properties are
			// set.
			_owner = null;
			_user = null;
			_permissions = DocumentPermission.None;
		}
		/// <summary>The owner password.</summary>
		/// <remarks>The owner password enables any PDF viewer to open the document, having the permission to
		/// override any restrictions of perssions and encryption level. This password can be different than
		/// the user password.</remarks>
		public string Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}
		/// <summary>The user password.</summary>
		/// <remarks>The user password enables any PDF viewer to open the document. If this propety is null the
		/// document will be accessible by any PDF viewer comply to the permissions contained within this dictionary.</remarks>
		public string User
		{
			get
			{
				return _user;
			}
			set
			{
				_user = value;
			}
		}
		/// <summary>The permissions.</summary>
		/// <remarks>The PDF permissions level allowing/disallowing the user of a PDF viewer performing determined
		/// operations on the document's content.</remarks>
		public DocumentPermission Permissions
		{
			get
			{
				return _permissions;
			}
			set
			{
				_permissions = value;
			}
		}
		/// <summary>Creates model keys for RC4 encryption algorithm. This method is called internally by the PDF document
		/// when creating the file.</summary>
		/// <param name="encryptor">The encryptor used in the PDF document for encrypting all content streams.</param>
		/// <remarks>The passwords are padded to 32 bytes, the owner key is created by RC4 encryption of the padded user
		/// password with the MD5 hash of the padded owner password (the user password when no owner password is set),
		/// and the master key is the MD5 hash of the padded user password, the owner key and the permission flags.</remarks>
		public void CreateKeys(Encryptor encryptor)
		{
			// With a null encryptor nothing is computed, and the encryptor's key fields are left
			// as they were.
			if(encryptor!=null)
			{
				// Passwords longer than 32 characters are cut to their first 32 bytes. ASCII
				// encoding yields one byte per character, so the character count equals the byte
				// count.
				int length=(_user!=null)?_user.Length:0;
				byte[] userPadded=new byte[32];
				if(length>0)
				{
					Array.Copy(System.Text.Encoding.ASCII.GetBytes(_user),0,userPadded,0,Math.Min(length,32));
					// A shorter password is filled up to exactly 32 bytes with the leading bytes
					// of the padding table.
					if(length<32)
					{
						Array.Copy(_padding,0,userPadded,length,32-length);
					}
				}
				else
				{
					// With no user password, the padded value is the padding table itself.
					Array.Copy(_padding,0,userPadded,0,32);
				}
				length=(_owner!=null)?_owner.Length:0;
				byte[] ownerPadded=new byte[32];
				if(length>0)
				{
					Array.Copy(System.Text.Encoding.ASCII.GetBytes(_owner),0,ownerPadded,0,Math.Min(length,32));
					if(length<32)
					{
						Array.Copy(_padding,0,ownerPadded,length,32-length);
					}
				}
				else
				{
					// With no owner password, the owner key is derived from the padded user
					// password instead.
					Array.Copy(userPadded,0,ownerPadded,0,32);
				}
				MD5 md5=encryptor.MD5;
				RC4Encryptor rc4Encryptor=encryptor.RC4Encryptor;
				// The RC4 key for the owner key is the MD5 hash of the padded owner password.
				byte[] key=md5.ComputeHash(ownerPadded);
				encryptor.OwnerKey=rc4Encryptor.Encrypt(userPadded,key,Encryptor.MasterKeyLength);
				// All bits are set except the low six. Bits with values 4, 8, 16 and 32 are then
				// added per permission. For example, Print plus Copy gives 0xffffffd4.
				uint permissions=0xffffffc0;
				if((_permissions&DocumentPermission.Print)==DocumentPermission.Print)
				{
					permissions|=0x00000004;
				}
				if((_permissions&DocumentPermission.Modify)==DocumentPermission.Modify)
				{
					permissions|=0x00000008;
				}
				if((_permissions&DocumentPermission.Copy)==DocumentPermission.Copy)
				{
					permissions|=0x00000010;
				}
				if((_permissions&DocumentPermission.Add)==DocumentPermission.Add)
				{
					permissions|=0x00000020;
				}
				// The order is padded user password, owner key, then the four permission bytes,
				// low byte first. Any change in order or content changes the master key.
				OutputStream stream=new OutputStream();
				stream.Write(userPadded);
				stream.Write(encryptor.OwnerKey);
				stream.Write((byte)permissions);
				stream.Write((byte)(permissions>>8));
				stream.Write((byte)(permissions>>16));
				stream.Write((byte)(permissions>>24));
				key=md5.ComputeHash(stream.Buffer,0,stream.Size);
				// Only the first MasterKeyLength bytes of the hash become the master key.
				Array.Copy(key,0,encryptor.MasterKey,0,Encryptor.MasterKeyLength);
				// The user key is the padding table encrypted with the same hash used as the key.
				encryptor.UserKey=rc4Encryptor.Encrypt(_padding,key,Encryptor.MasterKeyLength);
			}
		}
		private static byte[] _padding=new byte[]{0x28,0xbf,0x4e,0x5e,0x4e,0x75,0x8a,0x41,
			0x64,0x00,0x4e,0x56,0xff,0xfa,0x01,0x08,0x2e,0x2e,0x00,0xb6,0xd0,0x68,0x3e,0x80,
			0x2f,0x0c,0xa9,0xfe,0x64,0x53,0x69,0x7a};

		/// <summary>Write entry object to an output stream.</summary>
		/// <param name="stream">The output stream object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Dictionary dictionary=new Dictionary();
			dictionary.WrapBound=1;
			Dictionary.EntryCollection entries=dictionary.Content;
			entries.Add(new Name("Filter"),new Name("Standard"));
			entries.Add(new Name("Length"),new Integer(40));
			entries.Add(new Name("R"),new Integer(2));
			entries.Add(new Name("V"),new Integer(1));
			// This must match the flag computation in CreateKeys exactly, because the keys were
			// hashed from those flags.
			uint permissions=0xffffffc0;
			if((_permissions&DocumentPermission.Print)==DocumentPermission.Print)
			{
				permissions|=0x00000004;
			}
			if((_permissions&DocumentPermission.Modify)==DocumentPermission.Modify)
			{
				permissions|=0x00000008;
			}
			if((_permissions&DocumentPermission.Copy)==DocumentPermission.Copy)
			{
				permissions|=0x00000010;
			}
			if((_permissions&DocumentPermission.Add)==DocumentPermission.Add)
			{
				permissions|=0x00000020;
			}
			// The high bit is set, so the cast yields a negative number; with no permissions it is
			// -64.
			entries.Add(new Name("P"),new Integer((int)permissions));
			Encryptor encryptor=stream.Encryptor;
			// O and U are written only when the stream has an encryptor, which is expected to have
			// run CreateKeys beforehand.
			if(encryptor!=null)
			{
				entries.Add(new Name("O"),new Literal(encryptor.OwnerKey));
				entries.Add(new Name("U"),new Literal(encryptor.UserKey));
			}
			dictionary.Write(stream);
		}

		private string _owner;
		private string _user;
		private DocumentPermission _permissions;
	}
}
