namespace Lorvolin.Dormenex.Camera
{
}
