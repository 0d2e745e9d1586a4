using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging
{
	/// <summary>
	/// Declaration: Format
	/// </summary>
	enum Format : int
	{
		/// <summary>
		/// Declaration: Kim
		/// </summary>
		Kim = 0,
		/// <summary>
		/// Declaration: Tiff
		/// </summary>
		Tiff = 1,
		/// <summary>
		/// Declaration: TiffCompressed
		/// </summary>
		TiffCompressed = 2,
		/// <summary>
		/// Declaration: TiffGrayscale
		/// </summary>
		TiffGrayscale = 3,
		/// <summary>
		/// Declaration: Uncompressed
		/// </summary>
		Uncompressed = 4,
		/// <summary>
		/// Declaration: UncompressedGrayscale
		/// </summary>
		UncompressedGrayscale = 5,
		/// <summary>
		/// Declaration: Jpeg
		/// </summary>
		Jpeg = 6,
		/// <summary>
		/// Declaration: BMP
		/// </summary>
		Bmp = 8
	}

	/// <summary>
	/// Declaration: Gain
	/// </summary>
	enum Gain : int
	{
		/// <summary>
		/// Declaration: None
		/// </summary>
		None = 1,
		/// <summary>
		/// Declaration: Medium
		/// </summary>
		Medium = 2,
		/// <summary>
		/// Declaration: Heavy
		/// </summary>
		Heavy = 4,
		/// <summary>
		/// Declaration: Maximum
		/// </summary>
		Maximum = 8
	}

	/// <summary>
	/// Declaration: PixelShip
	/// </summary>
	enum PixelShip : int
	{
		/// <summary>
		/// Declaration: Every1
		/// </summary>
		Every1 = 1,
		/// <summary>
		/// Declaration: Every2
		/// </summary>
		Every2 = 2,
		/// <summary>
		/// Declaration: Every3
		/// </summary>
		Every3 = 3
	}

	/// <summary>
	/// Declaration: Protocol
	/// </summary>
	enum Protocol : int
	{
		/// <summary>
		/// Declaration: Raw
		/// </summary>
		Raw = 0,
		/// <summary>
		/// Declaration: Usb
		/// </summary>
		Usb = 0x02,
		/// <summary>
		/// Declaration: Rs232
		/// </summary>
		Rs232 = 0x03,
		/// <summary>
		/// Declaration: Hmodem
		/// </summary>
		Hmodem = 0x04
	}

	/// <summary>
	/// Declaration: Rotate
	/// </summary>
	enum Rotate : int
	{
		/// <summary>
		/// Declaration: None
		/// </summary>
		None = 0x00,
		/// <summary>
		/// Declaration: Rotate90
		/// </summary>
		Rotate90 = 0x01,
		/// <summary>
		/// Declaration: Rotate180
		/// </summary>
		Rotate180 = 0x02,
		/// <summary>
		/// Declaration: Rotate270
		/// </summary>
		Rotate270 = 0x03
	}

	/// <summary>
	/// Declaration: SnapStyle
	/// </summary>
	enum SnapStyle : int
	{
		/// <summary>
		/// Declaration: Decoding
		/// </summary>
		Decoding = 0,
		/// <summary>
		/// Declaration: Photo
		/// </summary>
		Photo = 1,
		/// <summary>
		/// Declaration: Manual
		/// </summary>
		Manual = 2
	}
}
