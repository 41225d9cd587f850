    /*
     * Keeps inactive instances of a prefab under Parent on a stack for reuse. Obtain pops one and
     * reactivates it, or instantiates a new one when the stack is empty. Return deactivates the
     * item, reparents it and pushes it, then calls Reset. TotalCount counts every instance
     * created, including those currently handed out.
     */
    using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool<T> where T : Component {
  public T             Prefab;
  public Transform     Parent;
  public Stack<T>      Items;
  public Action<T>     Reset;
  public int           TotalCount;
  
  public PrefabPool(T prefab, Transform parent, int initialCapacity, Action<T> reset) {
    Prefab = prefab;
    Parent = parent;
    Items  = new Stack<T>();
    Reset  = reset;

    for (int i = 0; i < initialCapacity; i++) {
      T obj = UnityEngine.Object.Instantiate(Prefab, Parent);
      obj.gameObject.SetActive(false);
      Items.Push(obj);
    }

    TotalCount = initialCapacity;
  }
  
  public void Return(T item) {
    item.gameObject.SetActive(false);
    item.gameObject.transform.SetParent(Parent);
    Items.Push(item);
    
    Reset?.Invoke(item);
  }

  public T Obtain() {
    if (Items.Count > 0) {
      T item = Items.Pop();
      item.gameObject.SetActive(true);
      
      return item;
    }
    
    ++TotalCount;
    return UnityEngine.Object.Instantiate(Prefab, Parent);
  }
}
