/*
 * Copies this object's state onto a target of type T, which must not be null.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	public interface ICopyTo<T>
	{
		void CopyTo([NotNull] T target);
	}
}
