/*
 * Orders input elements for sorting: impersonated elements are compared as their base elements,
 * nulls sort last, elements with a page come before those without, and pages are ordered by
 * PageComparer. Within the same page, or when neither has one, elements are ordered by their
 * positions at each level of their ancestor chains.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    public class InputElementComparer : IComparer<IInputElement>
    {
        private readonly PageComparer _PageComparer = new PageComparer();
        #region IComparer<IInputElement> Members

        public int Compare(IInputElement x, IInputElement y)
        {
            int result;
            // Unwrapping first means an impersonated element and its base element compare as
            // equal.
            var impersonatedX = x as ImpersonatedInputElement;
            if ( impersonatedX != null )
            {
                x = impersonatedX.BaseElement;
            }
            var impersonatedY = y as ImpersonatedInputElement;
            if ( impersonatedY != null )
            {
                y = impersonatedY.BaseElement;
            }
            if ( ReferenceEquals( x, y ) )
            {
                result = 0;
            }
            else if ( y == null )
            {
                result = -1;
            }
            else if ( x == null )
            {
                result = 1;
            }
            else if ( ( x.Page == null ) ^ ( y.Page == null ) )
            {
                // Exactly one element has a page here, and the one that has it comes first.
                result = y.Page == null
                             ? -1
                             : 1;
            }
            else if ( x.Page == null || ( result = _PageComparer.Compare( x.Page, y.Page ) ) == 0 )
            {
                // The chains are reversed so each entry can be found by IndexOf in the entry
                // before it, starting from the page or, without a page, from the chain's first
                // entry.
                var xAncestors = x.GetAncestorsAndSelf().Reverse().ToList();
                var yAncestors = y.GetAncestorsAndSelf().Reverse().ToList();
                // Without a page, an empty chain sorts first and two empty chains are equal.
                if ( x.Page == null && ( xAncestors.Count == 0 || yAncestors.Count == 0 ) )
                {
                    result = xAncestors.Count == 0
                                 ? ( yAncestors.Count == 0 ? 0 : -1 )
                                 : 1;
                }
                else
                {
                    result = 0;
                    var parents = new IEnumerable<IInputElement>[ 2 ];
                    if ( x.Page != null )
                    {
                        parents[ 0 ] = x.Page;
                        parents[ 1 ] = y.Page;
                    }
                    else
                    {
                        // With no page, the first entries act as the starting containers and are
                        // removed from the chains; they are not compared with each other.
                        parents[ 0 ] = xAncestors[ 0 ];
                        xAncestors.RemoveAt( 0 );
                        parents[ 1 ] = yAncestors[ 0 ];
                        yAncestors.RemoveAt( 0 );
                    }
                    var minimumCount = Math.Min( xAncestors.Count, yAncestors.Count );
                    for ( var i = 0; i < minimumCount; ++i )
                    {
                        var xAncestor = xAncestors[ i ];
                        var yAncestor = yAncestors[ i ];
                        // The first level at which the positions differ decides the order.
                        if ( ( result = parents[ 0 ].IndexOf( xAncestor ).CompareTo( parents[ 1 ].IndexOf( yAncestor ) ) ) != 0 )
                        {
                            break;
                        }
                        parents[ 0 ] = xAncestor;
                        parents[ 1 ] = yAncestor;
                    }
                    if ( result == 0 )
                    {
                        // When every shared level matches, the shorter chain comes first: chains
                        // [a, b] and [a, b, c] give 2.CompareTo(3) = -1, so an ancestor precedes
                        // its descendants.
                        result = xAncestors.Count.CompareTo( yAncestors.Count );
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
