namespace App
{
  sealed partial class ResourceLoader
  {
  }
}
