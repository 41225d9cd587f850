using System;
using System.Collections.Generic;

namespace Quantum
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A simple implementaion of a Pool for class object. Returned items will not be reinitialized.
    /// </summary>
    /// <typeparam name="T">Type of the class object that should be pooled.</typeparam>
    public class ClassPool<T> where T : new()
    {
        /// <summary>
        /// List of all items listed in the pool.
        /// AS we use a queue to represent the pool, objects 
        /// are returned and obtained according to 
        /// FIFO - first out must be first in.
        /// </summary>
        public Queue<T>           Items;

        /// <summary>
        /// Initializes a new ClassPool instance with a given capacity of objects.
        /// The pool will be initialized and have the capacity of new filled instances.
        /// </summary>
        /// <param name="capacity">Number of objects pooled.</param>
        public ClassPool(int capacity)
        {
            Items = new Queue<T>();
            // Prefills the queue. A capacity of zero or less leaves it empty, and Obtain then
            // allocates.
            for (int i = 0; i < capacity; ++i)
                Items.Enqueue(new T());
        }

        /// <summary>
        /// Returns an item of type T to the pool.
        /// The state of the object will not be removed and the usage of that object is up to the requestor.
        /// </summary>
        /// <param name="item">The object instance returned.</param>
        public void Return(T item)
        {
            // There is no duplicate or count check. An item returned twice is handed out twice,
            // and the queue can grow past the initial capacity.
            Items.Enqueue(item);
        }

        /// <summary>
        /// Obtains an object from the pool by reference.
        /// You decide how much clean up is required after receiving the object.
        /// </summary>
        /// <returns>The object of type T that was stored in the pool.</returns>
        public T Obtain()
        {
            if (Items.Count > 0)
                return Items.Dequeue();
            // Never fails when empty; the new instance is only pooled once it is returned.
            return new T();
        }
    }
}
