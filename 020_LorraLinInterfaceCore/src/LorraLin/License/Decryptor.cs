using System.Text;

namespace LorraLin.License
{
	/// <summary>
	/// Checks the signature of a licence file and gives its XML text. Licence files are signed by
	/// the publisher; checking a signature needs the publisher's public key, which this project
	/// does not hold: none is shipped and none is made. No signature can be verified, so every
	/// file is refused and the validator reports an invalid signature.
	/// </summary>
	public class Decryptor
	{
		/// <summary>
		/// False, with xml null, when the file's signature is not verified (always, as no key is
		/// held).
		/// </summary>
		public bool DecryptAndValidate(byte[] data, Encoding encoding, out string xml)
		{
			xml = null;
			return false;
		}
	}
}
