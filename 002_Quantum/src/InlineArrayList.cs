/*
 * Four list views of one design, for FPVector3, FPVector2, int and FP elements, working over
 * memory they do not own: a pointer to the element storage, a fixed capacity in Length and a
 * pointer to a count kept elsewhere. Because the count sits behind a pointer, every copy of a view
 * reads and changes the same count and elements, so a view passed by value still updates the
 * caller's list. Add and Insert respect Length, while the indexer, the Count setter and
 * AddUnchecked leave all range checks to the caller.
 */
using Photon.Deterministic;

public struct InlineArrayListFPVector3
{
    /// <summary>
    /// Start of the element storage, which must stay valid and hold at least Length elements for as
    /// long as the view is used.
    /// </summary>
    public unsafe FPVector3* Array;
    public readonly int Length;
    /// <summary>
    /// Count lives behind this pointer rather than in a field, which is what lets copies of the
    /// struct share it.
    /// </summary>
    public unsafe int* _count;

    /// <summary>
    /// Keeps the pointers as given, so an existing count and its elements carry over unchanged.
    /// </summary>
    public unsafe InlineArrayListFPVector3(FPVector3* array, int length, int* count)
    {
        Array = array;
        Length = length;
        _count = count;
    }

    public unsafe int Count
    {
        get { return *_count; }
        // Only moves the end marker: nothing is range-checked, cleared or initialised.
        set { *_count = value; }
    }

    /// <summary>
    /// No check against Count or Length; slots at or past Count still hold whatever was last stored
    /// there.
    /// </summary>
    public unsafe FPVector3 this[int index]
    {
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
    /// Only resets the shared count; the elements stay in memory until overwritten.
    /// </summary>
    public unsafe void Clear()
    {
        *_count = 0;
    }

    public unsafe void Add(FPVector3 item)
    {
        // A full list (count equal to Length) drops the item after logging an error, without
        // throwing.
        if (*_count < Length)
        {
            Array[*_count] = item;
            (*_count)++;
        }
        else
        {
            Quantum.Log.Error("List full");
        }
    }

    /// <summary>
    /// Skips the capacity check, so callers must ensure the count is below Length first.
    /// </summary>
    public unsafe void AddUnchecked(FPVector3 item)
    {
        Array[*_count] = item;
        (*_count)++;
    }

    /// <summary>
    /// Insert a new item into the inline array.
    /// </summary>
    /// <param name="index">Array index at which to insert item.</param>
    /// <param name="value">Item to insert.</param>
    public unsafe void Insert(int index, FPVector3 value)
    {
        // Callers must also keep index at most Count, so the value lands inside the list.
        if (index >= Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to add a value at index {0} into array of length {1}", index, Length));
        }
        if (*_count + 1 > Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to insert a new item into array of length {0} and with count {1}", Length, *_count));
        }
        // Count grows before the shift so the loop below reaches the new last slot.
        ++*_count;

        var p = Array + index;
        // Shifts by carrying: each slot from index to the new last takes the carried value and
        // hands its old one on. E.g. [a,b,c] with count 3 and Insert(1, x): count becomes 4, slot
        // 1 gets x and carries b, slot 2 gets b and carries c, slot 3 gets c, giving [a,x,b,c].
        for (int i = index; i < *_count; ++i)
        {
            FPVector3 tmp = *p;
            *p = value;
            value = tmp;
            ++p;
        }
    }
}

/// <summary>
/// Same design as the FPVector3 view, with FPVector2 elements.
/// </summary>
public struct InlineArrayListFPVector2
{
    public unsafe FPVector2* Array;
    public readonly int Length;
    public unsafe int* _count;

    public unsafe InlineArrayListFPVector2(FPVector2* array, int length, int* count)
    {
        Array = array;
        Length = length;
        _count = count;
    }

    public unsafe int Count
    {
        get { return *_count; }
        set { *_count = value; }
    }

    public unsafe FPVector2 this[int index]
    {
        get
        {
            return Array[index];
        }
        set
        {
            Array[index] = value;
        }
    }

    public unsafe void Clear()
    {
        *_count = 0;
    }

    public unsafe void Add(FPVector2 item)
    {
        if (*_count < Length)
        {
            Array[*_count] = item;
            (*_count)++;
        }
        else
        {
            Quantum.Log.Error("List full");
        }
    }

