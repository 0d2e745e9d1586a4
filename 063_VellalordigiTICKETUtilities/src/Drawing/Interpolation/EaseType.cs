namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
  /// <summary>
  /// Order of members is the numeric value; inserting one shifts every stored or serialized value
  /// after it.
  /// </summary>
  public enum EaseType
  {
    Linear,          // Normal movement	
    EaseInQuad,      // Starts out slowly and then speeds up
    EaseOutQuad,     // Starts out quickly then slows down
    EaseInOutQuad,   // Starts out slowly, then speeds up and ends slowly
    EaseInCubic,     // Starts slower and then Ends more quickly
    EaseOutCubic,    // Starts Quickly then ends more slowly
    EaseInOutCubic,  // Starts off slowly, then speeds up, then ends slowly
    EaseInQuart,     // Even Faster end then EaseInQuad or EaseInCubic
    EaseOutQuart,    // Even faster start then EaseOutQuad or EaseOutCubic
    EaseInOutQuart,  // Starts off super slowly, then speeds up, then ends slowly
    EaseInQuint,     // Fastest end yet to approach the target
    EaseOutQuint,    // Fastest start yet to approach the target
    EaseInOutQuint,  // Starts off super slowly, then speeds up super fast, then ends slowly
    EaseInSine,      // Like EaseInQuad but not as fast
    EaseOutSine,     // Like EaseOutQuad but not as fast
    EaseInOutSine,   // Starts off slowly, then speeds up, then ends slowly
    EaseInExpo,      // The fastest end of all functions to approach the target
    EaseOutExpo,     // The fastest start of all functions to approach the target
    EaseInOutExpo,   // Starts off super slowly, then speeds up super fast, then ends super slowly
    EaseInCirc,      // Starts out slowly then fastest start to approach the target
    EaseOutCirc,     // Fastest start to approach the target then slows downt
    EaseInOutCirc    // Starts out slowly then fastest start to approach the target then slows down
  }
}
