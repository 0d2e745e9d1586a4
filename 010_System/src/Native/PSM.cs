/*
 * Numbered operation codes 1 to 9 for get, find, insert, delete and update actions.
 */
namespace System.Native {
  public enum PSM {
    GETYNAME = 1, 
    GETRECTANGLES = 2, 
    FINDYNAME = 3, 
    INSERTYNAME = 4, 
    DELETEYNAME = 5, 
    FINDRECTANGLES = 6, 
    INSERTRECTANGLES = 7, 
    DELETERECTANGLES = 8, 
    UPDATERECTANGLES = 9
  }
}
