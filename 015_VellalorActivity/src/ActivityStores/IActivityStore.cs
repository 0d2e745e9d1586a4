/*
 * Turns an activity definition into a runnable Activity.
 */
namespace Vellalor.Activity.ActivityStores
{
  public interface IActivityStore
  {
    Activity CreateActivity(IActivityDef activity);
  }
}
