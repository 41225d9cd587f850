/*
 * Stores items in a dense array that can be reached both by position and by a caller-chosen
 * integer ID. Items, IndexToID and IDToIndex stay in step: slot i holds an item, IndexToID[i]
 * holds its ID, and IDToIndex maps that ID back to i. Removal moves the last item into the gap, so
 * positions can change while IDs stay fixed.
 */
using System;
using System.Collections.Generic;
using Quantum.Retimed.Util;

public class IDList<T> {
  public T[]             Items;
  public int[]           IndexToID;
  public Dictionary<int, int> IDToIndex;

  public int Count;

  public IDList(int capacity = 2) {
    Items   = new T[capacity];
    IndexToID = new int[capacity];
    IDToIndex = new Dictionary<int, int>(capacity);
    // -1 marks a slot that has no ID.
    ArrayUtil.SetArray(IndexToID, 0, capacity, -1);
  }

  public static void Copy(IDList<T> source, IDList<T> destination) {
    if (destination.Items.Length < source.Count) {
      destination.Items = new T[source.Items.Length];
    }

    if (destination.IndexToID.Length < source.IndexToID.Length) {
      destination.IndexToID = new int[source.IndexToID.Length];
    }

    destination.IDToIndex.Clear();

    destination.Count = source.Count;

    Array.Copy(source.Items,     destination.Items,     source.Count);
    Array.Copy(source.IndexToID, destination.IndexToID, source.IndexToID.Length);

    foreach (var kvp in source.IDToIndex) {
      destination.IDToIndex.Add(kvp.Key, kvp.Value);
    }
  }

  public void Add(T item, int ID) {
    // When the arrays are full, both grow by one slot, so IndexToID stays as long as Items.
    if (Count >= Items.Length) {
      ArrayUtil.EnlargeArray(ref Items,     Items.Length + 1);
      ArrayUtil.EnlargeArray(ref IndexToID, Items.Length);
    }

    // A duplicate ID throws here, before any slot is written.
    IDToIndex.Add(ID, Count);
    IndexToID[Count] = ID;
    Items[Count++]   = item;
  }

  /// <summary>
  /// Example: with IDs [10,20,30], removing index 0 gives IndexToID [30,20,-1] and map {30:0,20:1}.
  /// Updating lastID before removing itemID keeps the case where index is the last slot correct,
  /// since both IDs are then the same.
  /// </summary>
  public void RemoveAtIndex(int index) {
    --Count;
    int itemIndex = index;
    int lastIndex = Count;

    int itemID = IndexToID[itemIndex];
    int lastID = IndexToID[lastIndex];

    T lastItem = Items[lastIndex];

    IndexToID[itemIndex] = lastID;
    IndexToID[lastIndex] = -1;

    IDToIndex[lastID] = itemIndex;
    IDToIndex.Remove(itemID);

    Items[itemIndex] = lastItem;
    Items[lastIndex] = default(T);
  }

  public void RemoveAtID(int id) {
    // Throws KeyNotFoundException when id is absent.
    int index = IDToIndex[id];
    RemoveAtIndex(index);
  }

  public void Clear() {
    Array.Clear(Items, 0, Items.Length);
    IDToIndex.Clear();

    Count = 0;
  }

  public T this[int index] {
    get { return Items[index]; }
  }

  /// <summary>
  /// Returns default(T) for an unknown id.
  /// </summary>
  public T GetByID(int id) {
    if (IDToIndex.TryGetValue(id, out var index)) {
      return Items[index];
    }
    return default(T);
  }

  public bool TryGetByID(int id, out T item) {
    var hasID = IDToIndex.TryGetValue(id, out var index);
    if (hasID) {
      item = Items[index];
      return hasID;
    } else {
      item = default(T);
      return hasID;
    }
  }

  public bool HasID(int id) {
    return IDToIndex.ContainsKey(id);
  }

  public int IndexOf(T item) {
    return Array.IndexOf(Items, item, 0, Count);
  }

  /// <summary>
  /// Returns -1 when item is not among the first Count slots.
  /// </summary>
  public int IDOf(T item) {
    var index = Array.IndexOf(Items, item, 0, Count);
    if (index == -1) {
      return -1;
    } else {
      return IndexToID[index];
    }
  }

  public int FindIndex(Predicate<T> match) {
    for (var i = 0; i < Count; ++i) {
      if (match(Items[i])) return i;
    }

    return -1;
  }

  public int FindID(Predicate<T> match) {
    for (var i = 0; i < Count; ++i) {
      if (match(Items[i])) return IndexToID[i];
    }

    return -1;
  }
}
