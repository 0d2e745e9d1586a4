/*
 * Maps an input's name to an AtOrNearItemType by its trailing characters, which are the same
 * endings the group constructor appends after the type key. Parse compares the last 7, then 6, 5,
 * 4 and finally 3 characters, and each level is reached only when the longer one matched nothing.
 * A name that is too short, or whose ending matches none of the constants, raises FormatException,
 * so callers get either a type or an exception and never a default.
 */
using System;
using Vellalor.digiTICKET.Modules.InputInfos;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.AtOrNear
{
    internal static class AtOrNearItemTypeParser
    {
        /// <summary>
        /// These are the endings the parser recognises. Their lengths range from three (Zip) to
        /// seven (OccCode, XSuffix), and each constant is tested only at the level equal to its own
        /// length.
        /// </summary>
        private const String AREA = "Area";
        private const String CAT1 = "Cat1";
        private const String CAT2 = "Cat2";
        private const String CAT3 = "Cat3";
        private const String CAT4 = "Cat4";
        private const String CAT5 = "Cat5";
        private const String CITY = "City";
        private const String DIR1 = "Dir1";
        private const String DIR2 = "Dir2";
        private const String NAME = "Name";
        private const String NUMBER = "Number";
        private const String OCCCODE = "OccCode";
        private const String OCCNUM = "OccNum";
        private const String OTHER = "Other";
        private const String STATE = "State";
        private const String SUFFIX = "Suffix";
        private const String XDIR1 = "XDir1";
        private const String XDIR2 = "XDir2";
        private const String XNAME = "XName";
        private const String XSUFFIX = "XSuffix";
        private const String ZIP = "Zip";

        public static AtOrNearItemType Parse(IInputInfo input)
        {
            AtOrNearItemType retval;
            int len = input.Name.Length;

            // Names of seven characters or fewer are rejected outright, so a bare ending such as
            // "Zip" or "Cat1" never parses even though it would match below. The group's control
            // names all carry the ddlAtNear or txtAtNear prefix and pass this test.
            if (len > 7)
            {
                // Longer endings go first because shorter ones hide inside them: XSuffix ends in
                // Suffix, XName in Name, and XDir1 in Dir1. Testing the short ending first would
                // misread a cross street input as the main street one.
                var suffix = input.Name.Substring(len - 7);
                switch (suffix)
                {
                    case OCCCODE:
                        retval = AtOrNearItemType.OccupancyCode;
                        break;

                    case XSUFFIX:
                        retval = AtOrNearItemType.XSuffix;
                        break;

                    default:
                        // For ddlAtNearFooNumber, the seven-character ending oNumber matches
                        // nothing, so this six-character check sees Number and returns
                        // NumberRange.
                        suffix = input.Name.Substring(len - 6);
                        switch (suffix)
                        {
                            case NUMBER:
                                retval = AtOrNearItemType.NumberRange;
                                break;

                            case SUFFIX:
                                retval = AtOrNearItemType.Suffix;
                                break;

                            case OCCNUM:
                                retval = AtOrNearItemType.OccupancyNumber;
                                break;

                            default:
                                // For ddlAtNearFooXName, the endings ooXName and oXName both fail
                                // and XName matches here, before the four-character check could
                                // take Name.
                                suffix = input.Name.Substring(len - 5);
                                switch (suffix)
                                {
                                    case XDIR1:
                                        retval = AtOrNearItemType.XPreDirection;
                                        break;

                                    case XDIR2:
                                        retval = AtOrNearItemType.XPostDirection;
                                        break;

                                    case OTHER:
                                        retval = AtOrNearItemType.Other;
                                        break;

                                    case STATE:
                                        retval = AtOrNearItemType.State;
                                        break;

                                    case XNAME:
                                        retval = AtOrNearItemType.XName;
                                        break;

                                    default:
                                        // Four-character endings cover the five category pickers,
                                        // both main street directions, the street name, area and
                                        // city.
                                        suffix = input.Name.Substring(len - 4);
                                        switch (suffix)
                                        {
                                            case CAT1:
                                                retval = AtOrNearItemType.Category1;
                                                break;

                                            case CAT2:
                                                retval = AtOrNearItemType.Category2;
                                                break;

                                            case CAT3:
                                                retval = AtOrNearItemType.Category3;
                                                break;

                                            case CAT4:
                                                retval = AtOrNearItemType.Category4;
                                                break;

                                            case CAT5:
                                                retval = AtOrNearItemType.Category5;
                                                break;

                                            case DIR1:
                                                retval = AtOrNearItemType.PreDirection;
                                                break;

                                            case DIR2:
                                                retval = AtOrNearItemType.PostDirection;
                                                break;

                                            case NAME:
                                                retval = AtOrNearItemType.Name;
                                                break;

                                            case AREA:
                                                retval = AtOrNearItemType.Area;
                                                break;

                                            case CITY:
                                                retval = AtOrNearItemType.City;
                                                break;

                                            default:
                                                // Only Zip is three characters long, so a name that
                                                // reaches this point without ending in Zip throws.
                                                suffix = input.Name.Substring(len - 3);
                                                switch (suffix)
                                                {
                                                    case ZIP:
                                                        retval = AtOrNearItemType.ZipCode;
                                                        break;

                                                    default:
                                                        // This is also reached for a name ending in
                                                        // something like Dir3, so an unknown ending fails
                                                        // loudly instead of being mapped to a near match.
                                                        throw new FormatException("Unrecognized AtOrNearItemType");
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                throw new FormatException("Unrecognized AtOrNearItemType");
            }

            return retval;
        }
    }
}
