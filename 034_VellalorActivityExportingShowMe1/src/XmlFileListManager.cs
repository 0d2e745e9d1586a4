/*
 * Serves named lookup lists of ListItem entries held in the MoCDExLookupLists configuration
 * section. Each public call goes through LoadList. LoadList first refreshes the section when the
 * MoCDEx_RefreshLookupLists setting is on, so edits to the config file are re-read, and then
 * returns the named list or null.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml.Serialization;

namespace Vellalor.Activity.Exporting.ShowMe_1_1
{
    public class XmlFileListManager
    {
        #region Static Methods

        /// <summary>
        /// Returns the first item flagged IsDefault, or null when the list is missing or no item is
        /// flagged.
        /// </summary>
        public static ListItem GetDefaultItem(string listName)
        {
            var list = LoadList(listName);

            if (list == null)
                return null;

            foreach (var item in list)
            {
                if (item.IsDefault)
                {
                    return item;
                }
            }

            return null;
        }

        public static List<ListItem> GetList(string listName)
        {
            return LoadList(listName);
        }

        /// <summary>
        /// A list that is not configured accepts any code and returns true; otherwise each item's
        /// Code is compared for an exact, case-sensitive match.
        /// </summary>
        internal static bool VerifyCode(string listName, string code)
        {
            var list = LoadList(listName);

            if (list == null)
                return true;

            foreach (var item in list)
            {
                if (item.Code == code)
                {
                    return true;
                }
            }

            return false;
        }

        private static List<ListItem> LoadList(string listName)
        {
            RefreshListConfig();

            // The section handler must produce this dictionary type or the cast throws; a missing
            // section or an unknown list name gives null.
            var lookupLists = (Dictionary<string, List<ListItem>>)ConfigurationManager.GetSection("MoCDExLookupLists");

            if (lookupLists != null && lookupLists.ContainsKey(listName))
            {
                return lookupLists[listName];
            }

            return null;
        }
        
        private static void RefreshListConfig()
        {
            var configValue = ConfigurationManager.AppSettings["MoCDEx_RefreshLookupLists"];
            if (configValue != null)
            {
                var configValueStr = (string)configValue;
                var comparisonType = StringComparison.OrdinalIgnoreCase;
                // Case-insensitive truthy values such as TRUE, Yes or 1 trigger the refresh; any
                // other value, or no setting at all, keeps the cached section.
                if ("true".Equals(configValueStr, comparisonType)
                    || "t".Equals(configValueStr, comparisonType)
                    || "y".Equals(configValueStr, comparisonType)
                    || "yes".Equals(configValueStr, comparisonType)
                    || "1".Equals(configValueStr, comparisonType)
                    || "on".Equals(configValueStr, comparisonType))
                {
                    ConfigurationManager.RefreshSection("MoCDExLookupLists");
                }
            }
        }

        #endregion Static Methods
    }
}
