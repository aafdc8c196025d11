// Stands in for the NGUI toolkit: BetterList<T>, a list over a growing buffer.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, (buffer == null) ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		if (buffer == null) return false;
		EqualityComparer<T> comp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
		{
			if (comp.Equals(buffer[i], item))
			{
				--size;
				Array.Copy(buffer, i + 1, buffer, i, size - i);
				buffer[size] = default(T);
				return true;
			}
		}
		return false;
	}

	public void Clear() { size = 0; }
}
