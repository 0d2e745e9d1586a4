using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding
{
	internal class DecoderManager<TDecoder> : DecoderGroup<TDecoder>
		where TDecoder : IDecoder
	{
		public DecoderManager()
			: base(GetDecoders())
		{
		}

		protected override void Initialize()
		{
			foreach (TDecoder decoder in GetDecoders())
			{
				Add(decoder);
			}
			base.Initialize();
		}

		private static IEnumerable<TDecoder> GetDecoders()
		{
			ExtensibleStore<TDecoder> store = new ExtensibleStore<TDecoder>();
			IEnumerable<TDecoder> allDecoderItems;
			if (store.TryGetItems(out allDecoderItems))
			{
				foreach (TDecoder decoder in allDecoderItems)
				{
					yield return decoder;
				}
			}
		}
	}
}
