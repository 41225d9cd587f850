    using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container that caches and reuses disposed instances of objects.
/// </summary>
public class Pool<T>
{
  /// <summary>
  /// A function that creates new instances of the items within the pool.
  /// </summary>
  public Func<T> CreateFunction;
  /// <summary>
  /// A function that determines whether an item within the pool is free.
  /// An item in use by the application cannot be free. A reused disposed item
  /// is free.
  /// </summary>
  public Func<T, bool> IsFreeFunction;
  /// <summary>
  /// The items managed by the pool.
  /// </summary>
  public Queue<T> Items;

  public Pool(Func<T> createFunction, Func<T, bool> isFreeFunction,
    int capacity = 10)
  {
    this.CreateFunction = createFunction;
    this.IsFreeFunction = isFreeFunction;
    Items = new Queue<T>();
    // At least one item always exists, so the Peek in Obtain never sees an empty queue.
    CreateItems(Mathf.Max(1, capacity));
  }

  public void CreateItems(int count)
  {
    for (var i = 0; i < count; i++)
    {
      Items.Enqueue(CreateFunction());
    }
  }

  /// <summary>
  /// Obtains an item of the pool. This may or may not create a new instance
  /// of the type.
  /// </summary>
  public T Obtain()
  {
    T result;
    // Only the oldest item is checked. If it is busy, a new instance is created instead of
    // scanning the rest.
    if (IsFreeFunction(Items.Peek()))
    {
      result = Items.Dequeue();
    }
    else
    {
      result = CreateFunction();
    }

    // Every obtained item goes to the back of the queue, so the pool grows by one each time the
    // head is busy.
    Items.Enqueue(result);
    return result;
  }
}
