/*
 * Describes how a data object update should be written: whether the module manager is updated at
 * all, and whether that update runs synchronously.
 */
namespace Vellalor.digiTICKET.Modules.Modules
{
    public class UpdateDataObjectContext
    {
        #region properties

        public bool IsSynchronous
        {
            get;
            private set;
        }

        public bool UpdateModuleManager
        {
            get;
            private set;
        }

        #endregion

        #region static properties

        /// <summary>
        /// Each static property builds a new instance on every access. DontWrite leaves
        /// IsSynchronous at its default of false, which has no bearing when nothing is written.
        /// </summary>
        public static UpdateDataObjectContext DontWrite
        {
            get
            {
                return new UpdateDataObjectContext
                {
                    UpdateModuleManager = false,
                };
            }
        }

        public static UpdateDataObjectContext WriteAsync
        {
            get
            {
                return new UpdateDataObjectContext
                {
                    UpdateModuleManager = true,
                    IsSynchronous = false,
                };
            }
        }

        /// <summary>
        /// WriteSync differs from WriteAsync only in setting IsSynchronous to true.
        /// </summary>
        public static UpdateDataObjectContext WriteSync
        {
            get
            {
                return new UpdateDataObjectContext
                {
                    UpdateModuleManager = true,
                    IsSynchronous = true,
                };
            }
        }

        #endregion
    }
}
