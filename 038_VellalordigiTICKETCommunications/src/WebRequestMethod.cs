/*
 * Internal set of three HTTP methods: GET, PUT and POST.
 */
namespace Vellalor.digiTICKET.Communications
{
    internal enum WebRequestMethod
    {
        Get,
        Put,
        Post
    }
}
