using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Vellalor.digiTICKET.Controls.Hardware.Location {
	internal class Coordinates : ICoordinates {
		/// <summary>
		/// Initializes a new instance of the <see cref="Coordinates"/> class.
		/// </summary>
		public Coordinates() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Coordinates"/> class.
		/// </summary>
		/// <param name="latitude">The latitude coordinate.</param>
		/// <param name="longitude">The longitude coordinate.</param>
		public Coordinates(double? latitude, double? longitude) {
			Latitude = latitude;
			Longitude = longitude;
		}

		/// <summary>
		/// Gets or sets the latitude coordinate.
		/// </summary>
		public double? Latitude {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the longitude coordinate.
		/// </summary>
		public double? Longitude {
			get;
			set;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString() {
			// Longitude comes before latitude in the output, for example "(-0.5,51.25)"; a null
			// value prints as empty, giving "(,)". InvariantCulture keeps the decimal point
			// regardless of the machine locale.
			return string.Format(CultureInfo.InvariantCulture, "({0},{1})", Longitude, Latitude);
		}

		/// <summary>
		/// Converts the specified coordinates to a decimal position.
		/// </summary>
		/// <param name="direction">One of the following Characters representing the direction: E, N, S, W.</param>
		/// <param name="degrees">The degrees.</param>
		/// <param name="minutes">The minutes.</param>
		/// <param name="seconds">The seconds.</param>
		/// <returns>A decimal representation of the coordinates.</returns>
		/// <exception cref="System.ArgumentNullException">direction</exception>
		public static double ToDecimal(string direction, uint degrees, uint minutes, double seconds) {
			// Only the first character of direction is checked, and case does not matter, so
			// "north" and "n" both count as N.
			if (string.IsNullOrEmpty(direction)) {
				throw new System.ArgumentNullException("direction");
			} else {
				bool isPositive;
				switch (char.ToUpperInvariant(direction[0])) {
					case 'E':
					case 'N':
						isPositive = true;
						break;
					case 'S':
					case 'W':
						isPositive = false;
						break;
					default:
						throw new System.ArgumentOutOfRangeException("direction");
				}

				// Example: N, 51 degrees, 30 minutes, 36 seconds gives 51 + 0.5 + 0.01 = 51.51;
				// with W or S the result would be -51.51. The parts are not range-checked, so 90
				// minutes simply adds 1.5 degrees.
				return (degrees + ((double)minutes / 60) + (seconds / 3600)) * (isPositive ? 1 : -1);
			}
		}
	}
}
