/*
 * Extension methods that walk a binary tree of conditions and AND/OR operator nodes. The
 * subscription and query helpers use the breadth-first walks. The Action form visits every node,
 * while the Func form stops as soon as its callback returns false, so the queries end at the first
 * match. ToConditionTree builds a tree from a flat infix list, and ToList turns a tree back into
 * that order.
 */
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    public static class ConditionTreeBypass
    {
        /// <summary>
        /// Attaches handler to every ScenarioCondition when isSubscr is true and detaches it
        /// otherwise, passing over operator nodes. The lambda returns nothing, so the Action
        /// overload visits all nodes.
        /// </summary>
        public static void ConditionSubscriptionManagement(this IConditionTreeNode root, EventHandler handler, bool isSubscr)
        {
            if (root == null) return;

            LevelOrderByPass(root, (node) =>
            {
                if (node is ScenarioCondition cond)
                {
                    if (isSubscr)
                    {
                        cond.SubscribeToObjectStateChanging(handler);
                    }
                    else
                    {
                        cond.UnSubscribeEventHandlers(handler);
                    }
                }
            });
        }

        /// <summary>
        /// True when any condition targets a MissingDevice; the walk stops at the first one found.
        /// </summary>
        public static bool IsMissingDevicesExist(this IConditionTreeNode root)
        {
            var res = false;

            if (root == null) return res;

            LevelOrderByPass(root, (node) =>
            {
                if (node is ScenarioCondition cond)
                {
                    if (cond.TargetObject is MissingDevice)
                    {
                        res = true;
                        return false;
                    }
                }
                return true;
            });

            return res;
        }

        /// <summary>
        /// Checks whether this tree holds a condition on the target object.
        /// </summary>
        public static bool ContainsScenarioObject(this IConditionTreeNode root, IScenarioObject target)
        {
            var res = false;

            if (root == null) return res;

            LevelOrderByPass(root, (node) =>
            {
                if (node is ScenarioCondition cond)
                {
                    if (cond.TargetObject != null && cond.TargetObject.Equals(target))
                    {
                        res = true;
                        return false;
                    }
                }
                return true;
            });

            return res;
        }

        /// <summary>
        /// True for a null tree or when every condition with a target has this systemId; conditions
        /// without a target are ignored, and the first mismatch ends the walk with false.
        /// </summary>
        public static bool IsConditionBelongsToSystem(this IConditionTreeNode root, int systemId)
        {
            var res = true;

            if (root == null) return res;

            LevelOrderByPass(root, (node) =>
            {
                if (node is ScenarioCondition cond)
                {
                    if (cond.TargetObject == null)
                    {
                        return true;
                    }
                    if (cond.TargetObject.SystemId != systemId)
                    {
                        res = false;
                        return false;
                    }
                }
                return true;
            });

            return res;
        }

        /// <summary>
        /// Visits breadth-first: root, then its Left and Right, then their children left to right.
        /// With a null targetAction the whole tree is still walked.
        /// </summary>
        public static void LevelOrderByPass(this IConditionTreeNode root, Action<IConditionTreeNode> targetAction = null)
        {
            if (root == null) return;
            var queue = new Queue<IConditionTreeNode>();
            queue.Enqueue(root);
            while (queue.Any())
            {
                var node = queue.Dequeue();
                targetAction?.Invoke(node);
                if (node.Left != null)
                    queue.Enqueue(node.Left);
                if (node.Right != null)
                    queue.Enqueue(node.Right);
            }
        }

        /// <summary>
        /// Same order, but stops the moment continuationFunction returns false; a null function
        /// visits nothing.
        /// </summary>
        public static void LevelOrderByPass(this IConditionTreeNode root, Func<IConditionTreeNode, bool> continuationFunction)
        {
            if (root == null || continuationFunction == null) return;
            var queue = new Queue<IConditionTreeNode>();
            queue.Enqueue(root);
            while (queue.Any())
            {
                var node = queue.Dequeue();
                if (continuationFunction.Invoke(node) == false) return;
                if (node.Left != null)
                    queue.Enqueue(node.Left);
                if (node.Right != null)
                    queue.Enqueue(node.Right);
            }
        }

        /// <summary>
        /// Splitting at the first OR before any AND makes AND bind tighter: [A, AND, B, OR, C]
        /// gives OR(AND(A, B), C), and [A, OR, B, OR, C] gives OR(A, OR(B, C)). An operator at
        /// either end leaves that side null, since an empty sublist returns null.
        /// </summary>
        public static IConditionTreeNode ToConditionTree(this IEnumerable<IConditionTreeNode> nodesList)
        {
            var list = nodesList as IConditionTreeNode[] ?? nodesList.ToArray();
            if (list.Length == 0)
            {
                return null;
            }

            // Exact type match, so subclasses are not split points; TakeWhile and SkipWhile
            // compare references, cutting at this very instance.
            var orNode = list.FirstOrDefault(n => n.GetType() == typeof(OrConditionalOperator));
            if (orNode != null)
            {
                // The right side is what follows the operator, in its order.
                return new OrConditionalOperator(ToConditionTree(list.TakeWhile(n => n != orNode)), ToConditionTree(list.SkipWhile(n => n != orNode).Skip(1)));
            }

            var andNode = list.FirstOrDefault(n => n.GetType() == typeof(AndConditionalOperator));
            if (andNode != null)
            {
                return new AndConditionalOperator(ToConditionTree(list.TakeWhile(n => n != andNode)), ToConditionTree(list.SkipWhile(n => n != andNode).Skip(1)));
            }

            // With no operator left, exactly one operand must remain; two or more make Single
            // throw InvalidOperationException.
            return list.Single();
        }

        /// <summary>
        /// In-order walk, the reverse of ToConditionTree: OR(AND(A, B), C) yields [A, AND, B, OR,
        /// C]. The operators returned are the tree's own nodes, not those of the list it was built
        /// from, and null children add nothing.
        /// </summary>
        public static IList<IConditionTreeNode> ToList(this IConditionTreeNode root)
        {
            var buffer = new List<IConditionTreeNode>();
            if (root == null) return buffer;
            InOrderByPass(root, buffer);
            return buffer;
        }

        private static void InOrderByPass(IConditionTreeNode root, ICollection<IConditionTreeNode> collection)
        {
            if (root == null) return;
            InOrderByPass(root.Left, collection);
            collection.Add(root);
            InOrderByPass(root.Right, collection);
        }
    }
}
