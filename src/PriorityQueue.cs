/*
 * Priority queue built on a SortedList keyed by (priority, serial) pairs and ordered with
 * PairComparer. Lower priority numbers come out first. The serial number grows with each enqueue,
 * which keeps keys unique and keeps items of equal priority in insertion order. Lookups by value
 * scan the values, and Reinsert moves an item by removing it and enqueuing it again with a fresh
 * serial.
 */
using System;
using System.Collections.Generic;

internal class PriorityQueue<T>
{
	private SortedList<Pair<int>, T> _list;
	private int serialNumber; // A serial number just to ensure items will come out in the order in which they were added when the priorities are equal

	public PriorityQueue()
	{
		serialNumber = 1;
		_list = new SortedList<Pair<int>, T>(new PairComparer<int>());
	}

	~PriorityQueue()
	{
		Clear();
	}

	public void Enqueue(T item, int priority)
	{
		// Example: Enqueue(a,2), Enqueue(b,1), Enqueue(c,2) give the keys (2,1), (1,2), (2,3), so
		// they are dequeued as b, a, c.
		_list.Add(new Pair<int>(priority, serialNumber), item);
		serialNumber++;
	}

	public T Dequeue()
	{
		// An empty queue returns default(T) instead of throwing, so a default result can mean
		// either an empty queue or a stored default value.
		if(_list.Count == 0)
        {
            return default(T);
        }

		T item = _list[_list.Keys[0]];
		_list.RemoveAt(0);

		return item;
	}

	public T Dequeue(T specificValue)
	{
		// IndexOfValue returns the first match in key order and -1 when the value is absent.
		int index = _list.IndexOfValue(specificValue);
		if(index >= _list.Count || index < 0)
        {
            return default(T);
        }
		T item = _list.Values[index];
		_list.RemoveAt(index);
        return item;
	}

    public T Front
    {
        get
        {
            try
            {
                if (_list.Count == 0)
                {
                    return default(T);
                }
                return _list[_list.Keys[0]];
            }
            catch
            {
                return default(T);
            }
        }
    }

    public T Item(int index)
    {
        if (index >= _list.Count ||  index < 0)
        {
            return default(T);
        }
        return _list.Values[index];
    }

	public void Reinsert(T specificValue, int priority)
	{
		int index = _list.IndexOfValue(specificValue);
		if(index >= _list.Count || index < 0)
        {
            return;
        }

		T item = _list.Values[index];
		_list.RemoveAt(index);
		// The moved item gets a new serial, so it goes behind other items of the same priority.
		Enqueue(item, priority);
	}

	public Pair<int> GetKey(int index)
	{
		if (index >= _list.Count)
        {
            return null;
        }
		return _list.Keys[index];
	}

	public int Count
	{
		get { return _list.Count; }
	}

	public void Clear()
	{
		if(_list != null)
        {
            _list.Clear();
        }
	}
}
