/*
 * A collection that picks items at random while keeping the picks even. Each item carries a count
 * of how often it was returned, and Get only chooses among the items with the lowest count. Add
 * and the list constructor wrap plain T values in RandomElement through an implicit conversion.
 * Membership, removal and enumeration work on the unwrapped items.
 */
using Selbenix.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Selbenix.UnityTools
{
    public class RandomCollection<T> : IEnumerable<T>
    {
        protected List<RandomElement> elements;

        public RandomCollection()
        {
            elements = new List<RandomElement>();
        }

        public RandomCollection(IEnumerable<T> collection)
        {
            // The conversion gives every item a count of 0. Duplicate items become separate
            // entries, each with its own count.
            elements = new List<RandomElement>(collection.Select(e => (RandomElement)e));
        }

        public int Count { get { return elements.Count; } }

        public void Add(T item)
        {
            elements.Add(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach(T item in items)
            {
                this.Add(item);
            }
        }

        public void Clear()
        {
            elements.Clear();
        }


        public bool Contains(T item)
        {
            // Uses List.IndexOf on the unwrapped items, so equality is the default comparer for T.
            return elements.Select(e => e.Element).ToList().IndexOf(item) > -1;
        }

        public bool Remove(T item)
        {
            // Only the first matching entry is removed, and its count goes with it.
            var indexToRemove = elements.Select(e => e.Element).ToList().IndexOf(item);
            if (indexToRemove > -1)
            {
                elements.RemoveAt(indexToRemove);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With counts {A:1, B:0, C:0}, the minimum is 0, so B or C is picked at random and its
        /// count becomes 1. A becomes eligible again only once B and C have caught up. An empty
        /// collection throws from Min.
        /// </summary>
        public T Get()
        {
            var min = elements.Min(e => e.Count);
            var randomElement = elements.Where(e => e.Count == min).GetRandom();
            randomElement.Count++;
            return randomElement.Element;
        }

        /// <summary>
        /// Applies the same balancing, but only to items that pass the filter. The counts of
        /// filtered-out items are neither considered nor changed. A null filter falls back to Get,
        /// and a filter that matches nothing throws from Min.
        /// </summary>
        public T Get(Func<T, bool> where)
        {
            if (where == null)
                return Get();

            var elementsGiven = elements.Where(e => where(e.Element));
            var min = elementsGiven.Min(e => e.Count);
            var randomElement = elementsGiven.Where(e => e.Count == min).GetRandom();
            randomElement.Count++;
            return randomElement.Element;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return elements.Select(e => e.Element).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (RandomElement element in elements)
            {
                builder.AppendLine(String.Format("Element: {0} -- Count: {1}", element.Element, element.Count));
            }
            return builder.ToString();
        }

        /// <summary>
        /// A class, so the list holds references and Get can increment Count in place with the
        /// change persisting.
        /// </summary>
        protected class RandomElement
        {
            public T Element { get; set; }

            public int Count { get; set; }

            public static implicit operator RandomElement(T item)
            {
                return new RandomElement()
                {
                    Element = item,
                    Count = 0
                };
            }
        }
    }
}
