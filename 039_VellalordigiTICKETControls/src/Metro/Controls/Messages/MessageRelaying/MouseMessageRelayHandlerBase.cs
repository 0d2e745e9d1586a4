/*
 * Converts raw window mouse messages into a stream of relayed event data addressed to the item
 * under the cursor. TryHandle checks the message id against a set built from the derived class's
 * id properties and sorts the message by kind and button. It then resolves the target item through
 * the relay resolver and hands it to one of the On* methods. Each of those builds a
 * MouseStateContext and runs EnsureMouseState, which steps the private MouseState machine from the
 * stored state toward the requested event type, emitting data for each non-None state it passes,
 * such as a Leave on the old item and an Enter on the new one before a Move. The current state,
 * and the click deadline and item hash recorded on a real button-down, live in instance fields
 * shared across messages, so messages have to be fed in the order they arrive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Native;

using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    /// <summary>
    /// Generic over the relayed item type and the event data that CreateEventData builds. Enabled,
    /// read in TryGetRelay, comes from the IMetroComponent constraint. One instance keeps the mouse
    /// state for one message stream, and its fields are read and written without synchronization.
    /// </summary>
    internal abstract class MouseMessageRelayHandlerBase<TRelay,TEventData> : MessageRelayHandler<TEventData> where TRelay : class, IMetroComponent where TEventData : RelayedEventData
    {
        /// <summary>
        /// Immutable snapshot of the tracked mouse situation: the item, point, button, held flag,
        /// and the event type that produced it. Each transition builds a new instance from the
        /// current one plus a MouseStateContext. All assignments happen in object initializers, so
        /// a state never changes after construction.
        /// </summary>
        private class MouseState
        {
            /* -- Fields -- */
            
            private MouseButtons _Button;
            /// <summary>
            /// Travel distance for Move states or wheel amount for Wheel states, and zero for every
            /// other type. It becomes the delta of the HandledMouseEventArgs.
            /// </summary>
            private int _Delta;
            /// <summary>
            /// Only a Down transition sets this to true. Enter, Hover, Move and Wheel carry it
            /// forward, while Up, Click, DoubleClick and Leave drop it back to false. It decides
            /// whether moving away from the current situation first emits an Up.
            /// </summary>
            private bool _IsMouseDown;
            /// <summary>
            /// Item the state belongs to. Only CreateEnter takes the item from the context, and
            /// every other transition keeps the current one. Enter is only built from None or
            /// Leave, so every change of item passes through a None or Leave state and then an
            /// Enter.
            /// </summary>
            private TRelay _Item;
            /// <summary>
            /// Last point in the coordinates returned by the relay resolver. A Move step uses it as
            /// the origin for its distance.
            /// </summary>
            private Point _Location;
            
            /* -- Properties -- */
            
            public RelayedMouseEventType EventType { get; private set; }
            
            /* -- Constructors -- */
            
            private MouseState()
            {
                
            }
            
            /* -- Methods -- */

            private MouseState CreateClick([NotNull] MouseStateContext state)
            {
                // Click keeps the current item and takes the context's point and button.
                // _IsMouseDown and _Delta stay at their defaults, so the clicked state counts as
                // released. It is reached only from an Up state on the same item.
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Click,
                    _Item=_Item,
                    _Location = state.Location,
                    _Button = state.Button
                };
            }
            
            /// <summary>
            /// Reached only from a Click state on the same item with a DoubleClick target, so a
            /// DoubleClick state always follows Click, which itself always follows Up.
            /// </summary>
            private MouseState CreateDoubleClick([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.DoubleClick,
                    _Item = _Item,
                    _Location = state.Location,
                    _Button = state.Button
                };
            }
            
            /// <summary>
            /// This is the only transition that sets _IsMouseDown. While the flag is true, most
            /// targets emit an Up before anything else. The exceptions are Move and Wheel on the
            /// same item, which carry the flag along, and Leave while capturing.
            /// </summary>
            private MouseState CreateDown([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Down,
                    _Item = _Item,
                    _Location = state.Location,
                    _Button = state.Button,
                    _IsMouseDown = true
                };
            }
            
            /// <summary>
            /// Starts tracking the context's item, taking item, point and button from the context,
            /// resetting delta to zero and copying the held flag. Enter is created only from None
            /// or Leave, and both leave the flag false, so a fresh Enter always starts released.
            /// </summary>
            private MouseState CreateEnter([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Enter,
                    _Item = state.Item,
                    _Location = state.Location,
                    _Button = state.Button,
                    _Delta = 0,
                    _IsMouseDown = _IsMouseDown
                };
            }
            
            /// <summary>
            /// Hover keeps the item and the held flag and resets delta. The Hover target has no
            /// same-item stop, so every hover request on the same released item emits another
            /// Hover.
            /// </summary>
            private MouseState CreateHover([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Hover,
                    _Item=_Item,
                    _Location = state.Location,
                    _Button = state.Button,
                    _Delta = 0,
                    _IsMouseDown = _IsMouseDown
                };
            }
            
            /// <summary>
            /// Leave keeps the item being left, so the Leave event is addressed to it, and takes
            /// the context point. Button, delta and held flag fall back to their defaults. With the
            /// Empty context the point is Point.Empty.
            /// </summary>
            private MouseState CreateLeave([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Leave,
                    _Item = _Item,
                    _Location = state.Location
                };
            }
            
            private MouseState CreateMove([NotNull] MouseStateContext state)
            {
                // Euclidean distance from the previous point, truncated toward zero by the cast.
                // For example, moving from (10,10) to (13,14) gives sqrt(9+16) = 5, and moving
                // from (0,0) to (1,1) gives 1.41, truncated to 1.
                var delta = (int) Math.Sqrt(Math.Pow(_Location.X - state.Location.X, 2) + Math.Pow(_Location.Y - state.Location.Y, 2));

                return new MouseState
                {
                    EventType = RelayedMouseEventType.Move,
                    _Item = _Item,
                    _Location = state.Location,
                    _Button = state.Button,
                    _Delta = delta,
                    _IsMouseDown = _IsMouseDown
                };
            }

            /// <summary>
            /// Up keeps the item that was pressed, even when the context names a different item, so
            /// the release is reported on the pressed item. It clears the held flag by leaving it
            /// at its default, and delta stays zero.
            /// </summary>
            private MouseState CreateUp([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Up,
                    _Item = _Item,
                    _Location = state.Location,
                    _Button = state.Button
                };
            }
            
            /// <summary>
            /// Wheel takes the rotation amount from the context rather than computing it. It
            /// carries the held flag, so scrolling during a press does not emit an Up.
            /// </summary>
            private MouseState CreateWheel([NotNull] MouseStateContext state)
            {
                return new MouseState
                {
                    EventType = RelayedMouseEventType.Wheel,
                    _Item = _Item,
                    _Location = state.Location,
                    _Button = state.Button,
                    _Delta = state.Delta,
                    _IsMouseDown = _IsMouseDown
                };
            }
            
            /// <summary>
            /// Turns this state into event data through the two callbacks supplied by
            /// EnsureMouseState. It returns false when either callback is null or when
            /// createEventDataMethod returns null.
            /// </summary>
            public bool TryCreateEventData(Func<MouseButtons,RelayedMouseEventType,int> getMessageIdMethod, Func<int, RelayedMouseEventType, HandledMouseEventArgs, TRelay, TEventData> createEventDataMethod, out TEventData result)
            {
                result = null;

                if (getMessageIdMethod != null && createEventDataMethod != null)
                {
                    // The id is looked up before the switch for every type. GetMessageId throws
                    // for None, which is why EnsureMouseState skips None states before calling
                    // this.
                    var messageId = getMessageIdMethod(_Button, EventType);

                    switch (EventType)
                    {
                        case RelayedMouseEventType.None:
                            break;
                        case RelayedMouseEventType.Enter:
                        case RelayedMouseEventType.Leave:
                        case RelayedMouseEventType.Hover:
                            // Enter, Leave and Hover carry no mouse arguments, but the target item
                            // is still passed.
                            result = createEventDataMethod(messageId, EventType, null, _Item);
                            break;
                        case RelayedMouseEventType.Down:
                        case RelayedMouseEventType.Up:
                        case RelayedMouseEventType.Move:
                        case RelayedMouseEventType.Wheel:
                            // Press, release, move and wheel use a click count of zero. Delta is
                            // the move distance or wheel amount held in the state.
                            result = createEventDataMethod(messageId, EventType, new HandledMouseEventArgs(_Button, 0, _Location.X, _Location.Y, _Delta), _Item);
                            break;
                        case RelayedMouseEventType.Click:
                            // A click count of 1 marks the synthesized click, whose message id
                            // from GetMessageId is 0.
                            result = createEventDataMethod(messageId, EventType, new HandledMouseEventArgs(_Button, 1, _Location.X, _Location.Y, _Delta), _Item);
                            break;
                        case RelayedMouseEventType.DoubleClick:
                            // Click count 2 for the double-click, together with the button's
                            // double-click message id.
                            result = createEventDataMethod(messageId, EventType, new HandledMouseEventArgs(_Button, 2, _Location.X, _Location.Y, _Delta), _Item);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return result != null;
            }
            
            /// <summary>
            /// Computes one step from this state toward context.EventType. The outer switch picks
            /// the target type and the inner switch the current type. Each cell either moves one
            /// state closer, returns null when the target is already satisfied, or detours through
            /// Up, Leave or Enter when the held flag or the item differs. EnsureMouseState calls it
            /// repeatedly until the returned type equals the target or null comes back.
            /// </summary>
            public bool TryGetNextState(MouseStateContext context, out MouseState result)
            {
                result = null;

                // A null context yields no state, and EnsureMouseState then keeps the current
                // state.
                if (context != null)
                {
                    switch (context.EventType)
                    {
                        /* -- NONE -- */
                        case RelayedMouseEventType.None:
                            // A None target winds down whatever is active. A held button gives Up,
                            // an Up with the flag cleared gives Leave, and Leave gives None. For
                            // example, from Down on A the steps are Up(A), Leave(A) and then a
                            // None state.
                            switch(EventType)
                            {
                                /* -- NONE -- */
                                case RelayedMouseEventType.None:
                                    result = CreateNone();
                                    break;
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.Leave:
                                    result = CreateNone();
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    result = _IsMouseDown ? CreateUp(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- ENTER -- */
                        case RelayedMouseEventType.Enter:
                            // For an Enter target, None or Leave enters the context's item
                            // directly. Other states are closed first without comparing items, so
                            // Move on A followed by Enter on A gives Leave(A) and then Enter(A).
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                case RelayedMouseEventType.None:
                                    result = CreateEnter(context);
                                    break;
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- ENTER -- */
                                case RelayedMouseEventType.Enter:
                                    // Enter over Enter on the same item needs nothing. A different
                                    // item is left first, and the next step enters it.
                                    result = Equals(context.Item, _Item) ? (MouseState) null : CreateLeave(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    result = _IsMouseDown ? CreateUp(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- LEAVE -- */
                        case RelayedMouseEventType.Leave:
                            // A Leave target names the item the cursor is now over. From None that
                            // item is entered and then left at once, giving Enter(B), Leave(B).
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                case RelayedMouseEventType.None:
                                    result = CreateEnter(context);
                                    break;
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.Leave:
                                    // Leave over Leave on a different item enters it, and the next
                                    // step leaves it again. The new item therefore still sees a
                                    // matching Enter and Leave.
                                    result = !Equals(context.Item, _Item) ? CreateEnter(context) : (MouseState) null;
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    // While capturing, a held button is not released on leave. The
                                    // state goes straight to Leave, whose flag is false, so the
                                    // press is dropped without an Up event.
                                    result = _IsMouseDown && !context.IsCapturing ? CreateUp(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- DOWN -- */
                        case RelayedMouseEventType.Down:
                            // For a Down target, None or Leave first enters the item, and the next
                            // step presses it.
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    // A held button is released first. Otherwise the same item is
                                    // pressed and a different one is left, after which Leave leads
                                    // to Enter and then Down. For example, Move on A followed by
                                    // Down on B gives Leave(A), Enter(B), Down(B).
                                    result = _IsMouseDown ? CreateUp(context) :
                                        Equals(context.Item, _Item) ? CreateDown(context) : CreateLeave(context);
                                    break;
                                /* -- DOWN -- */
                                case RelayedMouseEventType.Down:
                                    // Down over Down on the same item is a repeat and changes
                                    // nothing. A different item gets an Up addressed to the first
                                    // item, followed by Leave(A), Enter(B) and Down(B).
                                    result = Equals(context.Item, _Item) ? (MouseState)null : CreateUp(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- UP -- */
                        case RelayedMouseEventType.Up:
                            // For an Up target, None or Leave first enters the item.
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    // An Up with no preceding press synthesizes one, so Move on A
                                    // followed by Up on A yields Down(A), Up(A). A held button
                                    // instead emits Up for the pressed item wherever the release
                                    // happened, which reaches the target at once.
                                    result = _IsMouseDown ? CreateUp(context) :
                                        Equals(context.Item, _Item) ? CreateDown(context) : CreateLeave(context);
                                    break;
                                /* -- UP -- */
                                case RelayedMouseEventType.Up:
                                    // Up over Up on the same item is a repeat. A different item is
                                    // left, then entered, pressed and released.
                                    result = Equals(context.Item, _Item) ? (MouseState)null : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- HOVER -- */
                        case RelayedMouseEventType.Hover:
                            // For a Hover target, each step from a released state on the same item
                            // emits a fresh Hover, and a held button is released first.
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    result = _IsMouseDown ? CreateUp(context) :
                                        Equals(context.Item, _Item) ? CreateHover(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- MOVE -- */
                        case RelayedMouseEventType.Move:
                            // Move checks the item before the held flag, so dragging within the
                            // item keeps _IsMouseDown and emits Move with the distance travelled.
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    // For example, Down on A followed by Move on A gives Move(A)
                                    // with the flag still true. A later Move on B gives Up(A),
                                    // Leave(A), Enter(B) and Move(B), the last with delta 0
                                    // because Enter stored the same point.
                                    result = Equals(context.Item, _Item) ? CreateMove(context) :
                                        _IsMouseDown ? CreateUp(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- WHEEL -- */
                        case RelayedMouseEventType.Wheel:
                            switch(EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Up:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.Click:
                                case RelayedMouseEventType.DoubleClick:
                                    // Wheel follows the Move pattern, with the amount taken from
                                    // the context.
                                    result = Equals(context.Item, _Item) ? CreateWheel(context) :
                                        _IsMouseDown ? CreateUp(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- CLICK -- */
                        case RelayedMouseEventType.Click:
                            // A Click target from a released state on the item inserts Down, then
                            // Up, then Click. For example, Move on A gives Down(A), Up(A),
                            // Click(A).
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                case RelayedMouseEventType.DoubleClick:
                                    result = _IsMouseDown ? CreateUp(context) : 
                                        Equals(context.Item, _Item) ? CreateDown(context) : CreateLeave(context);
                                    break;
                                /* -- CLICK -- */
                                case RelayedMouseEventType.Click:
                                    // Click over Click on the same item is a repeat and emits
                                    // nothing.
                                    result = Equals(context.Item, _Item) ? (MouseState)null : CreateLeave(context);
                                    break;
                                case RelayedMouseEventType.Up:
                                    // An Up on the same item becomes the Click, and a different
                                    // item is left first.
                                    result = Equals(context.Item, _Item) ? CreateClick(context) : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        /* -- DOUBLE CLICK -- */
                        case RelayedMouseEventType.DoubleClick:
                            // The DoubleClick target builds on the Click chain: on the same item
                            // Up becomes Click and Click becomes DoubleClick. From Up on A the
                            // steps are therefore Click(A), DoubleClick(A).
                            switch (EventType)
                            {
                                /* -- NONE -- */
                                /* -- LEAVE -- */
                                case RelayedMouseEventType.None:
                                case RelayedMouseEventType.Leave:
                                    result = CreateEnter(context);
                                    break;
                                /* -- DEFAULT -- */
                                case RelayedMouseEventType.Enter:
                                case RelayedMouseEventType.Down:
                                case RelayedMouseEventType.Hover:
                                case RelayedMouseEventType.Move:
                                case RelayedMouseEventType.Wheel:
                                    result = _IsMouseDown ? CreateUp(context) :
                                        Equals(context.Item, _Item) ? CreateDown(context) : CreateLeave(context);
                                    break;
                                case RelayedMouseEventType.Up:
                                    result = Equals(context.Item, _Item) ? CreateClick(context) : CreateLeave(context);
                                    break;
                                case RelayedMouseEventType.Click:
                                    result = Equals(context.Item, _Item) ? CreateDoubleClick(context) : CreateLeave(context);
                                    break;
                                /* -- DOUBLE CLICK -- */
                                case RelayedMouseEventType.DoubleClick:
                                    // A repeated DoubleClick on the same item emits nothing.
                                    result = Equals(context.Item, _Item) ? (MouseState) null : CreateLeave(context);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return result != null;
            }
            
            /// <summary>
            /// Starting state, also used when nothing has been stored yet: no item, default point
            /// and button, and released.
            /// </summary>
            public static MouseState CreateNone()
            {
                return new MouseState();
            }
        }
        
        /// <summary>
        /// Input for one transition. It holds the item and point from the resolver, the button and
        /// wheel amount from the message, the requested event type, and the handler's IsCapturing
        /// at the moment the On* method was called.
        /// </summary>
        private class MouseStateContext
        {
            /* -- Properties -- */
            
            public MouseButtons Button { get; private set; }
            
            public int Delta { get; private set; }
            
            public RelayedMouseEventType EventType { get; private set; }
            
            /// <summary>
            /// Snapshot of the handler's IsCapturing; only the Leave target reads it.
            /// </summary>
            public bool IsCapturing { get; private set; }
            
            /// <summary>
            /// Non-null for every context built by Create. Only Empty has a null item.
            /// </summary>
            public TRelay Item { get; private set; }
            
            public Point Location { get; private set; } 
            
            /* -- Constructors -- */
            
            private MouseStateContext()
            {
                
            }
            
            /* -- Methods -- */

            /* -- Static -- */
            
            public static MouseStateContext Empty
            {
                // Shared instance whose properties all keep their defaults and whose item is null,
                // used when no item lies under the cursor. The setters are private and only Create
                // assigns them, so it is never modified.
                get { return _Empty; }
            }
            
            /// <summary>
            /// Builds a context for a resolved item. A null item throws ArgumentNullException, so
            /// callers without an item must use Empty instead, as OnMouseLeave does.
            /// </summary>
            public static MouseStateContext Create(TRelay item, Point point, MouseButtons button, int delta, RelayedMouseEventType state, bool isCapturing)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                return new MouseStateContext
                {
                    EventType = state,
                    Item = item,
                    Location = point,
                    Button = button,
                    Delta = delta,
                    IsCapturing = isCapturing
                };
            }
            
            /* -- Variables -- */

            private static MouseStateContext _Empty = new MouseStateContext();
        }
        
        /* -- Fields -- */

        private static readonly long _MouseClickTimeout = TimeSpan.FromMilliseconds(300).Ticks;
        /// <summary>
        /// Null until the first message is handled.
        /// </summary>
        private MouseState _CurrentMouseState;
        /// <summary>
        /// UTC tick time until which a button-up still counts as a click. OnMouseDownImpl sets it
        /// and OnMouseUpImpl reads it and clears it to 0, and a value of 0 can never pass the
        /// check.
        /// </summary>
        private long _MouseClickTimeoutOn;
        /// <summary>
        /// Hash code of the item pressed last. A release counts as a click only if its item has the
        /// same hash code. It is cleared to 0 together with the deadline.
        /// </summary>
        private int _MouseDownRelayHashCode;
        /// <summary>
        /// Every message id the handler reacts to, built once from the abstract id properties. It
        /// stays null until the first TryHandle.
        /// </summary>
        private HashSet<int> _MouseMessageIds;
        /// <summary>
        /// Resolver that maps a message and cursor point to the item under it and a point for that
        /// item. It is read through RelayResolver on each lookup.
        /// </summary>
        private WeakValue<IMouseMessageRelayResolver<TRelay>> _WeakRelayResolver;
        
        /* -- Properties -- */

        protected abstract int MouseEnterMessageId { get; }
        
        /// <summary>
        /// The derived class supplies one id per message kind. These ids feed both the filter set
        /// in EnsureInitialized and the lookups in GetMessageId and the TryGet*MessageButton
        /// methods. A single set of ids covers the extra buttons, which are reported as XButton1.
        /// </summary>
        protected abstract int MouseHoverMessageId { get; }

        protected abstract int MouseLeaveMessageId { get; }
        
        protected abstract int MouseLeftButtonDoubleClickMessageId { get; }
        
        protected abstract int MouseLeftButtonDownMessageId { get; }
        
        protected abstract int MouseLeftButtonUpMessageId { get; }
        
        protected abstract int MouseMiddleButtonDoubleClickMessageId { get; }
        
        protected abstract int MouseMiddleButtonDownMessageId { get; }
        
        protected abstract int MouseMiddleButtonUpMessageId { get; }
        
        protected abstract int MouseMoveMessageId { get; }
        
        protected abstract int MouseRightButtonDoubleClickMessageId { get; }
        
        protected abstract int MouseRightButtonDownMessageId { get; }
        
        protected abstract int MouseRightButtonUpMessageId { get; }
        
        protected abstract int MouseWheelMessageId { get; }
        
        protected abstract int MouseXButtonDoubleClickMessageId { get; }
        
        protected abstract int MouseXButtonDownMessageId { get; }
        
        protected abstract int MouseXButtonUpMessageId { get; }
        
        /// <summary>
        /// Copied into every context when an On* method is called. While true, leaving an item with
        /// a button held skips the Up event.
        /// </summary>
        public bool IsCapturing { get; set; }
        
        /// <summary>
        /// Buttons whose down, up and double-click messages are handled, defaulting to all five.
        /// Messages for other buttons are ignored without touching state. Move, wheel, hover, enter
        /// and leave messages are not filtered by it.
        /// </summary>
        public MouseButtons MonitoredMouseButtons { get; set; }
        
        /// <summary>
        /// The resolver is read from the WeakValue wrapper on every relay lookup.
        /// </summary>
        private IMouseMessageRelayResolver<TRelay> RelayResolver
        {
            get { return _WeakRelayResolver.Value; }
        }
        
        /* -- Constructors -- */

        protected MouseMessageRelayHandlerBase() : this(DefaultMouseMessageRelayResolver<TRelay>.Default)
        {
            
        }
        
        /// <summary>
        /// Stores the resolver and monitors all five buttons. The parameterless constructor passes
        /// DefaultMouseMessageRelayResolver&lt;TRelay&gt;.Default.
        /// </summary>
        protected MouseMessageRelayHandlerBase([NotNull] IMouseMessageRelayResolver<TRelay> relayResolver)
        {
            if (relayResolver == null)
            {
                throw new ArgumentNullException("relayResolver");
            }

            _WeakRelayResolver = new WeakValue<IMouseMessageRelayResolver<TRelay>>(relayResolver);
            MonitoredMouseButtons = MouseButtons.Left | MouseButtons.Right | MouseButtons.Middle | MouseButtons.XButton1 | MouseButtons.XButton2;
        }
        
        /* -- Methods -- */
        
        private void EnsureInitialized()
        {
            // Builds the filter set on first use rather than in the constructor, so the abstract
            // id properties are read after the derived object is fully constructed. Ids that
            // coincide collapse into one entry.
            if (_MouseMessageIds == null)
            {
                _MouseMessageIds = new HashSet<int>(new[]
                {
                    MouseEnterMessageId,
                    MouseHoverMessageId,
                    MouseLeaveMessageId,
                    MouseLeftButtonDoubleClickMessageId,
                    MouseLeftButtonDownMessageId,
                    MouseLeftButtonUpMessageId,
                    MouseMiddleButtonDoubleClickMessageId,
                    MouseMiddleButtonDownMessageId,
                    MouseMiddleButtonUpMessageId,
                    MouseMoveMessageId,
                    MouseRightButtonDoubleClickMessageId,
                    MouseRightButtonDownMessageId,
                    MouseRightButtonUpMessageId,
                    MouseWheelMessageId,
                    MouseXButtonDoubleClickMessageId,
                    MouseXButtonDownMessageId,
                    MouseXButtonUpMessageId
                });
            }
        }

        /// <summary>
        /// Iterator that drives TryGetNextState from the stored state toward context.EventType and
        /// yields event data for each non-None state passed through. Nothing runs until enumeration
        /// starts, not even the read of _CurrentMouseState. The new state is stored only after the
        /// loop ends, so a caller that stops early, or an exception mid-way, leaves it unchanged.
        /// This is also why lazily chained sequences such as OnMouseDownThenUp each start from the
        /// state the previous one stored.
        /// </summary>
        private IEnumerable<TEventData> EnsureMouseState(MouseStateContext context)
        {
            MouseState nextState;
            // Before the first message there is no stored state, so stepping starts from None.
            var state = _CurrentMouseState ?? MouseState.CreateNone();

            for(;;)
            {
                if (state.TryGetNextState(context, out nextState))
                {
                    // None states produce no event, and GetMessageId would throw for them.
                    if (nextState.EventType != RelayedMouseEventType.None)
                    {
                        TEventData eventData;

                        // The state advances even when no event data is created for it.
                        if (nextState.TryCreateEventData(GetMessageId, CreateEventData, out eventData))
                        {
                            yield return eventData;
                        }
                    }
                }
                else
                {
                    Debug.WriteLine("Problem");
                }

                // When TryGetNextState fails, nextState is null, so the loop ends and the current
                // state is kept.
                if (nextState == null)
                {
                    break;
                }

                state = nextState;

                // Stops once the target event type is reached. A transition that returns null also
                // stops the loop, and the state reached so far is kept.
                if (state.EventType == context.EventType)
                {
                    break;
                }
            }

            // This runs only after the loop exits normally, so the stored state is whatever the
            // last successful step produced.
            _CurrentMouseState = state;
        }

        /// <summary>
        /// Maps a state's button and event type to the id reported with its event data. The button
        /// is first reduced to a single button by Normalize, so a state without a button, such as
        /// Leave, uses the Left branch.
        /// </summary>
        private int GetMessageId(MouseButtons button, RelayedMouseEventType eventType)
        {
            int result;

            switch (Normalize(button))
            {
                /* -- LEFT BUTTON -- */
                case MouseButtons.Left:
                    switch (eventType)
                    {
                        case RelayedMouseEventType.Enter:
                            result = MouseEnterMessageId;
                            break;
                        case RelayedMouseEventType.Leave:
                            result = MouseLeaveMessageId;
                            break;
                        case RelayedMouseEventType.Hover:
                            result = MouseHoverMessageId;
                            break;
                        case RelayedMouseEventType.Down:
                            result = MouseLeftButtonDownMessageId;
                            break;
                        case RelayedMouseEventType.Up:
                            result = MouseLeftButtonUpMessageId;
                            break;
                        case RelayedMouseEventType.Move:
                            result = MouseMoveMessageId;
                            break;
                        case RelayedMouseEventType.Wheel:
                            result = MouseWheelMessageId;
                            break;
                        case RelayedMouseEventType.Click:
                            // A Click has no message id of its own and is reported with 0.
                            result = 0;    //own CLICK
                            break;
                        case RelayedMouseEventType.DoubleClick:
                            result = MouseLeftButtonDoubleClickMessageId;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    break;
                /* -- RIGHT BUTTON -- */
                case MouseButtons.Right:
                    // The Right, Middle and XButton1 branches have no case for Enter, Leave or
                    // Hover and throw InvalidOperationException for those types.
                    switch (eventType)
                    {
                        case RelayedMouseEventType.Down:
                            result = MouseRightButtonDownMessageId;
                            break;
                        case RelayedMouseEventType.Up:
                            result = MouseRightButtonUpMessageId;
                            break;
                        case RelayedMouseEventType.Move:
                            result = MouseMoveMessageId;
                            break;
                        case RelayedMouseEventType.Wheel:
                            result = MouseWheelMessageId;
                            break;
                        case RelayedMouseEventType.Click:
                            result = 0; //own CLICK
                            break;
                        case RelayedMouseEventType.DoubleClick:
                            result = MouseRightButtonDoubleClickMessageId;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    break;
                /* -- MIDDLE BUTTONS -- */
                case MouseButtons.Middle:
                    switch (eventType)
                    {
                        case RelayedMouseEventType.Down:
                            result = MouseMiddleButtonDownMessageId;
                            break;
                        case RelayedMouseEventType.Up:
                            result = MouseMiddleButtonUpMessageId;
                            break;
                        case RelayedMouseEventType.Move:
                            result = MouseMoveMessageId;
                            break;
                        case RelayedMouseEventType.Wheel:
                            result = MouseWheelMessageId;
                            break;
                        case RelayedMouseEventType.Click:
                            result = 0; //own CLICK
                            break;
                        case RelayedMouseEventType.DoubleClick:
                            result = MouseMiddleButtonDoubleClickMessageId;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    break;
                /* -- X BUTTONS -- */
                case MouseButtons.XButton1:
                    switch (eventType)
                    {
                        case RelayedMouseEventType.Down:
                            result = MouseXButtonDownMessageId;
                            break;
                        case RelayedMouseEventType.Up:
                            result = MouseXButtonUpMessageId;
                            break;
                        case RelayedMouseEventType.Move:
                            result = MouseMoveMessageId;
                            break;
                        case RelayedMouseEventType.Wheel:
                            result = MouseWheelMessageId;
                            break;
                        case RelayedMouseEventType.Click:
                            result = 0; //own CLICK
                            break;
                        case RelayedMouseEventType.DoubleClick:
                            result = MouseXButtonDoubleClickMessageId;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    break;
                default:
                    // Normalize returns only Left, Right, Middle or XButton1, so this default is
                    // not reached.
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }
        
        /// <summary>
        /// Requests a Click step on the item. After an Up on the same item this emits only Click,
        /// and a repeated Click on the same item emits nothing.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseClick(TRelay relay, Point point, MouseButtons button)
        {
            // The Click transition inserts Down and Up itself when the state has not yet reached
            // Up on the item.
            return EnsureMouseState(MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.Click, IsCapturing));
        }
        
        /// <summary>
        /// Handles a double-click message as a full sequence: a Click, then a Down and Up, then the
        /// DoubleClick step. If the earlier press and release already produced Click on the item,
        /// the first part emits nothing and the result is Down, Up, Click, DoubleClick. The parts
        /// are concatenated lazily, so each starts from the state the previous part stored. This
        /// path skips OnMouseDownImpl, so no click deadline is set.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseDoubleClick(TRelay relay, Point point, MouseButtons button)
        {
            return OnMouseClick(relay, point, button)
                .Concat(OnMouseDownThenUp(relay, point, button))
                .Concat(EnsureMouseState(MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.DoubleClick, IsCapturing)));
        }

        /// <summary>
        /// Requests a Down without recording a click deadline; only OnMouseDownImpl does that.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseDown(TRelay relay, Point point, MouseButtons button)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.Down, IsCapturing));
        }
        
        /// <summary>
        /// Path used for real button-down messages. It records a 300 ms deadline and the item's
        /// hash code before the state step, so the matching button-up can add a Click.
        /// </summary>
        private IEnumerable<TEventData> OnMouseDownImpl(TRelay relay, Point point, MouseButtons button)
        {
            // For example, a press at tick T gives a deadline of T + 3,000,000, since a tick is
            // 100 ns.
            _MouseClickTimeoutOn = DateTime.UtcNow.Ticks + _MouseClickTimeout;
            _MouseDownRelayHashCode = relay.GetHashCode();

            return OnMouseDown(relay, point, button);
        }
        
        /// <summary>
        /// Down then Up on the same item, chained lazily so the Up sees the state the Down stores.
        /// It is used inside the double-click sequence.
        /// </summary>
        private IEnumerable<TEventData> OnMouseDownThenUp(TRelay relay, Point point, MouseButtons button)
        {
            return OnMouseDown(relay, point, button)
                .Concat(OnMouseUp(relay, point, button));
        }
        
        /// <summary>
        /// Enter carries no button, so the context's button is 0 whatever the argument;
        /// OnMouseHover does the same.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseEnter(TRelay relay, Point point, MouseButtons button)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, 0, 0, RelayedMouseEventType.Enter, IsCapturing));
        }
        
        protected virtual IEnumerable<TEventData> OnMouseHover(TRelay relay, Point point, MouseButtons button)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, 0, 0, RelayedMouseEventType.Hover, IsCapturing));
        }
        
        /// <summary>
        /// With a null relay the Empty context is used, since Create rejects null. TryHandle passes
        /// null whenever no enabled item lies under the cursor.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseLeave(TRelay relay, Point point, MouseButtons button)
        {
            var context = relay != null ? MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.Leave, IsCapturing) : MouseStateContext.Empty;

            return EnsureMouseState(context);
        }
        
        /// <summary>
        /// Move uses the message's button, which TryHandle passes as None. The state computes the
        /// delta from its stored point.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseMove(TRelay relay, Point point, MouseButtons button)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.Move, IsCapturing));
        }
        
        /// <summary>
        /// Requests an Up. Click detection happens in OnMouseUpImpl, not here.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseUp(TRelay relay, Point point, MouseButtons button)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, button, 0, RelayedMouseEventType.Up, IsCapturing));
        }
        
        /// <summary>
        /// Path used for real button-up messages. A release counts as a click when it comes before
        /// the deadline and on an item with the same hash code as the press.
        /// </summary>
        private IEnumerable<TEventData> OnMouseUpImpl(TRelay relay, Point point, MouseButtons button)
        {
            // For example, a press at tick T and a release at T + 2,000,000 on the same item is a
            // click. A release at T + 3,000,000 is not, because the comparison is strict.
            var mouseClick = DateTime.UtcNow.Ticks < _MouseClickTimeoutOn && _MouseDownRelayHashCode == relay.GetHashCode();

            // Cleared at once, before the returned sequence runs, so a second button-up without a
            // new button-down never counts as a click.
            _MouseClickTimeoutOn = 0;
            _MouseDownRelayHashCode = 0;

            var eventDatas = OnMouseUp(relay, point, button);

            // The Click step is appended after the Up so it starts from the Up state and emits
            // only Click when the item matches.
            return mouseClick ? eventDatas.Concat(OnMouseClick(relay, point, button)) : eventDatas;
        }
        
        /// <summary>
        /// Wheel passes the delta from TryHandle into the context, and the state stores it as
        /// given.
        /// </summary>
        protected virtual IEnumerable<TEventData> OnMouseWheel(TRelay relay, Point point, MouseButtons button, int delta)
        {
            return EnsureMouseState(MouseStateContext.Create(relay, point, button, delta, RelayedMouseEventType.Wheel, IsCapturing));
        }
        
        /// <summary>
        /// Reverse lookup from a message id to the button it reports, tested in Left, Right,
        /// Middle, X order. None means the id is not a double-click id. If two id properties share
        /// a value, the earlier button wins.
        /// </summary>
        private bool TryGetDoubleClickMessageButton(int messageId, out MouseButtons result)
        {
            if (messageId == MouseLeftButtonDoubleClickMessageId)
            {
                result = MouseButtons.Left;
            }
            else if (messageId == MouseRightButtonDoubleClickMessageId)
            {
                result = MouseButtons.Right;
            }
            else if (messageId == MouseMiddleButtonDoubleClickMessageId)
            {
                result = MouseButtons.Middle;
            }
            else if (messageId == MouseXButtonDoubleClickMessageId)
            {
                result = MouseButtons.XButton1;
            }
            else
            {
                result = MouseButtons.None;
            }

            return result != MouseButtons.None;
        }

        /// <summary>
        /// Same lookup for button-down ids; the X id is reported as XButton1.
        /// </summary>
        private bool TryGetMouseDownMessageButton(int messageId, out MouseButtons result)
        {
            if (messageId == MouseLeftButtonDownMessageId)
            {
                result = MouseButtons.Left;
            }
            else if (messageId == MouseRightButtonDownMessageId)
            {
                result = MouseButtons.Right;
            }
            else if (messageId == MouseMiddleButtonDownMessageId)
            {
                result = MouseButtons.Middle;
            }
            else if (messageId == MouseXButtonDownMessageId)
            {
                result = MouseButtons.XButton1;
            }
            else
            {
                result = MouseButtons.None;
            }

            return result != MouseButtons.None;
        }

        /// <summary>
        /// Same lookup for button-up ids; the X id is reported as XButton1.
        /// </summary>
        private bool TryGetMouseUpMessageButton(int messageId, out MouseButtons result)
        {
            if (messageId == MouseLeftButtonUpMessageId)
            {
                result = MouseButtons.Left;
            }
            else if (messageId == MouseRightButtonUpMessageId)
            {
                result = MouseButtons.Right;
            }
            else if (messageId == MouseMiddleButtonUpMessageId)
            {
                result = MouseButtons.Middle;
            }
            else if (messageId == MouseXButtonUpMessageId)
            {
                result = MouseButtons.XButton1;
            }
            else
            {
                result = MouseButtons.None;
            }

            return result != MouseButtons.None;
        }
        
        /// <summary>
        /// Asks the resolver for the item and its point. A failed lookup and a disabled item both
        /// yield null and Point.Empty, and callers then treat the cursor as being over no item.
        /// </summary>
        private bool TryGetRelay(ref Message m, Point point, out TRelay relay, out Point relayPoint)
        {
            // Enabled is read only when the resolver succeeded, because || stops at the first true
            // operand.
            if(!RelayResolver.TryGetRelay(ref m, point, out relay, out relayPoint) || !relay.Enabled)
            {
                relay = null;
                relayPoint = Point.Empty;
            }

            return relay != null;
        }
        
        /// <summary>
        /// Builds the event object for one state. A null return makes TryCreateEventData report
        /// failure, and that state then emits nothing.
        /// </summary>
        protected abstract TEventData CreateEventData(int messageId, RelayedMouseEventType relayedMouseEventType, HandledMouseEventArgs eventArgs, TRelay target);

        /// <summary>
        /// Entry point for each window message. Ids outside the filter set return false without
        /// changing state. Known ids are checked in a fixed order: double-click, down and up by
        /// button lookup, then hover, leave, move, wheel and enter by equality. Each branch
        /// resolves the item under the cursor and falls back to a leave with the Empty context when
        /// none is found.
        /// </summary>
        public override bool TryHandle(ref Message m, out IEnumerable<TEventData> result)
        {
            EnsureInitialized();

            var list = new List<TEventData>();

            if (_MouseMessageIds.Contains(m.Msg))
            {
                MouseButtons button;
                TRelay relay;
                Point cursorLocation, relayPoint;

                if(TryGetDoubleClickMessageButton(m.Msg, out button))
                {
                    // The button must lie fully inside MonitoredMouseButtons. For example, with
                    // only Left monitored, a right double-click is dropped with no events and no
                    // state change.
                    if((button & MonitoredMouseButtons) == button)
                    {
                        cursorLocation = GetCursorLocation(ref m);
                        // AddRange enumerates the lazy sequence immediately, so the state update
                        // happens within this call.
                        list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint) ?
                            OnMouseDoubleClick(relay, relayPoint, button): OnMouseLeave(null, Point.Empty, button));
                    }
                }
                else if(TryGetMouseDownMessageButton(m.Msg, out button))
                {
                    if ((button & MonitoredMouseButtons) == button)
                    {
                        cursorLocation = GetCursorLocation(ref m);
                        list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint) ?
                            OnMouseDownImpl(relay, relayPoint, button) : OnMouseLeave(null, Point.Empty, button));
                    }
                }
                else if(TryGetMouseUpMessageButton(m.Msg, out button))
                {
                    if ((button & MonitoredMouseButtons) == button)
                    {
                        cursorLocation = GetCursorLocation(ref m);
                        list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint) ?
                            OnMouseUpImpl(relay, relayPoint, button) :
                            OnMouseLeave(null, Point.Empty, button));
                    }
                }
                else if (m.Msg == MouseHoverMessageId)
                {
                    // Hover, leave, move, wheel and enter carry no button and are not checked
                    // against MonitoredMouseButtons.
                    button = MouseButtons.None;
                    cursorLocation = GetCursorLocation(ref m);
                    list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint) ?
                        OnMouseHover(relay, relayPoint, button): OnMouseLeave(null, Point.Empty, button));
                }
                else if(m.Msg == MouseLeaveMessageId)
                {
                    button = MouseButtons.None;
                    cursorLocation = GetCursorLocation(ref m);
                    // A leave message still resolves the item at the cursor and passes it in the
                    // Leave context, so the state machine knows which item the cursor is now over.
                    list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint)?
                        OnMouseLeave(relay, relayPoint, button): OnMouseLeave(null, Point.Empty, button));
                }
                else if(m.Msg == MouseMoveMessageId)
                {
                    button = MouseButtons.None;
                    cursorLocation = GetCursorLocation(ref m);
                    list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint)?
                        OnMouseMove(relay, relayPoint, button): OnMouseLeave(null, Point.Empty, button));
                }
                else if(m.Msg == MouseWheelMessageId)
                {
                    button = MouseButtons.None;
                    cursorLocation = GetCursorLocation(ref m);
                    // The wheel amount is the signed high word of WParam.
                    list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint)?
                        OnMouseWheel(relay, relayPoint, button, Win32.SignedHIWORD(m.WParam)):
                        OnMouseLeave(null, Point.Empty, button));
                }
                else if(m.Msg == MouseEnterMessageId)
                {
                    button = MouseButtons.None;
                    cursorLocation = GetCursorLocation(ref m);
                    list.AddRange(TryGetRelay(ref m, cursorLocation, out relay, out relayPoint)?
                        OnMouseEnter(relay, relayPoint, button) : OnMouseLeave(null, Point.Empty, button));
                }
            }

            // An empty list becomes null, so callers can rely on the returned bool alone.
            result = list.Count > 0 ? list : null;

            return result != null;
        }
        
        /// <summary>
        /// The derived class extracts the cursor point from the message, and it is passed to the
        /// resolver unchanged.
        /// </summary>
        protected abstract Point GetCursorLocation(ref Message m);
        
        /// <summary>
        /// Reduces a button combination to one button by priority Left, Right, Middle, then either
        /// X button as XButton1, with no button mapping to Left. For example, Right | Middle gives
        /// Right, and XButton2 gives XButton1.
        /// </summary>
        private static MouseButtons Normalize(MouseButtons value)
        {
            MouseButtons result;

            if ((value & MouseButtons.Left) == MouseButtons.Left)
            {
                result = MouseButtons.Left;
            }
            else if ((value & MouseButtons.Right) == MouseButtons.Right)
            {
                result = MouseButtons.Right;
            }
            else if ((value & MouseButtons.Middle) == MouseButtons.Middle)
            {
                result = MouseButtons.Middle;
            }
            else if ((value & MouseButtons.XButton1) == MouseButtons.XButton1 || (value & MouseButtons.XButton2) == MouseButtons.XButton2)
            {
                result = MouseButtons.XButton1;
            }
            else
            {
                result = MouseButtons.Left;
            }

            return result;
        }
    }
}
