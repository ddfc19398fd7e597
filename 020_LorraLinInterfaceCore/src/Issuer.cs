using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Issuer (emitter) of an account's orders, listed in the ticket's issuer combo; sorted by
	/// name. A blank issuer (no code) carries the combo's message as its name.
	/// </summary>
	public class Issuer : IComparable<Issuer>
	{
		public Issuer()
			: this("", "")
		{
		}

		public Issuer(string code, string name)
		{
			Code = code;
			Name = name;
		}

		public string Code { get; set; }
		public string Name { get; set; }

		public int CompareTo(Issuer other)
		{
			if (other == null)
				return 1;
			int c = string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
			return c != 0 ? c : string.Compare(Code, other.Code, StringComparison.Ordinal);
		}
	}
}