    public unsafe void AddUnchecked(FPVector2 item)
    {
        Array[*_count] = item;
        (*_count)++;
    }

    /// <summary>
    /// Insert a new item into the inline array.
    /// </summary>
    /// <param name="index">Array index at which to insert item.</param>
    /// <param name="value">Item to insert.</param>
    public unsafe void Insert(int index, FPVector2 value)
    {
        if (index >= Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to add a value at index {0} into array of length {1}", index, Length));
        }
        if (*_count + 1 > Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to insert a new item into array of length {0} and with count {1}", Length, *_count));
        }
        ++*_count;

        var p = Array + index;
        for (int i = index; i < *_count; ++i)
        {
            FPVector2 tmp = *p;
            *p = value;
            value = tmp;
            ++p;
        }
    }
}

/// <summary>
/// Same design for int elements; Array and _count are both int pointers, so the constructor's
/// argument order must be kept.
/// </summary>
public struct InlineArrayListInt
{
    public unsafe int* Array;
    public readonly int Length;
    public unsafe int* _count;

    public unsafe InlineArrayListInt(int* array, int length, int* count)
    {
        Array = array;
        Length = length;
        _count = count;
    }

    public unsafe int Count
    {
        get { return *_count; }
        set { *_count = value; }
    }

    public unsafe int this[int index]
    {
        get
        {
            return Array[index];
        }
        set
        {
            Array[index] = value;
        }
    }

    public unsafe void Clear()
    {
        *_count = 0;
    }

    public unsafe void Add(int item)
    {
        if (*_count < Length)
        {
            Array[*_count] = item;
            (*_count)++;
        }
        else
        {
            Quantum.Log.Error("List full");
        }
    }

    public unsafe void AddUnchecked(int item)
    {
        Array[*_count] = item;
        (*_count)++;
    }

    /// <summary>
    /// Insert a new item into the inline array.
    /// </summary>
    /// <param name="index">Array index at which to insert item.</param>
    /// <param name="value">Item to insert.</param>
    public unsafe void Insert(int index, int value)
    {
        if (index >= Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to add a value at index {0} into array of length {1}", index, Length));
        }
        if (*_count + 1 > Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to insert a new item into array of length {0} and with count {1}", Length, *_count));
        }
        ++*_count;

        var p = Array + index;
        for (int i = index; i < *_count; ++i)
        {
            int tmp = *p;
            *p = value;
            value = tmp;
            ++p;
        }
    }
}

/// <summary>
/// Same design for FP elements.
/// </summary>
public struct InlineArrayListFP
{
    public unsafe FP* Array;
    public readonly int Length;
    public unsafe int* _count;

    public unsafe InlineArrayListFP(FP* array, int length, int* count)
    {
        Array = array;
        Length = length;
        _count = count;
    }

    public unsafe int Count
    {
        get { return *_count; }
        set { *_count = value; }
    }

    public unsafe FP this[int index]
    {
        get
        {
            return Array[index];
        }
        set
        {
            Array[index] = value;
        }
    }

    public unsafe void Clear()
    {
        *_count = 0;
    }

    public unsafe void Add(FP item)
    {
        if (*_count < Length)
        {
            Array[*_count] = item;
            (*_count)++;
        }
        else
        {
            Quantum.Log.Error("List full");
        }
    }

    public unsafe void AddUnchecked(FP item)
    {
        Array[*_count] = item;
        (*_count)++;
    }

    /// <summary>
    /// Insert a new item into the inline array.
    /// </summary>
    /// <param name="index">Array index at which to insert item.</param>
    /// <param name="value">Item to insert.</param>
    public unsafe void Insert(int index, FP value)
    {
        if (index >= Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to add a value at index {0} into array of length {1}", index, Length));
        }
        if (*_count + 1 > Length)
        {
            throw new System.IndexOutOfRangeException(string.Format("Trying to insert a new item into array of length {0} and with count {1}", Length, *_count));
        }
        ++*_count;

        var p = Array + index;
        for (int i = index; i < *_count; ++i)
        {
            FP tmp = *p;
            *p = value;
            value = tmp;
            ++p;
        }
    }
}
