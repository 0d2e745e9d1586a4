/*
 * Dialog messages as WM_USER offsets; a member with no initializer takes the previous value plus
 * one.
 */
namespace System.Native {
  public enum TDM {
    NAVIGATE_PAGE = WindowMessages.WM_USER + 101, 
    CLICK_BUTTON = WindowMessages.WM_USER + 102, 
    /// <summary>
    /// SET_MARQUEE_PROGRESS_BAR through SET_ELEMENT_TEXT are WM_USER + 103 to + 108.
    /// </summary>
    SET_MARQUEE_PROGRESS_BAR, 
    SET_PROGRESS_BAR_STATE, 
    SET_PROGRESS_BAR_RANGE, 
    SET_PROGRESS_BAR_POS, 
    SET_PROGRESS_BAR_MARQUEE, 
    SET_ELEMENT_TEXT, 
    CLICK_RADIO_BUTTON = WindowMessages.WM_USER + 110, 
    ENABLE_BUTTON = WindowMessages.WM_USER + 111, 
    /// <summary>
    /// ENABLE_RADIO_BUTTON through UPDATE_ICON are WM_USER + 112 to + 116.
    /// </summary>
    ENABLE_RADIO_BUTTON, 
    CLICK_VERIFICATION, 
    UPDATE_ELEMENT_TEXT, 
    SET_BUTTON_ELEVATION_REQUIRED_STATE, 
    UPDATE_ICON
  }
}
