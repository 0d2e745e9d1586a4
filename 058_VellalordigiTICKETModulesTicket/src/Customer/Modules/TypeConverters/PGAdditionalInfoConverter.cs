using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.TypeConverters
{
	/// <summary>
	/// One parent/guardian input bound to the pipe-separated data points of
	/// Defendant.ParentAdditionalInfo (see <see cref="PgDataPointEnum"/>). The height point
	/// holds inches and is shown in two inputs, feet and inches.
	/// </summary>
	public class PGAdditionalInfoConverter : PipeParsingConverter
	{
		private readonly FeetInchesPart? _HeightPart;

		public PGAdditionalInfoConverter([NotNull] IInputElement context, int dataPoint)
			: base(context, dataPoint)
		{
		}

		public PGAdditionalInfoConverter([NotNull] IInputElement context, int dataPoint, FeetInchesPart heightPart)
			: base(context, dataPoint)
		{
			_HeightPart = heightPart;
		}

		protected override string GetCombineValue(IEnumerable<IManyToOnePart<IndexPart>> parts)
		{
			// The feet and inches inputs share one point: their values add up to the inches put there.
			var values = new List<string>();
			int? inches = null;
			int heightIndex = -1;
			foreach (var part in parts)
			{
				var index = (int)part.Part;
				while (values.Count <= index)
					values.Add(null);
				var height = part as PGAdditionalInfoConverter;
				int number;
				if (height != null && height._HeightPart.HasValue)
				{
					heightIndex = index;
					if (int.TryParse(part.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
						inches = (inches ?? 0) + (height._HeightPart == FeetInchesPart.Feet ? number * 12 : number);
				}
				else
				{
					values[index] = part.Value;
				}
			}
			if (heightIndex >= 0)
				values[heightIndex] = inches.HasValue ? inches.Value.ToString(CultureInfo.InvariantCulture) : null;
			return GetCombineValue(values.ToArray());
		}

		protected override string GetCurrentPartValue(string value)
		{
			var result = base.GetCurrentPartValue(value);
			int inches;
			if (_HeightPart.HasValue && int.TryParse(result, NumberStyles.Integer, CultureInfo.InvariantCulture, out inches))
				result = (_HeightPart == FeetInchesPart.Feet ? inches / 12 : inches % 12).ToString(CultureInfo.InvariantCulture);
			return result;
		}
	}
}
