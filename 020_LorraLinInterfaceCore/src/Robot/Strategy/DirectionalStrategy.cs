/*
 * Directional strategy built on the shared base with its virtual order and registry; its Validate
 * returns null in every case, so it reports no validation errors.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core.Robot.Strategy
{
	class DirectionalStrategy : VirtualOrderStrategy
	{
		public DirectionalStrategy(VirtualOrder vo, IRegistry context)
			: base(vo, context)
		{
		}

		public override IValidateResult Validate(ValidateOptions options)
		{
			VirtualOrder vo = this.VirtualOrder;
			if (vo == null)
				return null;

			string s = vo.Symbols != null && vo.Symbols.Count > 0 ? vo.Symbols[0] : null;

			return null;
		}
	}
}
