/*
 * Lists the parts a personal name is decoded into; Title is first and therefore the default.
 */
namespace Vellalor.digiTICKET.Decoding.Name
{
	internal enum NameComponent
	{
		Title,
		First,
		Middle,
		Last,
		Suffix
	}
}
