/*
 * Message filter that dispatches window messages by id to delegates held in a dictionary. The
 * constructor is private; the two Create factories build the dictionary from either a single id
 * and delegate or a sequence of pairs. The dictionary keys are handed to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    internal class DelegateMessageFilter : MessageFilterBase
    {
        private readonly IDictionary<int, PreFilterMessageDelegate> _MessageFilters;

        #region Constructors

        /// <summary>
        /// The dictionary's keys are passed to the base constructor, and the dictionary itself is
        /// kept for the per-message delegate lookup.
        /// </summary>
        private DelegateMessageFilter([NotNull] IDictionary<int, PreFilterMessageDelegate> messageFilters)
            : base(messageFilters.Keys)
        {
            if (messageFilters == null)
                throw new System.ArgumentNullException("messageFilters");
            _MessageFilters = messageFilters;
        }

        #endregion

        #region Methods

        protected override bool PreFilterMessage(ref Message m)
        {
            bool filtered = false;
            PreFilterMessageDelegate target;
            // Messages with no registered delegate return false. For registered ids, the
            // delegate's return value is the filter result, and it may modify the message by
            // reference.
            if (_MessageFilters.TryGetValue(m.Msg, out target))
                filtered = target(ref m);
            return filtered;
        }

        #endregion

        #region Factory methods

        public static IMessageFilter Create(int messageId,
                                            [NotNull] PreFilterMessageDelegate preFilterMessageMethod)
        {
            if (preFilterMessageMethod == null)
                throw new System.ArgumentNullException("preFilterMessageMethod");
            // Builds a one-entry dictionary, so this filter handles only that message id.
            return new DelegateMessageFilter(new Dictionary<int, PreFilterMessageDelegate> {{messageId, preFilterMessageMethod}});
        }

        public static IMessageFilter Create([NotNull] IEnumerable<KeyValuePair<int, PreFilterMessageDelegate>> messageIdsWithPreFilterMessages)
        {
            if (messageIdsWithPreFilterMessages == null)
                throw new System.ArgumentNullException("messageIdsWithPreFilterMessages");
            // ToDictionary throws ArgumentException if the same message id appears twice, so each
            // id maps to exactly one delegate.
            return new DelegateMessageFilter(messageIdsWithPreFilterMessages.ToDictionary(x => x.Key, y => y.Value));
        }

        #endregion
    }
}
