/*
 * Exposes a static DPI getter that returns 0f on every call.
 */
namespace SYMETRO.DPIHelper
{
  public static class DPI
  {
    public static float getDPI()
    {
      return 0f;
    }
  }
}
