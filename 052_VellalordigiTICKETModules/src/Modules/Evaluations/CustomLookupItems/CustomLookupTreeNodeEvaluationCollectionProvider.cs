/*
 * Turns a tree descriptor and a tree node item into custom lookup evaluation data for the shared
 * provider base. It supplies a tree data builder and builds one evaluation per level of the
 * descriptor.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes.Evaluations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
    public class CustomLookupTreeNodeEvaluationCollectionProvider
        : CustomLookupEvaluationCollectionProviderBase<
            ITreeDescriptor, TreeNodeItem>
    {
        /// <summary>
        /// Always succeeds and wraps the descriptor in a new builder without checking it for null.
        /// </summary>
        protected override bool TryCreateDataBuilder(
            ITreeDescriptor value, out IEvaluationDataBuilder<TreeNodeItem> result)
        {
            result = new TreeDataBuilder(value);
            return true;
        }

        protected override bool TryCreateEvaluationCollection(
            ITreeDescriptor dataDescriptor, TreeNodeItem data,
            IList<ICustomLookupPropertyDescriptor> propertyDescriptors,
            out IEvaluationCollection result)
        {
            result = null;

            // If any argument is null, the result stays null and the method returns false.
            if ((dataDescriptor != null) &&
                (data != null) &&
                (propertyDescriptors != null))
            {
                EvaluationCollection collection = new EvaluationCollection();
                foreach (ITreeNodeLevelDescriptor levelDescriptor in dataDescriptor.Levels)
                {
                    TreeNodeItemEvaluation evaluation;

                    // An empty collection marks the first level, so only that evaluation gets the
                    // data item. With three levels, three evaluations are added and the later two
                    // hold only their level descriptor.
                    if (collection.Count == 0)
                    {
                        evaluation = new TreeNodeItemEvaluation(data, levelDescriptor);
                    }
                    else
                    {
                        evaluation = new TreeNodeItemEvaluation(levelDescriptor);
                    }
                    
                    collection.Add(evaluation);
                }

                result = collection;
            }

            // Returns true whenever all inputs are non-null, even for a descriptor with no levels,
            // which gives an empty collection.
            return (result != null);
        }
    }
}
