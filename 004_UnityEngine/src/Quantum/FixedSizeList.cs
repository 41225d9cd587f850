using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quantum
{
    /// <summary>
    /// The fixed size array represents an always fixed size array than never (dynamically) grows or shrinks.
    /// By providing some simple List functions like adding elements, the array gets a similar behvaiour to a List.
    ///
    /// This is not a real list as the list is never growing or shrinking dynamically, but it provides some functionality to simplify
    /// handling with a filled array.
    /// </summary>
    /// <typeparam name="T">Array type.</typeparam>
    public class FixedSizeList<T>
    {
        /// <summary>
        /// The array that holds all elements of the list. Only the part up until the length is counted as list.
        /// </summary>
        public T[] Array;

        /// <summary>
        /// The counter that holds the current size of the list and is used to determine where new elements get filled into.
        /// If an element is added via Add, the Count is increments (if within bounds) and the item added at array[Count].
        /// </summary>
        public int Count;

        /// <summary>
        /// Instantiates a new FixedSizeList with given length.
        /// </summary>
        /// <param name="size">The amount of items this list can hold.</param>
        public FixedSizeList(int size)
        {
            // Count starts at 0. Size 0 gives a list that is always full, and a negative size
            // throws OverflowException.
            Array = new T[size];
        }

        /// <summary>
        /// The index accessor that allows getting an item at a given list index or
        /// changing the item at a given index.
        /// </summary>
        /// <param name="index">The index to access.</param>
        public T this[int index]
        {
            // Not checked against Count, so slots past Count are reachable. Only indices outside
            // the array throw.
            get
            {
                return Array[index];
            }
            set
            {
                Array[index] = value;
            }
        }

        /// <summary>
        /// Clears the list by resetting the counter and clearing the array.
        /// </summary>
        public void Clear()
        {
            Count = 0;
            // Resets every slot to default, not just the first Count, so stale references are
            // released.
            System.Array.Clear(Array, 0, Array.Length);
        }

        /// <summary>
        /// Adds an item to the array at the next index. If no indices are available, an error is printed.
        /// </summary>
        /// <param name="item">The item added to the array.</param>
        public void Add(T item)
        {
            if (Count < Array.Length)
            {
                // When full, the item is dropped after the error is logged and Count stays at
                // capacity.
                Array[Count++] = item;
            }
            else
            {
                Debug.LogError("List full");
            }
        }

        /// <summary>
        /// Adds an item to the array at the next index without checking whether the list is full.
        /// </summary>
        /// <param name="item">The item added to the array.</param>
        public void AddUnchecked(T item)
        {
            // When full, the store throws IndexOutOfRangeException.
            Array[Count++] = item;
        }

        /// <summary>
        /// Inserts an item into the array at a given index. If the current count is higher than the index, the other elements are shifted to not override the values.
        /// </summary>
        /// <param name="index">The index at which to insert the element.</param>
        /// <param name="item">The item to insert.</param>
        public void Insert(int index, T item)
        {
            if (Count < Array.Length)
            {
                if (index < Count)
                {
                    // Shifts the tail up one slot: with Count 3, inserting at 1 moves slots 1..2
                    // to 2..3. The index must not exceed Count, or the item lands outside the
                    // counted range.
                    System.Array.Copy(Array, index, Array, index + 1, Count - index);
                }
                Array[index] = item;
                Count++;
            }
            else
            {
                Debug.LogError("List full");
            }
        }
    }
}
