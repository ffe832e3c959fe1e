/*
 * Keeps ordered sets of callbacks taking zero to three arguments and runs them in the order they
 * were added. Each class pairs a linked list, which fixes the call order, with a dictionary from
 * each delegate to its list node. This lets Add refuse duplicates and lets Remove unlink a
 * delegate without scanning. The four classes are the same apart from how many arguments Call
 * passes.
 */
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class FastAction
    {
        /// <summary>
        /// Holds the call order, and each node here has a matching entry in lookup.
        /// </summary>
        LinkedList<Action> delegates = new LinkedList<Action>();
        /// <summary>
        /// Delegate equality decides what counts as a duplicate, so two delegates for the same
        /// method and target count as one.
        /// </summary>
        Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();
        public FastAction() { }
        public void Add(Action rhs)
        {
            // Adding a delegate that is already present does nothing, so it keeps its first
            // position and runs once per Call.
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // AddLast returns the new node, which is stored so Remove can unlink it directly.
            lookup[rhs] = delegates.AddLast(rhs);
        }
        public void Remove(Action rhs)
        {
            LinkedListNode<Action> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                // Both structures are updated together, and removing an absent delegate leaves
                // them untouched.
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }
        public void Call()
        {
            // Next is read after each callback, so a delegate appended during Call runs in the
            // same pass.
            for (LinkedListNode<Action> current = delegates.First; current != null; current = current.Next)
            {
                current.Value();
            }
        }
    }

    /// <summary>
    /// Same as FastAction, with Call passing its one argument to every delegate.
    /// </summary>
    public class FastAction<A>
    {
        LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
        Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();
        public FastAction() { }
        public void Add(Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }
        public void Remove(Action<A> rhs)
        {
            LinkedListNode<Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }
        public void Call(A a)
        {
            for (LinkedListNode<Action<A>> current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a);
            }
        }
    }

    /// <summary>
    /// Same pattern, with Call passing both arguments to every delegate.
    /// </summary>
    public class FastAction<A, B>
    {
        LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
        Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();
        public FastAction() { }
        public void Add(Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }
        public void Remove(Action<A, B> rhs)
        {
            LinkedListNode<Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }
        public void Call(A a, B b)
        {
            for (LinkedListNode<Action<A, B>> current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a, b);
            }
        }
    }

    /// <summary>
    /// Same pattern, with Call passing all three arguments to every delegate.
    /// </summary>
    public class FastAction<A, B, C>
    {
        LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
        Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();
        public FastAction() { }
        public void Add(Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }
        public void Remove(Action<A, B, C> rhs)
        {
            LinkedListNode<Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }
        public void Call(A a, B b, C c)
        {
            for (LinkedListNode<Action<A, B, C>> current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a, b, c);
            }
        }
    }
}
